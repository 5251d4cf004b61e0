/*
 * Drives MainForm's single button through a start, a stop mid-grab and a second start, against a
 * PageServer that holds each answer back for 60 seconds. PumpUntil keeps Windows messages flowing,
 * so the form's timer can tick and update the status label while the test waits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GetHOTEpg2;
using Xunit;

namespace GetHOTEpg2.Tests
{
    /// <summary>
    /// The main window driven as a user does: its button clicked, its timer ticking while messages
    /// are pumped.
    /// </summary>
    public class MainFormTests
    {
        static bool PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Gives up after 15 seconds and returns the last check, so a form that never finishes
            // fails the assert instead of hanging the test.
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(15))
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return done();
        }

        [Fact]
        public void StopDuringAGrabReturnsTheFormToItsStartStateAndANewGrabRuns()
        {
            using (new TempFolder())
            using (PageServer slow = new PageServer("<table></table>", 60000))
            {
                // One day, one channel and a source whose download cannot finish before the stop,
                // so the stop is sure to land mid-grab.
                File.WriteAllText("properties.xml",
                    "<properties><NumberOfDays>1</NumberOfDays><Source1>Slow</Source1><Sources><Source><Name>Slow</Name>" +
                    "<ProgramListURL>" + slow.Url + "</ProgramListURL><ProgramListReg>x</ProgramListReg></Source></Sources></properties>");
                File.WriteAllText("channels.xml", "<channels><ChannelProperties><ChNum>1</ChNum><ChName>One</ChName></ChannelProperties></channels>");
                using (MainForm form = new MainForm())
                {
                    form.Show();
                    Button button = form.Controls.OfType<Button>().Single();
                    Label status = form.Controls.OfType<Label>().Single(l => l.Text == "Ready");

                    button.PerformClick();
                    Assert.Equal("Stop", button.Text);
                    button.PerformClick();
                    // Aborting... shows at once; Finished comes only after pumping, well inside
                    // the 60 s the server would hold the request.
                    Assert.Equal("Aborting...", status.Text);

                    Assert.True(PumpUntil(() => status.Text == "Finished"), "still " + status.Text);
                    Assert.Equal("Get EPG Now!", button.Text);

                    // A second click must start a new grab, showing that the form still runs after
                    // a stop.
                    button.PerformClick();
                    Assert.Equal("Running...", status.Text);
                    Assert.Equal("Stop", button.Text);
                    button.PerformClick();
                    Assert.True(PumpUntil(() => status.Text == "Finished"));
                    // The form is closed here, before the PageServer's disposal releases any
                    // request it still holds.
                    form.Close();
                }
            }
        }
    }
}
