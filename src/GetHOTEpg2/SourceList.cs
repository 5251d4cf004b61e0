/*
 * A shared, replaceable list of sources; Parse returns the first source whose Name exactly equals
 * the string, or null when none matches.
 */
using System.Collections.Generic;

namespace GetHOTEpg2
{
	public sealed class SourceList : List<Source>
	{
        static SourceList instance = new SourceList();

        public static SourceList Instance {
            get { return instance; }
            set { instance = value; }
        }

        public Source Parse(string str)
        {
            for (int i = 0; i<this.Count; i++) {
                if (this[i].Name == str)
                    return this[i];
            }
            return null;
        }
    }
}
