/*
 * Holds the settings for fetching and parsing one detail page. The Download properties cover how
 * to request it: URL, HTTP method, parameters, text encoding and a right-to-left flag. The Parse
 * properties hold a pattern string plus a name-to-index mapping. The CategoryAttribute tags group
 * the properties under General, Download and Parse in a property grid.
 */
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;

namespace GetHOTEpg2
{
    public class DetailSource
    {
        private string name;

        [CategoryAttribute("General")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string url;

        [CategoryAttribute("Download")]
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        private HttpMethod method;

        [CategoryAttribute("Download")]
        public HttpMethod Method
        {
            get { return method; }
            set { method = value; }
        }

        /// <summary>
        /// Starts as an empty list so parameters can be added without setting the property first;
        /// the setter can replace it, null included.
        /// </summary>
        private System.Collections.Generic.List<Parameter> parameters = new System.Collections.Generic.List<Parameter>();

        [CategoryAttribute("Download")]
        public List<Parameter> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        private string detailReg;

        [CategoryAttribute("Parse")]
        public string DetailReg
        {
            get { return detailReg; }
            set { detailReg = value; }
        }

        private System.Collections.Generic.List<RegParameter> regMapping = new System.Collections.Generic.List<RegParameter>();

        [CategoryAttribute("Parse")]
        public List<RegParameter> RegMapping
        {
            get { return regMapping; }
            set { regMapping = value; }
        }

        /// <summary>
        /// Code page name in the form Encoding.GetEncoding accepts, defaulting to windows-1255.
        /// </summary>
        private string encoding = "windows-1255";

        [CategoryAttribute("Download")]
        public string Encoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        private bool rtltext = false;

        [CategoryAttribute("Download")]
        public bool RTLText
        {
            get { return rtltext; }
            set { rtltext = value; }
        }
    }
}
