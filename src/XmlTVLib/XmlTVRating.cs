/*
 * A rating with a value element and an optional icon element; XmlTVProgram uses it for both rating
 * and star-rating.
 */
using System;
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVRating
    {
        private string value;
        private XmlTVIcon icon;

        [XmlElement("icon")]
        public XmlTVIcon Icon
        {
            get { return this.icon; }
            set { this.icon = value; }
        }

        [XmlElement("value")]
        public String Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
