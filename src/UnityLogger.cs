/// <summary>
/// Logging entry points whose LogError and LogWarning bodies accept a message and do nothing with
/// it.
/// </summary>
public static class UnityLogger
{
    static bool showLog = false;

    public static void LogError(string log)
    {
    }
    public static void LogWarning(string log)
    {
    }
}
