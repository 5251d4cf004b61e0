/*
 * Models one XMLTV programme element for XmlSerializer, filled value by value from scraped strings
 * through setAttribute. Start and stop are kept as separate hour, minute and second strings and
 * are combined only when Start and Stop are read, using the base date and the day-start hour given
 * at construction. Hours earlier than the day-start hour fall on the next calendar day, so one
 * listing day can run past midnight. Category and actor values are split on commas and appended,
 * while the other values replace what was there.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlTVLib
{
    public class XmlTVProgram
    {
        /// <summary>
        /// MinValue marks a program built with the parameterless constructor, for which Start and
        /// Stop serialize as empty strings.
        /// </summary>
        DateTime basedate = DateTime.MinValue;
        string id;
        /// <summary>
        /// Hour at which the listing day begins; start and stop hours below it move to the next
        /// day.
        /// </summary>
        int daystartat;

        //original attributes
        string starthour;
        /// <summary>
        /// Raw strings from the page, parsed only when a time is computed; anything missing or
        /// unparsable counts as 0.
        /// </summary>
        string startminute;
        string startsecond;
        string stophour;
        string stopminute;
        string stopsecond;
        string channel;

        XmlTVVideo video;
        XmlTVItem title;
        XmlTVItem desc;
        /// <summary>
        /// Initialised so that setAttribute can append categories.
        /// </summary>
        List<XmlTVItem> category = new List<XmlTVItem>();
        XmlTVItem subtitle;
        XmlTVCredits credits;
        /// <summary>
        /// Filled by the "year" attribute and written as the date element.
        /// </summary>
        string date;
        string country;
        XmlTVEpisode episode;
        XmlTVRating rating;
        XmlTVRating starRating;
        /// <summary>
        /// Settable by name, serialized as attributes, and available to detail requests as {tag1}
        /// to {tag3}.
        /// </summary>
        string tag1;
        string tag2;
        string tag3;

        [XmlAttribute("tag1")]
        public string Tag1
        {
            get { return tag1; }
            set { this.tag1 = value; }
        }

        [XmlAttribute("tag2")]
        public string Tag2
        {
            get { return this.tag2; }
            set { this.tag2 = value; }
        }

        [XmlAttribute("tag3")]
        public string Tag3
        {
            get { return this.tag3; }
            set { this.tag3 = value; }
        }


        [XmlAttribute("id")]
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// Adds the parsed hour, minute and second to basedate, counting each missing or unparsable
        /// part as 0, and moves the result one day ahead when the hour is below daystartat.
        /// Example: with daystartat 6, starthour "02" and startminute "30" give basedate plus 1
        /// day, 2 h and 30 min, while starthour "21" stays on basedate at 21:00. Returns MinValue
        /// when no base date was given.
        /// </summary>
        DateTime CalcStartDateTime()
        {
            if (basedate == DateTime.MinValue)
            {
                return DateTime.MinValue;
            }
            int hour;
            try{
                hour = int.Parse(this.starthour);
            }
            catch(Exception)
            {
                hour = 0;
            }
            int minute;
            try
            {
                minute = int.Parse(this.startminute);
            }
            catch (Exception)
            {
                minute = 0;
            }
            int second;
            try
            {
                second = int.Parse(this.startsecond);
            }
            catch (Exception)
            {
                second = 0;
            }
            DateTime ret = this.basedate.AddHours(hour).AddMinutes(minute).AddSeconds(second);
            if (hour < this.daystartat)
            {
                ret = ret.AddDays(1);
            }
            return ret;
        }
        /// <summary>
        /// Works like the start calculation on the stop fields. When no stop part is set at all,
        /// the program runs to the end of the listing day, which is basedate plus one day at
        /// daystartat hours (06:00 the next day for daystartat 6). When only some parts are set,
        /// the rest count as 0, so a lone stopminute gives hour 0, which lands on the next day
        /// whenever daystartat is positive.
        /// </summary>
        DateTime CalcStopDateTime()
        {
            if (basedate == DateTime.MinValue)
            {
                return DateTime.MinValue;
            }
            int hour;
            try
            {
                hour = int.Parse(this.stophour);
            }
            catch (Exception)
            {
                hour = 0;
            }
            int minute;
            try
            {
                minute = int.Parse(this.stopminute);
            }
            catch (Exception)
            {
                minute = 0;
            }
            int second;
            try
            {
                second = int.Parse(this.stopsecond);
            }
            catch (Exception)
            {
                second = 0;
            }
            DateTime ret;
            if (this.stophour == null && this.stopminute == null && this.stopsecond == null)
            {
                DateTime start = this.CalcStartDateTime();
                if (start != DateTime.MinValue)
                {
                    return this.basedate.AddDays(1).AddHours(daystartat);
                }
                else
                {
                    return DateTime.MinValue;
                }

            }
            else
            {
                ret = this.basedate.AddHours(hour).AddMinutes(minute).AddSeconds(second);
                if (hour < this.daystartat)
                {
                    ret = ret.AddDays(1);
                }
                return ret;
            }
        }

        /// <summary>
        /// Computed on every read and formatted as yyyyMMddHHmmss, so 02:30:00 on the day after
        /// basedate is written as that day's yyyyMMdd followed by 023000. The empty setter lets
        /// XmlSerializer include the property, since it writes only read-write public properties; a
        /// value read back from XML is discarded.
        /// </summary>
        [XmlAttribute("start")]
        public String Start
        {
            get
            {
                DateTime dt = this.CalcStartDateTime();
                if (dt != DateTime.MinValue)
                {
                    return dt.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        /// <summary>
        /// Same format and empty setter as Start; the value is empty when no stop time can be
        /// computed.
        /// </summary>
        [XmlAttribute("stop")]
        public String Stop
        {
            get
            {
                DateTime dt = this.CalcStopDateTime();
                if (dt != DateTime.MinValue)
                {
                    return dt.ToString("yyyyMMddHHmmss");
                }
                else
                {
                    return "";
                }
            }
            set { }
        }

        [XmlAttribute("channel")]
        public string Channel
        {
            get { return this.channel; }
            set { this.channel = value; }
        }

        [XmlElement("video")]
        public XmlTVVideo Video
        {
            get { return this.video; }
            set { this.video = value; }
        }

        [XmlElement("title")]
        public XmlTVItem Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        [XmlElement("desc")]
        public XmlTVItem Desc
        {
            get { return this.desc; }
            set { this.desc = value; }
        }

        [XmlElement("category")]
        public List<XmlTVItem> Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        [XmlElement("sub-title")]
        public XmlTVItem SubTitle
        {
            get { return this.subtitle; }
            set { this.subtitle = value; }
        }

        [XmlElement("credits")]
        public XmlTVCredits Credits
        {
            get { return this.credits; }
            set { this.credits = value; }
        }

        [XmlElement("date")]
        public string Date
        {
            get { return this.date; }
            set { this.date = value; }
        }

        [XmlElement("country")]
        public string Country
        {
            get { return this.country; }
            set { this.country = value; }
        }

        [XmlElement("episode")]
        public XmlTVEpisode Episode
        {
            get { return this.episode; }
            set { this.episode = value; }
        }

        [XmlElement("rating")]
        public XmlTVRating Rating
        {
            get { return this.rating; }
            set { this.rating = value; }
        }

        [XmlElement("star-rating")]
        public XmlTVRating StarRating
        {
            get { return this.starRating; }
            set { this.starRating = value; }
        }

        /// <summary>
        /// Stores one scraped value by attribute name. Names that match no case are ignored without
        /// notice, and an empty string never overwrites, so a regex group that matched nothing
        /// keeps what an earlier source set. pId maps to Id and year maps to Date. Repeated calls
        /// append to the category and actor lists, duplicates included.
        /// </summary>
        public void setAttribute(string attribute, string value)
        {
            if (value == "") // don't want to overwrite existing with stinkin blank!
            {
                return;
            }
            switch (attribute)
            {
                case "pId":
                    this.id = value;
                    break;
                case "starthour":
                    this.starthour = value;
                    break;
                case "startminute":
                    this.startminute = value;
                    break;
                case "startsecond":
                    this.startsecond = value;
                    break;
                case "stophour":
                    this.stophour = value;
                    break;
                case "stopminute":
                    this.stopminute = value;
                    break;
                case "stopsecond":
                    this.stopsecond = value;
                    break;
                case "episode":
                    this.episode = new XmlTVEpisode();
                    this.episode.Text = value;
                    break;
                case "channel":
                    this.channel = value;
                    break;
                case "title":
                    // Title, description and sub-title each get a new item with no lang, replacing
                    // any earlier one.
                    this.title = new XmlTVItem(value);
                    break;
                case "desc":
                    this.desc = new XmlTVItem(value);
                    break;
                case "category":
                    if (value != null)
                    {
                        // Splits on commas without trimming, so "Drama, Comedy" gives "Drama" and
                        // " Comedy", and a trailing comma adds an empty item. The loop needs a
                        // comma past index 0, so a value that starts with a comma is added whole.
                        int startIndex = 0;
                        int endIndex = value.IndexOf(",");
                        while (endIndex > 0)
                        {
							this.category.Add(new XmlTVItem(value.Substring(startIndex, endIndex - startIndex)));
							startIndex = endIndex+1;
							endIndex = value.IndexOf(",",startIndex);
						}
						this.category.Add(new XmlTVItem(value.Substring(startIndex)));
                    }
                    break;
                case "sub-title":
                    this.subtitle = new XmlTVItem(value);
                    break;
                case "director":
                    // Credits are created on first use by either director or actor.
                    if (this.credits == null)
                    {
                        this.credits = new XmlTVCredits();
                    }
                    this.credits.Director = value;
                    break;
                case "actor":
                    if (value != null)
                    {
                        if (this.credits == null)
                        {
                            this.credits = new XmlTVCredits();
                        }
                        // Actors are split on commas the same way as categories.
                        int startIndex = 0;
                        int endIndex = value.IndexOf(",");
                        while (endIndex > 0)
                        {
							this.credits.Actors.Add(value.Substring(startIndex, endIndex - startIndex));
							startIndex = endIndex+1;
							endIndex = value.IndexOf(",", startIndex);
						}
						this.credits.Actors.Add(value.Substring(startIndex));

					}
					break;
				case "year":
					this.date = value;
					break;
				case "country":
					this.country = value;
					break;
                case "tag1":
                    this.tag1 = value;
                    break;
                case "tag2":
                    this.tag2 = value;
                    break;
                case "tag3":
                    this.tag3 = value;
                    break;
            }
        }


        /// <summary>
        /// Used by XmlSerializer, which creates objects through a parameterless constructor.
        /// </summary>
        public XmlTVProgram()
        {
        }

        /// <summary>
        /// Any time of day in basedate is carried into every computed start and stop.
        /// </summary>
        public XmlTVProgram(DateTime basedate, int daystartat)
        {
            this.basedate = basedate;
            this.daystartat = daystartat;
        }
    }
}
