using System;

namespace Meldanix.Unity.Automation
{
    /// <summary>
    /// Abstract class that adds a date range switch if needed.
    /// </summary>
    /// <typeparam name="T">The type of the query class that inherits this one.</typeparam>
    public abstract class QueryDateRangeBase<T> : QueryKeywordBase<T>
        where T : QueryDateRangeBase<T>
    {
        #region Constructor

        internal QueryDateRangeBase() { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the date to start the document search range.
        /// </summary>
        public DateTime? FromDate { get; set; }

        /// <summary>
        /// Gets or sets the date to end the document search range.
        /// </summary>
        public DateTime? ToDate { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Specifies the date range to use in the query.
        /// </summary>
        /// <param name="fromDate">The from date.</param>
        /// <param name="toDate">The end date.</param>
        /// <exception cref="System.ArgumentException">The <paramref name="fromDate"/> is later than <paramref name="toDate"/>.</exception>
        /// <returns>The current object instance.</returns>
        public T SetDateRange(DateTime? fromDate, DateTime? toDate)
        {
            // Both values are stored before the check, so on ArgumentException the reversed range
            // stays set on the object.
            this.FromDate = fromDate;
            this.ToDate = toDate;

            // A range open on one side, with either end null, is allowed. Equal dates are allowed
            // too.
            if (fromDate != null && toDate != null && fromDate > toDate)
            {
                throw new ArgumentException("The fromDate is later than toDate");
            }

            // The constraint on T makes this cast always succeed for derived types.
            return this as T;
        }

        #endregion
    }
}
