/*
 * Checks how XmlTVProgram builds its xmltv times and fields from named parts passed to
 * setAttribute, and that a guide saved with ObjectXMLSerializer has the tv, channel and programme
 * layout of an xmltv file. Times are yyyyMMddHHmmss strings counted from the base date and the
 * DayStartAt hour given to the constructor.
 */
using System;
using System.IO;
using System.Xml;
using GetHOTEpg2;
using XmlTVLib;
using Xunit;

namespace GetHOTEpg2.Tests
{
    public class XmlTVProgramTests
    {
        static readonly DateTime BaseDate = new DateTime(2026, 12, 13);

        [Fact]
        public void StartAndStopComeFromTheMappedPartsAndAnHourBeforeDayStartAtIsTheNextDay()
        {
            // The base date is 13 December 2026, with the day starting at 6.
            XmlTVProgram prog = new XmlTVProgram(BaseDate, 6);
            prog.setAttribute("starthour", "23");
            prog.setAttribute("startminute", "30");
            prog.setAttribute("startsecond", "15");
            prog.setAttribute("stophour", "01");
            prog.setAttribute("stopminute", "05");

            // Start 23:30:15 is after 6, so it stays on the 13th.
            Assert.Equal("20261213233015", prog.Start);
            // Stop hour 01 is before 6, so it is dated the 14th, and the missing stop second is
            // 00.
            Assert.Equal("20261214010500", prog.Stop);
        }

        [Fact]
        public void WithoutStopPartsTheStopIsDayStartAtOfTheNextDay()
        {
            XmlTVProgram prog = new XmlTVProgram(BaseDate, 6);
            prog.setAttribute("starthour", "20");

            Assert.Equal("20261213200000", prog.Start);
            // With no stop parts, the stop is 06:00 on the next day.
            Assert.Equal("20261214060000", prog.Stop);
        }

        [Fact]
        public void WithoutABaseDateStartAndStopAreEmpty()
        {
            // With no base date or DayStartAt, no time can be dated.
            XmlTVProgram prog = new XmlTVProgram();
            prog.setAttribute("starthour", "20");
            prog.setAttribute("stophour", "21");

            Assert.Equal("", prog.Start);
            Assert.Equal("", prog.Stop);
        }

        [Fact]
        public void SetAttributeKeepsValuesOnBlankSplitsListsAndMapsPIdAndYear()
        {
            XmlTVProgram prog = new XmlTVProgram(BaseDate, 6);
            prog.setAttribute("title", "News");
            // A blank value leaves the earlier title in place.
            prog.setAttribute("title", "");
            // A comma-separated value gives one entry per item, and later calls append rather than
            // replace.
            prog.setAttribute("category", "Drama,News");
            prog.setAttribute("category", "Film");
            prog.setAttribute("actor", "Ann,Bob");
            prog.setAttribute("actor", "Cy");
            // pId fills Id and year fills Date.
            prog.setAttribute("pId", "1101");
            prog.setAttribute("year", "1999");

            Assert.Equal("News", prog.Title.Text);
            Assert.Equal(new[] { "Drama", "News", "Film" }, prog.Category.ConvertAll(c => c.Text));
            Assert.Equal(new[] { "Ann", "Bob", "Cy" }, prog.Credits.Actors);
            Assert.Equal("1101", prog.Id);
            Assert.Equal("1999", prog.Date);
        }
    }

    public class XmlTVFileTests
    {
        [Fact]
        public void SavedGuideHasTheElementsAnXmlTVReaderExpects()
        {
            XmlTV xmltv = new XmlTV();
            xmltv.Channels.Add(new XmlTVChannel("3", "Three"));
            XmlTVProgram prog = new XmlTVProgram(new DateTime(2026, 12, 13), 6);
            prog.setAttribute("channel", "3");
            prog.setAttribute("starthour", "20");
            prog.setAttribute("stophour", "21");
            prog.setAttribute("title", "Film");
            // The episode text is kept as given; its system attribute is set separately.
            prog.setAttribute("episode", "2.5.");
            prog.Episode.System = "xmltv_ns";
            prog.Rating = new XmlTVRating();
            prog.Rating.Icon = new XmlTVIcon();
            prog.Rating.Icon.Src = "pg.png";
            xmltv.Programs.Add(prog);
            string path = Path.GetTempFileName();

            // Path.GetTempFileName makes an empty file, and Save overwrites it through
            // File.Create.
            ObjectXMLSerializer<XmlTV>.Save(xmltv, path);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            File.Delete(path);

            // The root is tv, and each channel has its name in display-name.
            Assert.Equal("Three", doc.SelectSingleNode("/tv/channel[@id='3']/display-name").InnerText);
            XmlElement programme = (XmlElement)doc.SelectSingleNode("/tv/programme");
            Assert.Equal("20261213200000", programme.GetAttribute("start"));
            Assert.Equal("20261213210000", programme.GetAttribute("stop"));
            Assert.Equal("3", programme.GetAttribute("channel"));
            Assert.Equal("Film", programme.SelectSingleNode("title").InnerText);
            XmlElement episode = (XmlElement)programme.SelectSingleNode("episode");
            Assert.Equal("xmltv_ns", episode.GetAttribute("system"));
            Assert.Equal("2.5.", episode.InnerText);
            // The rating's icon is written as an element with the image path in its src attribute.
            Assert.Equal("pg.png", ((XmlElement)programme.SelectSingleNode("rating/icon")).GetAttribute("src"));
        }
    }
}
