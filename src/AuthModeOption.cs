/// <summary>
/// Enumerates three options, Auth, AuthOnce and AuthOnceWss, numbered 0 to 2 by default.
/// </summary>
public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss
}
