/*
 * Lists five connection states; Disconnecting and InitializingApplication carry the Obsolete
 * attribute from System.
 */
using System;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,

    [Obsolete]
    Disconnecting,

    [Obsolete]
    InitializingApplication
}
