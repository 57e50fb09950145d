/// <summary>
/// Encryption keys and modes can use
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Byte keys of the encryption parameters sent to the server.
    /// </summary>
    public const byte Mode = 0;
    public const byte Secret1 = 1; ///< Only for AuthOnly
    public const byte Secret2 = 2;
}
