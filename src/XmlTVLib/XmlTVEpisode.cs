using System.Xml.Serialization;

namespace XmlTVLib
{
    /// <summary>
    /// The episode text is the element content, and system is written as an attribute.
    /// setAttribute sets only Text.
    /// </summary>
    public class XmlTVEpisode
    {
        private string system;
        private string text;

        [XmlAttribute("system")]
        public string System
        {
            get { return this.system; }
            set { this.system = value; }
        }

        [XmlText]
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

    }
}
