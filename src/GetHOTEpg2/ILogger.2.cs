namespace GetHOTEpg2
{
    /// <summary>
    /// Receives each log line together with its severity level.
    /// </summary>
    public interface ILogger
    {
        void Log(LogLevel level, string text);
    }
}
