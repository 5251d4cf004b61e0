/*
 * Programme credits: one director element and one actor element per list entry. The actor list
 * starts empty, so callers can append to it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVCredits
    {
        private string director;
        private List<string> actors = new List<string>();

        [XmlElement("director")]
        public String Director
        {
            get { return this.director; }
            set { this.director = value; }
        }

        [XmlElement("actor")]
        public List<String> Actors
        {
            get { return this.actors; }
            set { this.actors = value; }
        }
    }
}
