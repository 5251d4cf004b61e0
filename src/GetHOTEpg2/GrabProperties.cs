/*
 * Holds the grab settings. GetEPG stores them as XML under the root "properties", and the form
 * edits them in a PropertyGrid grouped by the Category attributes. The three sources are stored by
 * name, and GetSource looks them up in the shared SourceList.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace GetHOTEpg2
{
    [XmlRootAttribute("properties", Namespace="", IsNullable=false)]
    public class GrabProperties
    {
        /// <summary>
        /// Sets both the number of day columns in the status table and the cap on NumberOfDays.
        /// </summary>
        public const int MAXIMUM_DAYS_TO_GRAB = 7;
        private int numberOfDays = 7;
        /// <summary>
        /// Has no cap; GetEPG compares the day index with it, so any value at or above NumberOfDays
        /// gives details for every grabbed day.
        /// </summary>
        private int numberOfDetailedDays = 7;
        private bool autoRun = false;
        private bool autoClose = false;
        private string outputFilename = "tvguide.xml";
        
        private string logFilename = "getepgv2.log";
        private LogLevel logLevel = LogLevel.ERROR;
        private string source1;
        private string source2;
        private string source3;

        [Category("Application")]
        public LogLevel LogLevel {
            get { return logLevel; }
            set { logLevel = value; }
        }

        [Category("Application")]
        public string LogFilename {
            get { return logFilename; }
            set { logFilename = value; }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to Source1, Source2 and Source3; any other index gives null, and so does
        /// a name that is not in the list.
        /// </summary>
        public Source GetSource(int i)
        {
            switch (i) {
                case 0: return SourceList.Instance.Parse(source1);
                case 1: return SourceList.Instance.Parse(source2);
                case 2: return SourceList.Instance.Parse(source3);
                default: return null;
            }
        }

        /// <summary>
        /// The converter offers the names in SourceList.Instance as a fixed list to choose from in
        /// the grid.
        /// </summary>
        [Category("Grab")]
        [Description("Primary grab source")]
        [TypeConverter(typeof(SourceConverter))]
        public string Source1 {
            get { return source1; }
            set { source1 = value; }
        }

        [Category("Grab")]
        [Description("Secondary grab source")]
        [TypeConverter(typeof(SourceConverter))]
        public string Source2 {
            get { return source2; }
            set { source2 = value; }
        }

        [Category("Grab")]
        [Description("Alternate grab source")]
        [TypeConverter(typeof(SourceConverter))]
        public string Source3 {
            get { return source3; }
            set { source3 = value; }
        }

        /// <summary>
        /// Setting this replaces SourceList.Instance, the list that GetSource and SourceConverter
        /// read for the whole program.
        /// </summary>
        [Category("Advanced")]
        [Description("Grab Sources")]
        public SourceList Sources {
            get { return SourceList.Instance; }
            set { SourceList.Instance= value; }
        }

        [Category("Grab")]
        [Description("Number of Days to grab basic data")]
        public int NumberOfDays {
            get { return numberOfDays; }
            set {
                // Only an upper bound is checked; a value over 7 throws and the old value is kept.
                if (value > MAXIMUM_DAYS_TO_GRAB)
                    throw new ArgumentException("Number of days cannot exceed " + MAXIMUM_DAYS_TO_GRAB + " days");
                numberOfDays = value;
            }
        }

        [Category("Grab")]
        [Description("Number of Days to grab detailed data")]
        public int NumberOfDetailedDays {
            get { return numberOfDetailedDays; }
            set { 
                numberOfDetailedDays = value; 
            }
        }

        [Category("Application")]
        [Description("Automaticly start grabbing when application starts")]
        public bool AutoRun {
            get { return autoRun; }
            set { autoRun = value; }
        }

        [Category("Application")]
        [Description("Automaticly close application when grab ends")]
        public bool AutoClose {
            get { return autoClose; }
            set { autoClose = value; }
        }

        [Category("Grab")]
        [Description("Output filename to store xmltv data")]
        public string OutputFilename {
            get { return outputFilename; }
            set { outputFilename = value; }
        }

    }
}
