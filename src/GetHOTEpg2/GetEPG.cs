/*
 * Runs a whole EPG grab and keeps a per-channel, per-day status table that the form shows. The
 * constructor loads the settings and channel list from XML, builds the table's columns and fills
 * its rows. GetEPGNow makes one GrabAction per day and channel, then polls them in a loop,
 * starting a thread for each download, parse or details step. When a step fails or finds no data,
 * it moves on to the next configured source. Finished programs go into an XmlTV object that is
 * written to the output file. jobsToDo and jobsDone are written by the grab thread and read by the
 * form's timer.
 */
using System;
using System.Collections.Generic;

using System.Threading;
using System.Data;
using XmlTVLib;

namespace GetHOTEpg2
{
    public class GetEPG
    {
        private XmlTV xmltv = new XmlTV();
        private GrabProperties grabProperties = new GrabProperties();
        private ChannelList channels = new ChannelList();
        /// <summary>
        /// Its columns are built once by buildStatusTable, and its rows are rebuilt by
        /// initStatusTable before each grab; the grab thread writes its cells while the form copies
        /// it.
        /// </summary>
        private DataTable currentStatusData = new DataTable();
        /// <summary>
        /// Counts the day and channel pairs that are to be downloaded; the loop in GetEPGNow ends
        /// when jobsDone reaches it.
        /// </summary>
        private int jobsToDo;
        private int jobsDone;

        public int JobsToDo
        {
            get { return jobsToDo; }
        }

        public int JobsDone
        {
            get { return jobsDone; }
        }

        public ChannelList Channels
        {
            get { return channels; }
            set { channels = value; }
        }
        
        public GrabProperties Properties
        {
            get { return grabProperties; }
            set { grabProperties = value; }
        }

        public DataTable CurrentStatusData
        {
            get { return currentStatusData; }
            set { currentStatusData = value; }
        }

        /// <summary>
        /// Adds columns without removing old ones, so it is called once, from the constructor; a
        /// second call would add a column name the table already has.
        /// </summary>
        public void buildStatusTable()
        {
            currentStatusData.Clear();
            currentStatusData.TableName = "GetEPGStatus";
            currentStatusData.Columns.Add("Channel");
            for (int i = 1; i <= GrabProperties.MAXIMUM_DAYS_TO_GRAB; i++) {
                currentStatusData.Columns.Add("Day" + i);
            }
        }

        public void initStatusTable()
        {
            // Counted in this local, which hides the field, and stored at the end, so the field
            // changes only once per call.
            int jobsToDo = 0;
            currentStatusData.Clear();
            for (int i = 0; i < channels.Count; i++) {
                // One cell for the channel name plus one for each possible day, matching the
                // Channel and Day1 to Day7 columns.
                string[] currRow = new string[GrabProperties.MAXIMUM_DAYS_TO_GRAB + 1];
                currRow[0] = channels[i].ChName;
                int j = 0;
                // Example: with NumberOfDays 3 and Download set, Day1 to Day3 read Waiting, Day4
                // to Day7 read Skipped, and jobsToDo grows by 3; with Download clear, all seven
                // read Skipped.
                for (; j < grabProperties.NumberOfDays; j++) {
                    if (channels[i].Download) {
                        jobsToDo++;
                        currRow[j + 1] = "Waiting";
                    }
                    else {
                        currRow[j + 1] = "Skipped";
                    }
                }
                for (; j < GrabProperties.MAXIMUM_DAYS_TO_GRAB; j++) {
                    currRow[j + 1] = "Skipped";
                }
                currentStatusData.Rows.Add(currRow);
                // Appends to the current xmltv, keyed by channel number; GetEPGNow makes a new
                // XmlTV first, so a grab does not list a channel twice.
                xmltv.Channels.Add(new XmlTVChannel(channels[i].ChNum.ToString(), channels[i].ChName));
            }
            this.jobsToDo = jobsToDo;
            jobsDone = 0;
        }

        public GetEPG()
        {
            // Load grabProperties
            try {
                // If loading fails, the default object from the field initializer stays in use and
                // a warning is logged; the channel list is handled the same way below.
                grabProperties = ObjectXMLSerializer<GrabProperties>.Load("properties.xml");
            }
            catch (Exception e) {
                LogManager.Instance.Log(LogLevel.WARNING, e.Message);
                LogManager.Instance.Log(LogLevel.DEBUG, e.StackTrace);
            }
            // Load channels
            try {
                channels = ObjectXMLSerializer<ChannelList>.Load("channels.xml");
            }
            catch (Exception e) {
                LogManager.Instance.Log(LogLevel.WARNING, e.Message);
                LogManager.Instance.Log(LogLevel.DEBUG, e.StackTrace);
            }
            // The columns must exist before initStatusTable adds rows.
            buildStatusTable();
            initStatusTable();
        }

        public void Save()
        {
            ObjectXMLSerializer<GrabProperties>.Save(grabProperties, "properties.xml");
            ObjectXMLSerializer<ChannelList>.Save(channels, "channels.xml");
        }
        public void GetEPGNow()
        {
            xmltv = new XmlTV();
            initStatusTable();
            // Writes the output file with only the channel list before any programs are grabbed.
            ObjectXMLSerializer<XmlTV>.Save(xmltv, grabProperties.OutputFilename);

            // Indexed as [day][channel]; j always equals the index into channels and the status
            // row.
            List<GrabAction>[] grabAction = new List<GrabAction>[grabProperties.NumberOfDays];
            DateTime now = DateTime.Now;
            // Midnight today, so day i is today plus i days.
            DateTime today = new DateTime(now.Year, now.Month, now.Day);
            for (int i = 0; i < grabProperties.NumberOfDays; i++) {
                DateTime actionDay = today.AddDays(i);
                grabAction[i] = new List<GrabAction>();
                for (int j = 0; j < channels.Count; j++) {
                    GrabAction newGrabAction = new GrabAction();
                    // Every action starts on the first source with the channel's S1id; actions for
                    // channels with Download clear are prepared too, but never polled.
                    newGrabAction.Prepare(grabProperties.GetSource(0), channels[j].S1id, channels[j].ChNum, actionDay, channels[j].Details);
                    grabAction[i].Add(newGrabAction);
                }
            }

            // The worker threads move each action's status forward; this thread reads the statuses
            // and starts the next step. A null entry means that pair is finished and counted.
            while (jobsDone < jobsToDo) {
                for (int i = 0; i < grabProperties.NumberOfDays; i++) {
                    DateTime actionDay = today.AddDays(i);
                    for (int j = 0; j < channels.Count; j++) {
                        if (channels[j].Download) {
                            if (grabAction[i][j] != null) {
                                switch (grabAction[i][j].CurrentStatus) {
                                    case GrabStatus.WAITING:
                                        currentStatusData.Rows[j][i+1] = "Downloading";
                                        // The status changes before the thread starts, so the next
                                        // pass does not start a second download of the same
                                        // action.
                                        grabAction[i][j].CurrentStatus = GrabStatus.DOWNLOADING;
                                        new Thread(grabAction[i][j].DownloadData).Start();
                                        break;
                                    case GrabStatus.DOWNLOADED:
                                        currentStatusData.Rows[j][i+1] = "Parsing";
                                        grabAction[i][j].CurrentStatus = GrabStatus.PARSING;
                                        new Thread(grabAction[i][j].Parse).Start();
                                        break;
                                    case GrabStatus.NO_DATA:
                                        currentStatusData.Rows[j][i+1] = "No Data";
                                        
                                        // Falls back from the first source to the second if
                                        // Source2 is set, and from the second to the third if
                                        // Source3 is set. The same action is prepared again with
                                        // that source's channel ID. After the last source, the
                                        // pair counts as done with no programs.
                                        if (grabAction[i][j].Src == grabProperties.GetSource(0) && grabProperties.Source2 != null) {
                                            grabAction[i][j].Prepare(grabProperties.GetSource(1), channels[j].S2id, channels[j].ChNum, actionDay, channels[j].Details);
                                        }
                                        else if (grabAction[i][j].Src == grabProperties.GetSource(1) && grabProperties.Source3 != null) {
                                            grabAction[i][j].Prepare(grabProperties.GetSource(2), channels[j].S3id, channels[j].ChNum, actionDay, channels[j].Details);
                                        }
                                        else {
                                            grabAction[i][j] = null;
                                            jobsDone++;
                                        }
                                        break;
                                    case GrabStatus.PARSED:
                                        // Set before the check, so if no details are wanted the
                                        // status is overwritten with FINISHED straight away.
                                        grabAction[i][j].CurrentStatus = GrabStatus.DETAILS_DOWNLOADING;
                                        currentStatusData.Rows[j][i + 1] = "Details";
                                        // Details are fetched only for channels with Details set
                                        // and for days before NumberOfDetailedDays; with
                                        // NumberOfDetailedDays 2, only today and tomorrow.
                                        if (channels[j].Details && i < grabProperties.NumberOfDetailedDays) {
                                            new Thread(grabAction[i][j].DownloadDetails).Start();
                                        }
                                        else {
                                            grabAction[i][j].CurrentStatus = GrabStatus.FINISHED;
                                            currentStatusData.Rows[j][i + 1] = "OK (" + grabAction[i][j].Src.Name + ")";
                                            xmltv.Programs.AddRange(grabAction[i][j].Programs);
                                            grabAction[i][j] = null;
                                            jobsDone++;
                                        }
                                        break;
                                    case GrabStatus.DETAILS_DOWNLOADING:
                                        // Shows progress while details download, for example
                                        // "[5/40]".
                                        currentStatusData.Rows[j][i + 1] = "[" + grabAction[i][j].CurrentProgram + "/" + grabAction[i][j].Programs.Count + "]";
                                        break;
                                    case GrabStatus.DETAILS_DOWNLOADED:
                                        grabAction[i][j].CurrentStatus = GrabStatus.FINISHED;
                                        xmltv.Programs.AddRange(grabAction[i][j].Programs);
                                        currentStatusData.Rows[j][i + 1] = "OK (" + grabAction[i][j].Src.Name + ")";
                                        grabAction[i][j] = null;
                                        jobsDone++;
                                        break;
                                    case GrabStatus.FAILED:
                                        currentStatusData.Rows[j][i+1] = "Failed";
                                        if (grabAction[i][j].Src == grabProperties.GetSource(0) && grabProperties.Source2 != null) {
                                            grabAction[i][j].Prepare(grabProperties.GetSource(1), channels[j].S2id, channels[j].ChNum, actionDay, channels[j].Details);
                                        }
                                        else if (grabAction[i][j].Src == grabProperties.GetSource(1) && grabProperties.Source3 != null) {
                                            grabAction[i][j].Prepare(grabProperties.GetSource(2), channels[j].S3id, channels[j].ChNum, actionDay, channels[j].Details);
                                        }
                                        else {
                                            grabAction[i][j] = null;
                                            jobsDone++;
                                        }
                                        break;
                                }
                            }
                            // Sits inside the Download check, so channels that are skipped add no
                            // delay to a pass.
                            Thread.Sleep(10);
                        }
                    }
                }
            }
            // Writes the file again, now with every gathered program, and saves the final status
            // table as a log.
            ObjectXMLSerializer<XmlTV>.Save(xmltv, grabProperties.OutputFilename);
            currentStatusData.WriteXml("getepgv2log.xml");
        }
    }
}
