using System.Xml.Serialization;

namespace XmlTVLib
{
    /// <summary>
    /// src is written as a child element, not as an attribute.
    /// </summary>
    public class XmlTVIcon
    {
        private string src;

        [XmlElement("src")]
        public string Src
        {
            get { return this.src; }
            set { src = value; }
        }
    }
}
