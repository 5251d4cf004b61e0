/*
 * Severity levels for log entries, ordered from DEBUG to FATAL; FileLogger writes the level's name
 * in each line.
 */
namespace GetHOTEpg2
{
    public enum LogLevel
    {
        DEBUG,
        OUTPUT,
        WARNING,
        ERROR,
        FATAL
    }
}
