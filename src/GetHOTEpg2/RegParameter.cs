/*
 * Pairs a name with an integer index (defaults empty and 0); DetailSource lists these as
 * RegMapping.
 */
using System;

namespace GetHOTEpg2
{
    public class RegParameter
    {
        private string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int index = 0;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }
    }
}
