/*
 * Checks GrabProperties' day limit and its lookup of sources by name in the shared SourceList, and
 * LogManager's filtering by MinLevel.
 */
using System;
using System.Collections.Generic;
using GetHOTEpg2;
using Xunit;

namespace GetHOTEpg2.Tests
{
    public class GrabPropertiesTests
    {
        [Fact]
        public void NumberOfDaysAboveTheMaximumThrows()
        {
            GrabProperties properties = new GrabProperties();

            // The setter throws, and the value stays at the default, which is the maximum.
            Assert.Throws<ArgumentException>(() => properties.NumberOfDays = GrabProperties.MAXIMUM_DAYS_TO_GRAB + 1);
            Assert.Equal(GrabProperties.MAXIMUM_DAYS_TO_GRAB, properties.NumberOfDays);
        }

        [Fact]
        public void GetSourceFindsTheChosenSourceByNameAndNullForAnUnknownOne()
        {
            // TempFolder gives a fresh SourceList, so the two sources added here sit at indexes 0
            // and 1.
            using (new TempFolder())
            {
                foreach (string name in new[] { "First", "Second" })
                {
                    Source src = new Source();
                    src.Name = name;
                    SourceList.Instance.Add(src);
                }
                GrabProperties properties = new GrabProperties();
                properties.Source1 = "Second";
                properties.Source2 = "Missing";

                // GetSource(0) follows Source1 and GetSource(1) follows Source2; a name missing
                // from the list gives null.
                Assert.Same(SourceList.Instance[1], properties.GetSource(0));
                Assert.Null(properties.GetSource(1));
            }
        }
    }

    public class LogManagerTests
    {
        sealed class RecordingLogger : ILogger
        {
            public readonly List<string> Lines = new List<string>();

            public void Log(LogLevel level, string text)
            {
                Lines.Add(level + " " + text);
            }
        }

        [Fact]
        public void AMessageBelowMinLevelReachesNoLogger()
        {
            RecordingLogger logger = new RecordingLogger();
            LogManager.Instance.Add(logger);
            LogLevel previous = LogManager.Instance.MinLevel;
            // OUTPUT ranks below WARNING, so only the second message passes.
            LogManager.Instance.MinLevel = LogLevel.WARNING;

            LogManager.Instance.Log(LogLevel.OUTPUT, "hidden");
            LogManager.Instance.Log(LogLevel.WARNING, "shown");
            // The level is restored before asserting, so a failing assert cannot leave the
            // singleton's level changed for later tests.
            LogManager.Instance.MinLevel = previous;

            Assert.Equal(new[] { "WARNING shown" }, logger.Lines);
        }
    }
}
