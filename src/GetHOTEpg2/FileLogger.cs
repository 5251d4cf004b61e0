/*
 * Writes log lines to one file, opened for appending in the constructor and kept open; each Log
 * call flushes so entries reach disk at once.
 */
using System;
using System.IO;

namespace GetHOTEpg2
{
    public class FileLogger : ILogger
    {
        private StreamWriter sw;

        public FileLogger(string filename)
        {
            if (!File.Exists(filename))
            {
                sw = File.CreateText(filename);
                sw.Close();
            }
            sw = new StreamWriter(filename, true);
        }
        
        public void Log(LogLevel level, string text)
        {
            // Line format: local time, level name, ' : ', text.
            sw.WriteLine(DateTime.Now.ToString() + " " + level.ToString() + " : " + text);
            sw.Flush();
        }
    }
}
