/*
 * One XMLTV channel: an id attribute and a display-name element whose text may carry a lang
 * attribute. The string constructor wraps the name in an XmlTVItem without a language, and the
 * empty constructor serves XmlSerializer.
 */
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVChannel
    {
        private string id;
        private XmlTVItem displayName;

        [XmlAttribute("id")]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        [XmlElement("display-name")]
        public XmlTVItem DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public XmlTVChannel(string id, XmlTVItem displayName)
        {
            this.id = id;
            this.displayName = displayName;
        }
        public XmlTVChannel(string id, string displayName)
        {
            this.id = id;
            this.displayName = new XmlTVItem(displayName);
        }

        public XmlTVChannel()
        {
        }
    }
}
