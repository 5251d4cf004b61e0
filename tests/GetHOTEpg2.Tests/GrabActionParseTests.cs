/*
 * Runs GrabAction's download and parse steps against pages served by a PageServer and checks the
 * programmes that come out. ListSource builds a source whose regex groups map, in order, to field
 * names. DownloadAndParse prepares the action for 13 December 2026, downloads the page, then
 * parses it on a separate thread with a time limit. The tests cover field mapping and day
 * rollover, where matching starts and resumes, the no-match status, and right-to-left Hebrew in
 * listing and detail pages.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GetHOTEpg2;
using XmlTVLib;
using Xunit;

namespace GetHOTEpg2.Tests
{
    /// <summary>
    /// Each page is downloaded from a local server and parsed, as a grab does with a listing page.
    /// </summary>
    public class GrabActionParseTests
    {
        static readonly DateTime Day = new DateTime(2026, 12, 13);

        /// <summary>
        /// A GET source whose regex groups 1, 2, ... fill the named fields.
        /// </summary>
        static Source ListSource(string url, string reg, params string[] fields)
        {
            Source src = new Source();
            src.Name = "Test";
            src.ProgramListURL = url;
            src.ProgramListReg = reg;
            // Hours before 6 belong to the next calendar day, as the 01:30 programme in the first
            // test shows.
            src.DayStartAt = 6;
            for (int i = 0; i < fields.Length; i++)
            {
                RegParameter param = new RegParameter();
                param.Name = fields[i];
                // Group numbers start at 1, since group 0 is the whole match.
                param.Index = i + 1;
                src.RegMapping.Add(param);
            }
            return src;
        }

        static GrabAction DownloadAndParse(string page, Source src)
        {
            using (PageServer server = new PageServer(page))
            {
                // The URL is set only once the server has its free port; each test passes null to
                // ListSource.
                src.ProgramListURL = server.Url;
                GrabAction action = new GrabAction();
                // The 7 is what every parsed programme's Channel gets, as the first test checks,
                // and Day is the date the listing's hours are counted from.
                action.Prepare(src, 11, 7, Day, false);
                action.DownloadData();
                Assert.Equal(GrabStatus.DOWNLOADED, action.CurrentStatus);
                // On a thread, so a parse that never ends fails the test instead of hanging it.
                Thread parse = new Thread(action.Parse);
                parse.Start();
                bool ended = parse.Join(5000);
                if (!ended)
                {
                    parse.Abort();
                }
                Assert.True(ended, "Parse did not end");
                return action;
            }
        }

        [Fact]
        public void EveryMatchBecomesAProgrammeWithTheMappedFields()
        {
            Source src = ListSource(null, @"<tr><td>(\d\d):(\d\d)</td><td>(\d+)</td><td>([^<]*)</td></tr>",
                "starthour", "startminute", "pId", "title");

            // The &quot; entities in the page must come out as plain quote characters in the
            // title.
            GrabAction action = DownloadAndParse(
                "<table><tr><td>20:00</td><td>1</td><td>Film</td></tr><tr><td>01:30</td><td>2</td><td>Late &quot;Show&quot;</td></tr></table>", src);

            Assert.Equal(GrabStatus.PARSED, action.CurrentStatus);
            Assert.Equal(2, action.Programs.Count);
            XmlTVProgram late = action.Programs[1];
            Assert.Equal("Late \"Show\"", late.Title.Text);
            Assert.Equal("2", late.Id);
            Assert.Equal("7", late.Channel);
            // 01:30 is before DayStartAt 6, so it is dated 14 December, while 20:00 stays on the
            // 13th.
            Assert.Equal("20261214013000", late.Start);
            Assert.Equal("20261213200000", action.Programs[0].Start);
        }

        [Fact]
        public void ProgramListStartAtAndLastRegParamMoveWhereMatchingStarts()
        {
            string skipped = "09:00 Old ";
            Source src = ListSource(null, @"(\d\d):(\d\d) (\w+)(.*)", "starthour", "startminute", "title", "desc");
            // Ten characters, so matching starts at 10:00 and Old is never a title.
            src.ProgramListStartAt = skipped.Length;
            // Group 4's greedy .* would swallow the rest of the page; resuming after group 3
            // instead lets 11:00 and 12:00 be found as matches of their own.
            src.LastRegParam = 3;

            GrabAction action = DownloadAndParse(skipped + "10:00 News 11:00 Film 12:00 Talk", src);

            Assert.Equal(new[] { "News", "Film", "Talk" }, action.Programs.ConvertAll(p => p.Title.Text));

            // Where the LastRegParam group takes no part in a match, matching resumes at its end.
            src.ProgramListReg = @"(\d\d):(\d\d) (\w+)( Live)?";
            // For "Film Live" the group does match, so the next search starts after " Live" and
            // Live never becomes a title; both cases give three titles.
            src.LastRegParam = 4;
            action = DownloadAndParse(skipped + "10:00 News 11:00 Film Live 12:00 Talk", src);

            Assert.Equal(GrabStatus.PARSED, action.CurrentStatus);
            Assert.Equal(new[] { "News", "Film", "Talk" }, action.Programs.ConvertAll(p => p.Title.Text));
        }

        [Fact]
        public void NoMatchGivesNoDataAndAnEmptyList()
        {
            Source src = ListSource(null, @"<tr>(\d+)</tr>", "pId");

            GrabAction action = DownloadAndParse("<table></table>", src);

            // An empty result is reported as NO_DATA, not PARSED, and Programs is an empty list
            // rather than null.
            Assert.Equal(GrabStatus.NO_DATA, action.CurrentStatus);
            Assert.Empty(action.Programs);
        }

        [Fact]
        public void ARTLTextSourcePutsVisualOrderHebrewIntoReadingOrder()
        {
            Source src = ListSource(null, @"<b>([^<]*)</b><i>([^<]*)</i>", "title", "category");
            // RTLText marks the page's Hebrew as stored in visual order.
            src.RTLText = true;

            GrabAction action = DownloadAndParse("<b>24 טבמ</b><i>Sport</i>", src);

            // The Hebrew letters are reversed while the digit run keeps its order and moves to the
            // end; the Latin category is left as it is.
            Assert.Equal("מבט 24", action.Programs[0].Title.Text);
            Assert.Equal("Sport", action.Programs[0].Category[0].Text);
        }

        [Fact]
        public void ADetailPageFollowsItsOwnSourcesRTLTextNotTheListingSources()
        {
            Source src = ListSource(null, @"<b>(\d+)</b><i>([^<]*)</i>", "pId", "title");
            GrabAction action = DownloadAndParse("<b>5</b><i>Film</i>", src);
            DetailSource dtls = new DetailSource();
            dtls.DetailReg = "<p>([^<]*)</p>";
            dtls.RegMapping.Add(new RegParameter { Name = "desc", Index = 1 });
            // Only the detail source sets RTLText and the listing source leaves it off, so the
            // reversal seen in Desc can only come from the detail source's setting.
            dtls.RTLText = true;
            src.DetailSources = new List<DetailSource> { dtls };

            using (PageServer details = new PageServer("<p>24 טבמ</p>"))
            {
                // The detail server answers every path with the same page, so whatever URL
                // DownloadDetails requests from it gets this page.
                dtls.Url = details.Url;
                // This must run while the server is alive, inside the using block.
                action.DownloadDetails();
            }

            Assert.Equal(GrabStatus.DETAILS_DOWNLOADED, action.CurrentStatus);
            Assert.Equal("מבט 24", action.Programs[0].Desc.Text);
        }
    }
}
