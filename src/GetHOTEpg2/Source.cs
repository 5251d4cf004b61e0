/*
 * Describes a grab source: its name, description, download settings (URL, HTTP method, text
 * encoding, RTL flag and request parameters), parse settings and detail sources. The Category
 * attributes group these fields when a Source is shown in a PropertyGrid. SourceConverter makes a
 * string property offer the entries of SourceList.Instance as its only allowed values.
 */
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;

namespace GetHOTEpg2
{
    /// <summary>
    /// A name and value pair; both start as empty strings, not null.
    /// </summary>
    public class Parameter
    {
        string pName = "";
        string pValue = "";

        public string Name
        {
            get { return pName; }
            set { pName = value; }
        }

        public string Value
        {
            get { return pValue; }
            set { pValue = value; }
        }
    }

    public class Source
    {
        /// <summary>
        /// A shared instance with every setting at its default value.
        /// </summary>
        public static Source NullSource = new Source();
        private string name;
        private string description;
        private List<Parameter> parameters = new List<Parameter>();
        private List<RegParameter> regMapping = new List<RegParameter>();
        private string programListURL;
        private bool rtltext = false;
        /// <summary>
        /// Used unless a source sets its own encoding name.
        /// </summary>
        private string encoding = "windows-1255";
        private HttpMethod method;
        private int programListStartAt;
        private string programListReg;
        private int dayStartAt;
        private int lastRegParam;
        /// <summary>
        /// Has no initializer, so it stays null until set, unlike parameters and regMapping, which
        /// start as empty lists.
        /// </summary>
        List<DetailSource> detailSources;

        [Category("Download")]
        public string Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        [Category("Details")]
        public List<DetailSource> DetailSources
        {
            get { return detailSources; }
            set { detailSources = value; }
        }

        [Category("General")]
        public int DayStartAt
        {
            get { return dayStartAt; }
            set { dayStartAt = value; }
        }

        [Category("Parse")]
        public int ProgramListStartAt
        {
            get { return programListStartAt; }
            set { programListStartAt = value; }
        }

        [Category("Parse")]
        public string ProgramListReg
        {
            get { return programListReg; }
            set { programListReg = value; }
        }

        [Category("Parse")]
        public List<RegParameter> RegMapping
        {
            get { return regMapping; }
            set { regMapping = value; }
        }

        [Category("Parse")]
        public int LastRegParam
        {
            get { return lastRegParam; }
            set { lastRegParam = value; }
        }

        [Category("Download")]
        public HttpMethod Method
        {
            get { return method; }
            set { method = value; }
        }

        [Category("Download")]
        public bool RTLText
        {
            get { return rtltext; }
            set { rtltext = value; }
        }

        [Category("Download")]
        public string ProgramListURL
        {
            get { return programListURL; }
            set { programListURL = value; }
        }

        [Category("Download")]
        public List<Parameter> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        [Category("General")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Category("General")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Makes lists and drop-downs show the source's name; a source with no name shows as null.
        /// </summary>
        public override string ToString() 
        {
            return Name;
        }
   }

	/// <summary>
	/// Supplies the choices for the Source1 to Source3 properties from SourceList.Instance as it is
	/// when the grid asks.
	/// </summary>
	public class SourceConverter : TypeConverter 
	{
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
            return new StandardValuesCollection(SourceList.Instance);
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Exclusive, so the grid offers only the listed sources and no free text.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
	}
  
}
