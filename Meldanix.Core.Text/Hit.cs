/*
 * Represents one search match, located by page, line and character offset, and orders and compares
 * hits by that position alone.
 */
using System;

namespace Meldanix.Core.Text
{
    public class Hit : IEquatable<Hit>, IComparable<Hit>
    {
        // member declarations
        public int PageNumber;
        public int LineNumber;
        public int Offset;
        public int Length;
        public string LineText;

        #region IEquatable<Hit> Members

        /// <summary>
        /// Equality ignores Length and LineText, so two hits at the same page, line and offset are
        /// equal even when their lengths differ.
        /// </summary>
        public bool Equals(Hit other)
        {
            return this.CompareTo(other) == 0;
        }

        #endregion

        #region IComparable<Hit> Members

        public int CompareTo(Hit other)
        {
            if (other.PageNumber > this.PageNumber)
            {
                return -1;
            }
            else if (other.PageNumber < this.PageNumber)
            {
                return 1;
            }
            else if (other.LineNumber > this.LineNumber)
            {
                return -1;
            }
            else if (other.LineNumber < this.LineNumber)
            {
                return 1;
            }
            else if (other.Offset > this.Offset)
            {
                return 1;
            }
            else if (other.Offset < this.Offset)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }

        #endregion
    }
}
