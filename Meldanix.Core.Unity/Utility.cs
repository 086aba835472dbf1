/*
 * Converts between sequences of longs and comma-separated text in a format the two methods share.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.Unity
{
    public class Utility
    {
        /// <summary>
        /// Appends a comma after every value, including the last. Example: [1, 2] becomes "1,2,",
        /// and an empty list becomes "".
        /// </summary>
        public static string ListToString(IEnumerable<long> list)
        {
            StringBuilder buffer = new StringBuilder();
            foreach (long a in list)
            {
                buffer.Append(a.ToString());
                buffer.Append(",");
            }
            return buffer.ToString();
        }

        public static List<long> StringToLongList(string stringList)
        {
            // RemoveEmptyEntries drops the empty segment after the trailing comma, so "1,2," reads
            // back as [1, 2]. A non-numeric entry makes Convert.ToInt64 throw.
            string[] actionStringList = stringList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<long> actionList = new List<long>(actionStringList.Length);
            foreach (string action in actionStringList)
            {
                actionList.Add(Convert.ToInt64(action));
            }
            return actionList;
        }
    }
}
