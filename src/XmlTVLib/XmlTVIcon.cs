using System.Xml.Serialization;

namespace XmlTVLib
{
    /// <summary>
    /// src is written as an attribute, as XMLTV's &lt;icon src="..."&gt; has it.
    /// </summary>
    public class XmlTVIcon
    {
        private string src;

        [XmlAttribute("src")]
        public string Src
        {
            get { return this.src; }
            set { src = value; }
        }
    }
}
