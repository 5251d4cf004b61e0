using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GetHOTEpg2;
using ListingSite;
using Xunit;

namespace GetHOTEpg2.Tests
{
    /// <summary>
    /// Whole grabs against the stand-in listing site, with the sample settings from stubs/ written
    /// for the port it was started on.
    /// </summary>
    public class GrabRunTests
    {
        static readonly string Today = DateTime.Now.ToString("yyyyMMdd");
        static readonly string Tomorrow = DateTime.Now.AddDays(1).ToString("yyyyMMdd");

        static ListingServer StartStandIn(Func<string, string> editProperties = null)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            int port = PageServer.FreePort();
            // Every URL in the sample names port 8080; rewriting them lets the test use a port
            // nothing else holds.
            string properties = File.ReadAllText(Path.Combine(dir, "properties.xml")).Replace("localhost:8080", "localhost:" + port);
            // editProperties gets the already rewritten text, so a test can flip settings such as
            // AutoRun before GetEPG reads the file.
            File.WriteAllText("properties.xml", editProperties == null ? properties : editProperties(properties));
            File.Copy(Path.Combine(dir, "channels.xml"), "channels.xml");
            return new ListingServer(Path.Combine(dir, "listings.xml"), port);
        }

        static XmlDocument Read(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        static string Cell(XmlDocument log, string channel, string day)
        {
            // A log row is the GetEPGStatus element whose Channel child names the channel, with
            // one child element per day.
            return log.SelectSingleNode("//GetEPGStatus[Channel='" + channel + "']/" + day).InnerText;
        }

        [Fact]
        public void AGrabWritesTheGuideWithDetailsWhereAskedAndTheStatusLog()
        {
            using (new TempFolder())
            using (StartStandIn())
            {
                GetEPG epg = new GetEPG();
                epg.Save();

                epg.GetEPGNow();

                XmlDocument guide = Read("tvguide.xml");
                // All four channels of channels.xml are in the guide, the switched-off one
                // included.
                Assert.Equal(4, guide.SelectNodes("/tv/channel").Count);
                XmlNode film = guide.SelectSingleNode("/tv/programme[@channel='1'][@start='" + Today + "200000']");
                Assert.Equal(Today + "220000", film.Attributes["stop"].Value);
                Assert.Equal("A detective takes up a cold case.", film.SelectSingleNode("desc").InnerText);
                Assert.Equal("Carl Dane", film.SelectSingleNode("credits/director").InnerText);
                Assert.Equal(2, film.SelectNodes("credits/actor").Count);
                XmlNode late = guide.SelectSingleNode("/tv/programme[@channel='1'][@start='" + Today + "233000']");
                // Starting at 23:30 and ending at 01:00, this programme's stop carries tomorrow's
                // date.
                Assert.Equal(Tomorrow + "010000", late.Attributes["stop"].Value);
                XmlNode filmTomorrow = guide.SelectSingleNode("/tv/programme[@channel='1'][@start='" + Tomorrow + "200000']");
                Assert.Equal("The Long Film", filmTomorrow.SelectSingleNode("title").InnerText);
                // The second day's copy of the film has a title but no desc, so the details
                // fetched for the first day's film are not repeated here.
                Assert.Null(filmTomorrow.SelectSingleNode("desc"));
                XmlNode hebrew = guide.SelectSingleNode("/tv/programme[@channel='2'][@start='" + Today + "070000']");
                // The Hebrew title comes through the windows-1255 page intact.
                Assert.Equal("חדשות הבוקר", hebrew.SelectSingleNode("title").InnerText);
                Assert.Equal(10, guide.SelectNodes("/tv/programme").Count);

                XmlDocument log = Read("getepgv2log.xml");
                Assert.Equal("OK (Stand-in GET)", Cell(log, "Stand-in One", "Day1"));
                Assert.Equal("OK (Stand-in GET)", Cell(log, "Stand-in One", "Day2"));
                Assert.Equal("OK (Stand-in POST)", Cell(log, "Stand-in Hebrew", "Day2"));
                Assert.Equal("Skipped", Cell(log, "Switched Off", "Day1"));
                // Nowhere is grabbed, but its listing gives no matches, so its cell says No Data
                // rather than Failed.
                Assert.Equal("No Data", Cell(log, "Nowhere", "Day1"));
                // Day3 lies beyond the sample's NumberOfDays, so even a grabbed channel is Skipped
                // there.
                Assert.Equal("Skipped", Cell(log, "Nowhere", "Day3"));
            }
        }

        [Fact]
        public void AFailedDownloadMarksTheCellFailedAndFallsBackToTheNextSource()
        {
            using (new TempFolder())
            using (StartStandIn())
            {
                GetEPG epg = new GetEPG();
                // FreePort releases the port it finds, so nothing answers at this address and each
                // request to it fails.
                string closed = "http://localhost:" + PageServer.FreePort() + "/listing";
                epg.Properties.GetSource(0).ProgramListURL = closed;
                Source third = new Source();
                third.Name = "Closed";
                third.ProgramListURL = closed;
                // The source is added to the shared SourceList that TempFolder reset, where
                // Source3 finds it by name.
                SourceList.Instance.Add(third);
                epg.Properties.Source3 = "Closed";
                epg.Properties.NumberOfDays = 1;

                epg.GetEPGNow();

                DataTable status = epg.CurrentStatusData;
                // Row 1 still ends OK by way of the POST source, although the first source fails.
                Assert.Equal("OK (Stand-in POST)", status.Rows[1]["Day1"]);
                // A download that fails marks the cell Failed, where an empty listing would give
                // No Data.
                Assert.Equal("Failed", status.Rows[3]["Day1"]);
                // Three jobs: one per channel grabbed on the single day, counted whether they
                // ended OK or Failed.
                Assert.Equal(3, epg.JobsDone);
            }
        }

        [Fact]
        public void StartedWithAutoRunAndAutoCloseTheProgramGrabsAndClosesItself()
        {
            using (new TempFolder())
            using (StartStandIn(p => p.Replace("<AutoRun>false", "<AutoRun>true").Replace("<AutoClose>false", "<AutoClose>true")))
            {
                MainForm form = new MainForm();
                object shownCell = null;
                // The grid is read in FormClosed, while the form's controls still exist; [1, 1] is
                // row 1, column Day1.
                form.FormClosed += (sender, e) => shownCell = form.Controls.OfType<DataGrid>().Single()[1, 1];
                // Application.Run returns only once the form closes itself, so the test ends only
                // if the grab runs to its end and AutoClose acts.
                Application.Run(form);

                Assert.Equal("OK (Stand-in POST)", shownCell);
                Assert.Equal(10, Read("tvguide.xml").SelectNodes("/tv/programme").Count);
                Assert.Equal("OK (Stand-in POST)", Cell(Read("getepgv2log.xml"), "Stand-in Hebrew", "Day1"));
                XmlDocument saved = Read("properties.xml");
                Assert.Equal("true", saved.SelectSingleNode("/properties/AutoClose").InnerText);
                Assert.Equal(2, saved.SelectNodes("/properties/Sources/Source").Count);
                Assert.Equal(4, Read("channels.xml").SelectNodes("/channels/ChannelProperties").Count);
            }
        }
    }
}
