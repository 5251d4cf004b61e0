/*
 * Holds one channel's settings: its number and name, a channel ID for each of the three grab
 * sources, and flags for downloading its listings and its detailed data.
 */
namespace GetHOTEpg2
{
    public class ChannelProperties
    {
        private int chNum;
        private string chName;
        /// <summary>
        /// Starts true, so a new channel is grabbed unless switched off; with it false, GetEPG
        /// marks every day of the channel as Skipped and never polls it.
        /// </summary>
        private bool download = true;
        private int s1id;
        private int s2id;
        private int s3id;
        private bool details;

        public int ChNum
        {
            get { return chNum; }
            set { chNum = value; }
        }

        public string ChName
        {
            get { return chName; }
            set { chName = value; }
        }

        public int S1id
        {
            get { return s1id; }
            set { s1id = value; }
        }

        public int S2id
        {
            get { return s2id; }
            set { s2id = value; }
        }
        
        public int S3id
        {
            get { return s3id; }
            set { s3id = value; }
        }

        public bool Download
        {
            get { return download; }
            set { download = value; }
        }

        public bool Details
        {
            get { return details; }
            set { details = value; }
        }
    }
}
