/*
 * Video details of a programme, holding only an aspect element.
 */
using System;
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVVideo
    {
        private string aspect;

        [XmlElement("aspect")]
        public String Aspect
        {
            get { return this.aspect; }
            set { this.aspect = value; }
        }
    }
}
