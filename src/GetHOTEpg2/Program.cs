/*
 * Entry point: turns on visual styles and runs MainForm on a single-threaded apartment thread
 * until the form closes.
 */
using System;
using System.Windows.Forms;
using XmlTVLib;

namespace GetHOTEpg2
{
	partial class MainForm
	{
		/// <summary>
		/// Application Main Entry Point
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
