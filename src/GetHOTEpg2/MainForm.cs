using System;
using System.ComponentModel;
using System.Threading;

using System.Windows.Forms;

namespace GetHOTEpg2
{
	/// <summary>
	/// Description of MainForm.
	/// </summary>
	public partial class MainForm : Form
	{
        /// <summary>
        /// Created once in the constructor; loading settings and channels happens inside GetEPG's
        /// constructor, so everything below reads values that came from properties.xml and
        /// channels.xml.
        /// </summary>
        GetEPG getEPG;
        Thread grabThread;

		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
            getEPG = new GetEPG();
            LogManager.Instance.Add(new FileLogger(getEPG.Properties.LogFilename));
            LogManager.Instance.MinLevel = getEPG.Properties.LogLevel;
            // A Thread can be started only once, so a fresh unstarted thread is created here and
            // again after each finished run.
            grabThread = new Thread(new ThreadStart(getEPG.GetEPGNow));
            statusTimer.Start();
            grabProperties.SelectedObject = getEPG.Properties;

            // The status grid binds to a copy of the DataTable the grab thread writes to, so the
            // grid is only touched on this thread; StatusTimerTick copies it again during a grab.
            statusGrid.SetDataBinding(getEPG.CurrentStatusData.Copy(), null);
            BindingList<ChannelProperties> channelsSource = new BindingList<ChannelProperties>(getEPG.Channels);
            channelsGrid.DataSource = channelsSource;
            channelsGrid.AllowUserToOrderColumns = true;
            // Columns are addressed by index in the order the grid generated them from
            // ChannelProperties, then moved with DisplayIndex; reordering the properties changes
            // which index means what.
            channelsGrid.Columns[0].HeaderText = "ChNum";
            channelsGrid.Columns[0].Width = 30;
            channelsGrid.Columns[0].DisplayIndex = 0;
            channelsGrid.Columns[3].HeaderText = "Channel Name";
            channelsGrid.Columns[3].Width = 150;
            channelsGrid.Columns[3].DisplayIndex = 1;
            channelsGrid.Columns[5].HeaderText = "S1ID";
            channelsGrid.Columns[5].Width = 50;
            channelsGrid.Columns[5].ToolTipText = "Source1 Channel ID";
            channelsGrid.Columns[5].DisplayIndex = 2;
            channelsGrid.Columns[6].HeaderText = "S2ID";
            channelsGrid.Columns[6].Width = 50;
            channelsGrid.Columns[6].ToolTipText = "Source2 Channel ID";
            channelsGrid.Columns[6].DisplayIndex = 3;
            channelsGrid.Columns[4].HeaderText = "S3ID";
            channelsGrid.Columns[4].Width = 50;
            channelsGrid.Columns[4].ToolTipText = "Source3 Channel ID";
            channelsGrid.Columns[4].DisplayIndex = 4;
            channelsGrid.Columns[2].HeaderText = "Download";
            channelsGrid.Columns[2].ToolTipText = "Download basic data for this channel";
            channelsGrid.Columns[2].Width = 30;
            channelsGrid.Columns[2].DisplayIndex = 5;
            channelsGrid.Columns[1].HeaderText = "Detailed";
            channelsGrid.Columns[1].Width = 30;
            channelsGrid.Columns[1].ToolTipText = "Download detailed data for this channel";
            channelsGrid.Columns[1].DisplayIndex = 6;
            // Auto-run goes through the button handler so the thread start and label changes stay
            // in one place.
            if (getEPG.Properties.AutoRun) {
                GrabClick(this, null);
            }
		}

        
        
		void GrabClick(object sender, EventArgs e)
		{
            // Settings are saved before every start or stop, so edits made in the grids are on
            // disk before the grab reads or rewrites anything.
            getEPG.Save();
            // Any state other than Unstarted is treated as running, so a second click aborts the
            // grab instead of starting it again.
            if (grabThread.ThreadState == ThreadState.Unstarted) {
                LogManager.Instance.Log(LogLevel.OUTPUT, "Grab Started");
                grabThread.Start();
                grabButton.Text = "Stop";
                statusLabel.Text = "Running...";
            }
            else {
                LogManager.Instance.Log(LogLevel.OUTPUT, "Grab Aborted");
                grabThread.Abort();
                statusLabel.Text = "Aborting...";
            }
		}

        void StatusTimerTick(object sender, EventArgs e)
        {
            // Maximum is set before Value; ProgressBar throws when Value is outside the range.
            currentActionProgress.Maximum = getEPG.JobsToDo;
            currentActionProgress.Value = getEPG.JobsDone;
            // Copied before the Stopped test, so the last tick of a grab shows its final cells.
            if (grabThread.ThreadState != ThreadState.Unstarted) {
                statusGrid.SetDataBinding(getEPG.CurrentStatusData.Copy(), null);
            }
            // Stopped is seen both after a normal end and after an abort (where it may come with
            // AbortRequested), so either way the thread is replaced and the form can start again.
            if ((grabThread.ThreadState & ThreadState.Stopped) == ThreadState.Stopped) {
                LogManager.Instance.Log(LogLevel.OUTPUT, "Grab Ended");
                grabThread = new Thread(new ThreadStart(getEPG.GetEPGNow));
                grabButton.Text = "Get EPG Now!";
                statusLabel.Text = "Finished";
                if(getEPG.Properties.AutoClose)
                    this.Close();
            }
        }
		
		/// <summary>
		/// Closing saves settings once more, catching edits made after the last grab.
		/// </summary>
		void MainFormFormClosed(object sender, FormClosedEventArgs e)
		{
            getEPG.Save();
		}
    }
}
