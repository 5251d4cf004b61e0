/*
 * Checks that GetEPG reads properties.xml and channels.xml from the current folder that TempFolder
 * makes, keeps its defaults when neither file exists, and writes both back on Save. Each test
 * writes the two files before constructing GetEPG, because the constructor is what loads them and
 * builds the status table and job count from them.
 */
using System.Data;
using System.IO;
using GetHOTEpg2;
using Xunit;

namespace GetHOTEpg2.Tests
{
    public class GetEPGTests
    {
        /// <summary>
        /// Two days and one source named Site; Source1 picks that source by name from the Sources
        /// list.
        /// </summary>
        const string Properties =
            "<properties><NumberOfDays>2</NumberOfDays><Source1>Site</Source1>" +
            "<Sources><Source><Name>Site</Name><ProgramListURL>http://localhost/list</ProgramListURL></Source></Sources>" +
            "</properties>";

        /// <summary>
        /// Channel One downloads and has an S1id, Two is switched off, and Three downloads with no
        /// S1id, so two channels are to be grabbed.
        /// </summary>
        const string Channels =
            "<channels>" +
            "<ChannelProperties><ChNum>1</ChNum><ChName>One</ChName><S1id>11</S1id><Download>true</Download></ChannelProperties>" +
            "<ChannelProperties><ChNum>2</ChNum><ChName>Two</ChName><Download>false</Download></ChannelProperties>" +
            "<ChannelProperties><ChNum>3</ChNum><ChName>Three</ChName><Download>true</Download></ChannelProperties>" +
            "</channels>";

        [Fact]
        public void StartedInASettingsFolderItLoadsBothFilesAndFillsTheStatusTable()
        {
            using (new TempFolder())
            {
                File.WriteAllText("properties.xml", Properties);
                File.WriteAllText("channels.xml", Channels);

                GetEPG epg = new GetEPG();

                Assert.Equal(2, epg.Properties.NumberOfDays);
                Assert.Equal("Site", epg.Properties.GetSource(0).Name);
                Assert.Equal(11, epg.Channels[0].S1id);
                // Four jobs are the two channels with Download set times NumberOfDays 2; Three
                // counts even though it has no S1id.
                Assert.Equal(4, epg.JobsToDo);
                DataRowCollection rows = epg.CurrentStatusData.Rows;
                // Each row is the channel name, then one column per day, seven here: the first
                // NumberOfDays days are Waiting, and the rest, like every day of a switched-off
                // channel, are Skipped.
                Assert.Equal(new object[] { "One", "Waiting", "Waiting", "Skipped", "Skipped", "Skipped", "Skipped", "Skipped" }, rows[0].ItemArray);
                Assert.Equal(new object[] { "Two", "Skipped", "Skipped", "Skipped", "Skipped", "Skipped", "Skipped", "Skipped" }, rows[1].ItemArray);
                Assert.Equal("Waiting", rows[2]["Day2"]);
            }
        }

        [Fact]
        public void WithNeitherFileItKeepsTheDefaults()
        {
            using (new TempFolder())
            {
                GetEPG epg = new GetEPG();

                Assert.Equal(GrabProperties.MAXIMUM_DAYS_TO_GRAB, epg.Properties.NumberOfDays);
                Assert.Equal("tvguide.xml", epg.Properties.OutputFilename);
                Assert.Empty(epg.Channels);
                Assert.Equal(0, epg.JobsToDo);
            }
        }

        [Fact]
        public void SaveWritesBothFilesSoANewGetEPGReadsTheSameValues()
        {
            using (new TempFolder())
            {
                File.WriteAllText("properties.xml", Properties);
                File.WriteAllText("channels.xml", Channels);
                GetEPG epg = new GetEPG();
                epg.Properties.NumberOfDays = 3;
                epg.Properties.AutoClose = true;
                epg.Channels[1].Download = true;
                epg.Channels[1].ChName = "Second";

                epg.Save();
                // A fresh SourceList, as TempFolder gives, so the sources the second GetEPG finds
                // can only come from the saved properties.xml.
                SourceList.Instance = new SourceList();
                GetEPG again = new GetEPG();

                Assert.Equal(3, again.Properties.NumberOfDays);
                Assert.True(again.Properties.AutoClose);
                Assert.Equal("http://localhost/list", again.Properties.GetSource(0).ProgramListURL);
                Assert.Equal(3, again.Channels.Count);
                Assert.Equal("Second", again.Channels[1].ChName);
                // Nine jobs: switching Two on makes all three channels download, times the three
                // days now saved.
                Assert.Equal(9, again.JobsToDo);
            }
        }
    }
}
