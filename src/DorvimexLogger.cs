using System;

/// <summary>
/// Where the game's shared code writes its log lines. The first scene points the three writers at
/// the engine's log; until then they are null and nothing is written.
/// </summary>
public static class DorvimexLogger
{
    public static Action<object> m_logger;

    public static Action<object> m_warnLogger;

    public static Action<object> m_errorLogger;
}
