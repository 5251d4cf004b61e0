namespace GetHOTEpg2
{
    /// <summary>
    /// The Hebrew comments give the same state names; negative values mark outcomes with no usable
    /// data.
    /// </summary>
    public enum GrabStatus
    {
        WAITING = 0,					//	מחכה להורדה
        DOWNLOADING = 1,				//	מוריד
        DOWNLOADED = 2,					//	הורד
        PARSING = 3,					//	מנתח
        PARSED = 4,						//	נותח
        DETAILS_DOWNLOADING = 5,		//	מוריד פרטים
        DETAILS_DOWNLOADED = 6,			//	הורדו פרטים
        /// <summary>
        /// The values are not contiguous: 7 and 8 are not used.
        /// </summary>
        FINISHED = 9,					//	סיים
        FAILED = -1,					//	נכשל
        NO_DATA = -2,					//  לא נמצאו נתונים
    }

}
