/// <summary>Defines how verbose the Debug log to console should be.</summary>
public enum PhotonLogLevel
{
    /// <summary>
    /// Ordered by verbosity; higher values include the lower levels.
    /// </summary>
    ErrorsOnly = 0, //!< Shows only errors or more important notices (helpful when things don't work as expected).
    Informational = 1, //!< Logs some more useful information (recommended for Play Mode).
    Full = 2, //!< An extensive amount of log messages for debugging purposes (not useful with release games).
}
