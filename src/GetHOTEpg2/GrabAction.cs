/*
 * Grabs one channel's programme listing for one day from a configured web source and turns it into
 * XmlTVProgram objects. Each step reads what the one before filled: DownloadData needs the values
 * stored by Prepare, Parse reads currentHtml, and DownloadDetails walks the programs list that
 * Parse built, while every step moves currentStatus through its stages. Request parameters come
 * from the source's templates, with placeholders replaced by the channel id, the date and, for
 * details, the program's own values. Regex groups are mapped onto program attributes by name, and
 * Hebrew text can first be rewritten into display order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using XmlTVLib;
using System.Text.RegularExpressions;

namespace GetHOTEpg2
{
    public class GrabAction
    {
        private Source src;
        /// <summary>
        /// Substituted for {chId} in request parameters; each program's channel attribute takes
        /// currentChNum instead.
        /// </summary>
        private int currentChId;
        private DateTime currentDate;
        private bool currentDetails;
        private string currentHtml;
        private int currentChNum;
        /// <summary>
        /// Parse and DownloadDetails record failure here as FAILED instead of throwing.
        /// </summary>
        private GrabStatus currentStatus;
        /// <summary>
        /// One-based count of programs reached by DownloadDetails, reset to 0 when it starts.
        /// </summary>
        private int currentProgram;
        /// <summary>
        /// Null until Parse runs; Parse replaces it with a fresh list on each run.
        /// </summary>
        private List<XmlTVProgram> programs;

        public Source Src
        {
            get { return src; }
            set { src = value;}
        }

        public int CurrentProgram
        {
            get { return currentProgram; }
            set { currentProgram = value; }
        }


        public List<XmlTVProgram> Programs
        {
            get { return programs; }
            set { programs = value; }
        }

        public GrabStatus CurrentStatus
        {
            get { return currentStatus; }
            set { currentStatus = value; }
        }

        /// <summary>
        /// Reverses the text character by character and swaps each bracket for its mirror, so pairs
        /// still open and close the right way: "(ab]" becomes "[ba)".
        /// </summary>
        private static string reverse(string text)
        {
            string reversed = "";
            string brackets = "()[]{}<>";
            string mirroredBrackets = ")(][}{><";
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if (brackets.Contains(text[i].ToString()))
                {
                    reversed = reversed + mirroredBrackets[brackets.IndexOf(text[i])];
                }
                else
                {
                    reversed = reversed + text[i];
                }
            }

            return reversed;
        }

        /// <summary>
        /// Turns logical-order text containing Hebrew into visual order: the whole string is
        /// reversed, then runs of other characters, such as Latin letters and digits, are reversed
        /// back so they read left to right, while Hebrew letters and punctuation stay reversed.
        /// Text with no Hebrew letter comes back unchanged and empty text gives "". Any exception
        /// is logged and gives "", which setAttribute ignores, so the attribute is left unset.
        /// </summary>
        private String HandleRTLText(string inLTRText)
        {
            try
            {
                string outRTLText = "";

                bool copyingContent = false;

                bool hasRTLChars = false;
                if (inLTRText.Length > 0)
                {
                    string c = "";
                    // The scan stops at the first Hebrew letter found.
                    for (int i = 0; !hasRTLChars && i < inLTRText.Length; i++)
                    {
                        c = inLTRText.Substring(i, 1);
                        if ("אבגדהוזחטיכךלמםנןסעפףצץקרשת".Contains(c))
                        {
                            hasRTLChars = true;
                        }
                    }

                    //if contains Hebrew chars
                    if (hasRTLChars)
                    {
                        inLTRText = reverse(inLTRText);
                        // curIndex is the last character already consumed, so each branch starts
                        // at curIndex + 1, and the two branches take turns, beginning with the
                        // Latin one. Example: a Hebrew word followed by " 2010" reverses to "0102
                        // " plus the word's letters backwards; the Latin branch emits "2010" and
                        // the Hebrew branch then copies the rest as it is.
                        int curIndex = -1;

						while (curIndex < inLTRText.Length - 1)
                        {
							if(copyingContent)
							{
								//find last letter of copy
								int startOfWordIndex = curIndex + 1; // we can't start the copy with opening tag
								// Hebrew branch: takes Hebrew letters, punctuation and spaces,
								// stopping at the first other character.
								bool complete = false;
                                bool isnoncon = false;
								bool isrtl = false;

								do
								{
									curIndex++;
									c = inLTRText[curIndex].ToString();
                                    isrtl = "אבגדהוזחטיכךלמםנןסעפףצץקרשת".Contains(c);
									isnoncon = " ,.?:;'[]{}\\|/`~!@#$%^&*()-=_+*\"".Contains(c);
									complete = isrtl || isnoncon;
								}
								while(complete && curIndex < inLTRText.Length - 1);
								if(curIndex < inLTRText.Length - 1) // if we didn't come to a complete stop because the end of the string is near
								{
									curIndex--; // since the last char is opening tag
								}
								int endOfWordIndex = curIndex; 

								// Copied without reversing, because reversing the whole string
								// already put these characters in display order.
								outRTLText += inLTRText.Substring(startOfWordIndex, endOfWordIndex - startOfWordIndex + 1);

								//switch states
								copyingContent = false;
							}
							else
							{
								//find last letter of copy
								int startOfWordIndex = curIndex + 1; // we can't start the copy with closing tag
								// noncontent stays true until punctuation is seen and turns true
								// again when a Latin character follows; each change to false
								// records noncontentstart, which therefore ends at the start of
								// the last punctuation run in this stretch.
								bool noncontent = true;//new line data
								bool ltrChar = false;
								bool otherchar = false;
								int noncontentstart = -1;
								bool complete = false;

								do
								{
									curIndex++;
									c = inLTRText[curIndex].ToString();
                                    otherchar = " ,.?:;'[]{}\\|/`~!@#$%^&*()-=_+*\"".Contains(c);

									ltrChar = !"אבגדהוזחטיכךלמםנןסעפףצץקרשת".Contains(c) & !otherchar;
									if(otherchar)
									{
										if(noncontent)
										{
											noncontent = false;
											noncontentstart = curIndex;
										}
									}
									
									if(ltrChar && !noncontent)
									{
										noncontent = true;
									}

									complete = ltrChar || otherchar;
								}
								while(complete && curIndex < inLTRText.Length - 1);
								if(!complete) // the loop stopped on a Hebrew letter, which belongs to the next run
								{
									curIndex--; // since the last char is closing tag
								}

								int endOfWordIndex;
								// When punctuation was seen, the Latin run is cut just before it
								// and curIndex moves back, so that punctuation goes unreversed to
								// the Hebrew branch and any Latin characters after it start a new
								// Latin run.
								if(noncontentstart < 0)
								{
									endOfWordIndex = curIndex;
								}
								else
								{
									endOfWordIndex = noncontentstart - 1;
									curIndex = noncontentstart - 1; //backtrack to the noncontent word
								}
								// Reversing a second time restores the left-to-right order of the
								// Latin letters and digits.
								outRTLText += reverse(inLTRText.Substring(startOfWordIndex, endOfWordIndex - startOfWordIndex + 1));

								//switch states
								copyingContent = true;
							}
                        }
                    }// if text is in the right direction
                    else
                    {
                        outRTLText = inLTRText;
                    }
                }


                return outRTLText;

            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(LogLevel.ERROR, ex.Message);
                LogManager.Instance.Log(LogLevel.DEBUG, ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Stores the source, channel and day for the later steps and resets the status to WAITING;
        /// it clears neither programs nor currentHtml, which keep earlier values until DownloadData
        /// and Parse replace them.
        /// </summary>
        public void Prepare(Source src, int chId, int chNum, DateTime date, bool details)
        {
            this.src = src;
            this.currentChId = chId;
            this.currentDate = date;
            this.currentDetails = details;
            this.currentChNum = chNum;
            this.currentStatus = GrabStatus.WAITING;
            LogManager.Instance.Log(LogLevel.DEBUG, "prepeare: Source=" + src.Name + " Date="+currentDate.ToString()+ " ChId=" + chId.ToString() + " ChNum=" + chNum.ToString() + " details=" + details.ToString());
        }

        /// <summary>
        /// Fetches the listing page into currentHtml and ends as DOWNLOADED, or FAILED when the
        /// fetch returns null. There is no catch, so an exception while building parameters or
        /// fetching leaves the status at DOWNLOADING and reaches the caller.
        /// </summary>
        public void DownloadData()
        {
            this.currentStatus = GrabStatus.DOWNLOADING;
            LogManager.Instance.Log(LogLevel.DEBUG, "downloading base...");
            List<Parameter> prms = new List<Parameter>();
            foreach (Parameter param in this.src.Parameters)
            {
                // Each parameter is copied, so the source's template values keep their
                // placeholders for later channels and dates.
                Parameter prm = new Parameter();
                prm.Name = param.Name;
                prm.Value = param.Value;
                prm.Value = prm.Value.Replace("{chId}", this.currentChId.ToString());
                prm.Value = prm.Value.Replace("{year}", this.currentDate.Year.ToString());
                // Month and day are zero-padded: March 5 gives {month}=03 and {day}=05.
                prm.Value = prm.Value.Replace("{month}", String.Format("{0:D2}",this.currentDate.Month));
                prm.Value = prm.Value.Replace("{day}", String.Format("{0:D2}", this.currentDate.Day));
                // DayOfWeek counts Sunday as 0, so {dayOfWeek} runs from 1 for Sunday to 7 for
                // Saturday; Tuesday gives 3.
                prm.Value = prm.Value.Replace("{dayOfWeek}", ((int)this.currentDate.DayOfWeek+1).ToString());
                prms.Add(prm);
                LogManager.Instance.Log(LogLevel.DEBUG, prm.Name+"="+prm.Value);
            }
            Browser br = new Browser();

            this.currentHtml = br.Get(this.src.ProgramListURL, prms, this.src.Method, src.Encoding);
            LogManager.Instance.Log(LogLevel.DEBUG, this.currentHtml);
            this.currentStatus = GrabStatus.DOWNLOADED;
            if (this.currentHtml == null)
            {
                this.currentStatus = GrabStatus.FAILED;
            }
        }

        /// <summary>
        /// For every parsed program, queries every detail source in turn and merges the groups of
        /// that page's first regex match into the program. Later sources overwrite single-valued
        /// attributes set by earlier ones, while category and actor values accumulate. Parse must
        /// have run first, since a null programs list throws. Any exception ends the whole pass as
        /// FAILED without logging, and details already merged into earlier programs are kept.
        /// </summary>
        public void DownloadDetails()
        {
            this.currentStatus = GrabStatus.DETAILS_DOWNLOADING;
            this.currentProgram = 0;
            try
            {
                foreach (XmlTVProgram prog in this.programs)
                {
                    this.currentProgram++;

                    foreach (DetailSource dtls in this.src.DetailSources)
                    {
                        LogManager.Instance.Log(LogLevel.DEBUG, "downloading details from " + dtls.Name + " for " + prog.Id); 
                        List<Parameter> prms = new List<Parameter>();
                        foreach (Parameter param in dtls.Parameters)
                        {
                            Parameter prm = new Parameter();
                            prm.Name = param.Name;
                            prm.Value = param.Value;
                            prm.Value = prm.Value.Replace("{chId}", this.currentChId.ToString());
                            prm.Value = prm.Value.Replace("{year}", this.currentDate.Year.ToString());
                            prm.Value = prm.Value.Replace("{month}", String.Format("{0:D2}", this.currentDate.Month));
                            prm.Value = prm.Value.Replace("{day}", String.Format("{0:D2}", this.currentDate.Day));
                            prm.Value = prm.Value.Replace("{dayOfWeek}", ((int)this.currentDate.DayOfWeek + 1).ToString());
                            prm.Value = prm.Value.Replace("{programId}", prog.Id);
                            // Title.Text is read for every program, so a program with no title
                            // throws and the pass ends as FAILED.
                            prm.Value = prm.Value.Replace("{programTitle}", prog.Title.Text);
                            // A null tag or id removes its placeholder, because String.Replace
                            // treats a null replacement as empty.
                            prm.Value = prm.Value.Replace("{tag1}", prog.Tag1);
                            prm.Value = prm.Value.Replace("{tag2}", prog.Tag2);
                            prm.Value = prm.Value.Replace("{tag3}", prog.Tag3);
                            // Without an episode, the {programEpisode} placeholder is sent as
                            // written.
                            if (prog.Episode != null)
                            {
                                prm.Value = prm.Value.Replace("{programEpisode}", prog.Episode.Text);
                            }
                            prms.Add(prm);
                            LogManager.Instance.Log(LogLevel.DEBUG, prm.Name + "=" + prm.Value);
                        }
                        Browser br = new Browser();

                        string html = br.Get(dtls.Url, prms, dtls.Method, dtls.Encoding);
                        LogManager.Instance.Log(LogLevel.DEBUG, html);
                        // A null page is skipped silently, without the "No Details" message.
                        if (html != null)
                        {
                            Regex rg = new Regex(dtls.DetailReg);

                            Match rm = rg.Match(html);


                            if (rm.Success)
                            {
                                foreach (RegParameter rparam in dtls.RegMapping)
                                {
                                    // Indexes past the pattern's group count are only warned
                                    // about; a group that exists but took no part in the match
                                    // gives "", which setAttribute ignores.
                                    if (rm.Groups.Count > rparam.Index)
                                    {
                                        string val = rm.Groups[rparam.Index].Value;
                                        // &quot; is the only entity decoded here.
                                        val = val.Replace("&quot;", "\"");
                                        if (dtls.RTLText)
                                        {
                                            val = this.HandleRTLText(val);
                                        }
                                        prog.setAttribute(rparam.Name, val);
                                        LogManager.Instance.Log(LogLevel.DEBUG, rparam.Name + "=" + rm.Groups[rparam.Index]);
                                    }
                                    else
                                    {
                                        LogManager.Instance.Log(LogLevel.WARNING, "Regmap \"" + rparam.Name + "\" wasn't found.");
                                    }
                                }

                                continue; // on to the next details source
                            }
                            LogManager.Instance.Log(LogLevel.OUTPUT, "No Details for " + prog.Id);
                        }
                    }
                }
                this.currentStatus = GrabStatus.DETAILS_DOWNLOADED;
            }
            catch (Exception)
            {
                this.currentStatus = GrabStatus.FAILED;
            }
        }
        /// <summary>
        /// Runs ProgramListReg over currentHtml from offset ProgramListStartAt and creates one
        /// program per match, dated from currentDate and DayStartAt. Ends as PARSED; as NO_DATA
        /// when the first search finds nothing, leaving programs empty; or as FAILED on any
        /// exception, such as a null currentHtml after a failed download or an invalid pattern,
        /// with programs matched before the exception kept in the list.
        /// </summary>
        public void Parse()
        {
            this.programs = new List<XmlTVProgram>();
            this.currentStatus = GrabStatus.PARSING;
            try
           {

#region Set Data
            String pattern = this.src.ProgramListReg;
            String source = this.currentHtml;
#endregion

            Regex rg = new Regex(pattern);
            
            Match rm = rg.Match(source, this.src.ProgramListStartAt);
            
            if (rm.Success)
            {
                while (rm.Success)
	            {
		            // Here you access current group element
        	        LogManager.Instance.Log(LogLevel.DEBUG, "Reg match:" + rm.Groups[0].Value );
            	    XmlTVProgram prog = new XmlTVProgram(this.currentDate, this.Src.DayStartAt);
                    // Set before the mappings, so a mapping named "channel" overrides the channel
                    // number.
                    prog.setAttribute("channel", this.currentChNum.ToString());
                    foreach (RegParameter rparam in this.src.RegMapping)
                    {
                        if (rm.Groups.Count > rparam.Index)
                        {
                            string val = rm.Groups[rparam.Index].Value;
                            val = val.Replace("&quot;", "\"");
                            if (this.Src.RTLText)
                            {
                                val = this.HandleRTLText(val);
                            }
                            prog.setAttribute(rparam.Name, val);
                            LogManager.Instance.Log(LogLevel.DEBUG, rparam.Name + "=" + rm.Groups[rparam.Index]);
                        }
                        else
                        {
                            LogManager.Instance.Log(LogLevel.WARNING, "Regmap \"" + rparam.Name + "\" wasn't found.");
                        }
                    }
                    this.programs.Add(prog);
                // When LastRegParam is set and that group took part in the match, the next search
                // resumes at the end of that group. Text later in the same match can then start
                // the next programme. Otherwise it resumes at the end of the match.
                if (this.src.LastRegParam > 0 && rm.Groups[this.src.LastRegParam].Success)
                {
                    rm = rg.Match(source, rm.Groups[this.src.LastRegParam].Index + rm.Groups[this.src.LastRegParam].Length); // Finds the next match only after the programs' description 
                }
                else
                {
                    rm = rg.Match(source, rm.Index + rm.Length); // Finds the next match
                }
                }
            }
            else
            {
                // Only the first search decides NO_DATA; once a program has been found, the loop
                // simply ends when matching stops.
                this.currentStatus = GrabStatus.NO_DATA;
                return;
            }
            this.currentStatus = GrabStatus.PARSED;
            }
            catch (System.Exception ex)
            {
                LogManager.Instance.Log(LogLevel.ERROR, ex.Message);
                LogManager.Instance.Log(LogLevel.DEBUG, ex.StackTrace);
                this.currentStatus = GrabStatus.FAILED;

            }
        }

    }
}
