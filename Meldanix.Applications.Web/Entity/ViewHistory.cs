/*
 * Fetches a recipient's distribution history through the GetRecipientHistory service call and
 * wraps each record in a HistoryItem. The records are filtered locally by an optional date range.
 * Password masking is applied to each record, and the list is optionally sorted by a column
 * expression such as "Email DESC". DisplayHistory is the public entry point and passes straight
 * through to getHistoryForUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using Meldanix.Common;
using Meldanix.Types;

namespace Meldanix.Applications.Web.Entity
{

    public class ViewHistory : WebClientBase
    {
        private List<HistoryItem> _history = new List<HistoryItem>();
        /// <summary>
        /// Column names matched against the sort expression after any descending suffix is cut;
        /// they are sort keys, not Element keys.
        /// </summary>
        private string  SentDate = @"SentDate";
        private string  Type     = @"JobType";
        private string  Email    = @"Email";
        private string  Address  = @"Address";
        private string  Fax      = @"Fax";
        private string  PDFPassword  = @"PDFPassword";

        private List<HistoryItem> getHistoryForUser(long recipientNum, DateTime fromDate, DateTime toDate, bool showPasswords, string sortExpression)
        {
            // RecipientNum is the only parameter sent; date filtering and sorting happen here
            // after the response arrives.
            Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest(@"CANVAS", @"Core\CustomerInformation\GetRecipientHistory");
            request.AddParameter(@"RecipientNum", recipientNum);

            foreach (Element element in MeldanixBasePage.Soa.ExecuteRequest(request).Parameters.AccessList(@"History"))
            {
                _history.Add(new HistoryItem(element));
            }

            // DateTime.MinValue means "not set"; with both bounds unset, no filtering is done.
            if (fromDate != DateTime.MinValue || toDate != DateTime.MinValue)
            {
                // When the end falls before the start, the given range is dropped and everything
                // up to now is returned instead.
                if (toDate != DateTime.MinValue && toDate < fromDate)
                {
                    toDate = DateTime.Now;
                    fromDate = DateTime.MinValue;
                }

                if (toDate == DateTime.MinValue)
                {
                    toDate = DateTime.Now;
                }

                // An end date at exactly midnight is stretched to 23:59:59 that day so the whole
                // day is included.
                if (toDate.TimeOfDay == TimeSpan.Zero)
                {
                    toDate = toDate.AddDays(1).AddSeconds(-1);
                }

                // Both bounds are inclusive.
                _history = _history.Where(item => item.DateSent >= fromDate && item.DateSent <= toDate).ToList();
            }

            // Set before sorting so that a PDFPassword sort uses the text actually shown; masked
            // values compare only by length.
            foreach(HistoryItem historyItem in _history)
            {
                historyItem.ShowPassword = showPasswords;
            }

            // A null or blank expression keeps the order the service returned.
            if (sortExpression.IsNotNullOrWhiteSpace())
            {
                SortDirection direction = getSortDirection(sortExpression);
                _history = sortHistoryByColumn(_history, sortExpression, direction);
            }

            return _history;

        }

        /// <summary>
        /// A descending expression has its last five characters cut, so "Email DESC" becomes
        /// "Email" before matching.
        /// </summary>
        private List<Entity.HistoryItem> sortHistoryByColumn(List<Entity.HistoryItem> history, string sortExpression, SortDirection direction)
        {
            if(direction == SortDirection.Descending)
                sortExpression = sortExpression.Substring(0, sortExpression.Length - 5);
            
            if (sortExpression.Equals(SentDate))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.DateSent).ToList();
                else
                    return history.OrderByDescending(item => item.DateSent).ToList();
            }
            else if (sortExpression.Equals(Type))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.JobType).ToList();
                else
                    return history.OrderByDescending(item => item.JobType).ToList();
            }
            else if (sortExpression.Equals(Email))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.Email).ToList();
                else
                    return history.OrderByDescending(item => item.Email).ToList();
            }
            else if (sortExpression.Equals(Address))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.Address).ToList();
                else
                    return history.OrderByDescending(item => item.Address).ToList();
            }
            else if (sortExpression.Equals(Fax))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.Fax).ToList();
                else
                    return history.OrderByDescending(item => item.Fax).ToList();
            }
            else if (sortExpression.Equals(PDFPassword))
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.PDFPassword).ToList();
                else
                    return history.OrderByDescending(item => item.PDFPassword).ToList();
            }
            else
            {
                if (direction == SortDirection.Ascending)
                    return history.OrderBy(item => item.Bounced).ToList();
                else
                    return history.OrderByDescending(item => item.Bounced).ToList();
            }
        }

        /// <summary>
        /// Trims the last five characters and compares them to "DESC" case-sensitively. "Fax DESC"
        /// is descending, while "fax desc", "FaxDESC" and anything shorter than five characters are
        /// ascending.
        /// </summary>
        private SortDirection getSortDirection(string sortExpression)
        {
            if (sortExpression.Length < 5)
            {
                return SortDirection.Ascending;
            }
            else if (sortExpression.Substring(sortExpression.Length - 5).Trim().Equals(@"DESC"))
            {
                return SortDirection.Descending;
            }

            return SortDirection.Ascending;
        }

        public List<HistoryItem> DisplayHistory(long recipientNum, DateTime fromDate, DateTime toDate, bool showPasswords, string sortExpression)
        {
            return getHistoryForUser(recipientNum, fromDate, toDate, showPasswords, sortExpression);
        }
    }
}
