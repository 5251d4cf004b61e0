/*
 * Sends log messages out through a single shared LogManager, which passes each message at or above
 * MinLevel to every registered ILogger in the order they were added.
 */
using System;
using System.Collections.Generic;

namespace GetHOTEpg2
{
    public interface ILogger
    {
        void Log(LogLevel level, String text);
    }

    public sealed class LogManager : ILogger
    {
        static LogManager instance = new LogManager();
        LogLevel minLevel = LogLevel.OUTPUT;
        List<ILogger> loggers = new List<ILogger>();

        LogManager()
        {
        }

        public LogLevel MinLevel
        {
            get { return minLevel; }
            set { minLevel = value; }
        }

        public static LogManager Instance
        {
            get { return instance; }
        }

        public void Add(ILogger logger)
        {
            loggers.Add(logger);
        }

        public void Log(LogLevel level, string text)
        {
            // Compares the enum values by their order; the default minimum is OUTPUT until
            // MainForm sets it from the properties.
            if (level >= minLevel) {
                foreach (ILogger logger in loggers) {
                    logger.Log(level, text);
                }
            }
        }
    }
}
