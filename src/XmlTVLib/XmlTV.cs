/*
 * Root of an XMLTV document, serialized as <tv>, holding repeated channel and programme elements
 * written without a wrapping list element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlTVLib
{
    [XmlRoot("tv", Namespace = "", IsNullable = false)]
    public class XmlTV
    {
        List<XmlTVChannel> channels = new List<XmlTVChannel>();
        List<XmlTVProgram> programs = new List<XmlTVProgram>();

        [XmlElement("channel")]
        public List<XmlTVChannel> Channels
        {
            get { return this.channels; }
            set { this.channels = value; }
        }

        [XmlElement("programme")]
        public List<XmlTVProgram> Programs
        {
            get { return this.programs; }
            set { this.programs = value; }
        }
    }
}
