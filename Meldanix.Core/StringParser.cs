using System;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Breaks up any string array given by occurrences of the end of line character ('\n').  This is useful for splitting
    /// most statement formats on the traditional end of line characters (used in OnBase statement art and simple verity). This
    /// class is used by several migration classes.  The counting is based on starting with 0, but the GetAt function doesn't reflect this by the names of the variables.
    /// </summary>
    public class StringParser
    {
        private string[] strArray;
        private string Return;
        private int ObjectSize;
        public StringParser(string fullString)
        {
            // Only '\n' splits, so a "\r\n" input leaves a trailing '\r' on each piece; an input
            // with no '\n' gives one element holding the whole string.
            strArray = fullString.Split('\n');
            ObjectSize = strArray.Count();
        }
        /// <summary>
        /// Index is zero-based straight into the split array, so index == GetSize() or a negative
        /// index throws IndexOutOfRangeException.
        /// </summary>
        public string GetAt(int index)
        {
            Return = strArray[index];
            return Return;
        }
        public int GetSize()
        {
            return ObjectSize;
        }


    }//end class StringParser
}
