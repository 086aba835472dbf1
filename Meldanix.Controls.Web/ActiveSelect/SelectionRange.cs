namespace Meldanix.Controls.Web.ActiveSelect
{
    /// <summary>
    /// Represents a low-high bound range of values.
    /// </summary>
    internal class SelectionRange
    {
        public SelectionRange(int low, int high)
        {
            m_low = low;
            m_high = high;
        }

        /// <summary>
        /// Determines if the supplied value is included within the range.
        /// </summary>
        /// <param name="value">The value to test.</param>
        /// <returns>A value indicating whether value is included within the range.</returns>
        public bool Includes(int value)
        {
            // Both ends are inclusive, so [2, 5] contains 2, 3, 4 and 5.
            return value >= Low && value <= High;
        }

        public override string ToString()
        {
            // This "[low, high]" text is what SelectionRangeList writes to the client.
            return string.Format("[{0}, {1}]", Low, High);
        }

        public int Low
        {
            get
            {
                return m_low;
            }
        }

        public int High
        {
            get
            {
                return m_high;
            }
        }

        /// <summary>
        /// The low value of the range.
        /// </summary>
        private int m_low = -1;
        /// <summary>
        /// The high value of the range.
        /// </summary>
        private int m_high = -1;
    }
}
