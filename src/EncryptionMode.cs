/// <summary>
/// Message Encryption setting to use for connection
/// </summary>
public enum EncryptionMode
{
    /// <summary>
    /// Numeric values are sent as-is, so they must not be renumbered.
    /// </summary>
    PayloadEncryption = 0,  //!< PayloadEncryption is the default and encrypts all message payloads on TCP and UDP but only key exchange on WebSocket
    DatagramEncryption = 10,  //!< DatagramEncrpytion will encrypt all traffic alike for all protocols
}
