/*
 * A text element with an optional lang attribute, used for titles, descriptions, categories and
 * display names. A null lang leaves the attribute out of the XML, and the parameterless
 * constructor serves XmlSerializer.
 */
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVItem
    {
        private string text;
        private string lang;

        [XmlText]
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        [XmlAttribute("lang")]
        public string Lang
        {
            get { return this.lang; }
            set { this.lang = value; }
        }

        public XmlTVItem(string text, string lang)
        {
            this.text = text;
            this.lang = lang;
        }

        public XmlTVItem(string text)
        {
            this.text = text;
        }

        public XmlTVItem()
        {
        }
    }
}
