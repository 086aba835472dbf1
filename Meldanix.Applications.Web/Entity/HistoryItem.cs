/*
 * Wraps one history record Element returned by the service and exposes its fields as formatted
 * properties. Each property re-reads its key from the Element every time it is accessed. The job
 * type code becomes a localized label. The PDF password is masked unless ShowPassword is set, so
 * callers set that flag before reading or sorting.
 */
using System;
using System.Text;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Applications.Web.Entity
{
    [Serializable]
    public class HistoryItem
    {
        private Element _historyItem;
        private bool _showPassword;

        public HistoryItem(Element element)
        {
            _historyItem = element;
        }

        public DateTime DateSent
        {
            // DateSent is stored as an epoch number, converted through Int64 first.
            get { return Meldanix.Public.Utility.EpochToDateTime(Convert.ToInt64(_historyItem[@"DateSent"])); }
        }

        public string JobType
        {
            get{ 
                // Codes outside the five known job types yield an empty string rather than
                // throwing.
                switch ((JobType)Convert.ToInt64( _historyItem[@"JobType"]))
                {
                    case Entity.JobType.Print:
                        return Strings.GetString("STR_UC_PRINT");
                    case Entity.JobType.AutoCD:
                        return Strings.GetString("STR_RC_PUBLISHEDCD");
                    case Entity.JobType.Fax:
                        return Strings.GetString("STR_RC_FAX");
                    case Entity.JobType.Email:
                        return Strings.GetString("STR_RC_EMAIL");
                    case Entity.JobType.EmailNotify:
                        return Strings.GetString("STR_RC_EMAILNOTIFICATION");
                    default:
                        return String.Empty;
                }  
            }
        }

        public string Email
        {
            get
            {
                return _historyItem[@"Email"].ToString();
            }
        }

        public string Address
        {
            get
            {
                // Joins Address1, Address2, EmailCc1 and Address3 in that order with single
                // spaces, so empty fields leave runs of spaces in the result.
                return string.Format("{0} {1} {2} {3}", _historyItem["Address1"].ToString(), _historyItem["Address2"].ToString(), _historyItem["EmailCc1"].ToString(), _historyItem["Address3"].ToString());
            }
        }

        public string Fax
        {
            get
            {
                return _historyItem[@"FaxNum"].ToString();
            }
        }

        public string PDFPassword
        {
            get
            {
                if (_showPassword)
                {
                    return _historyItem[@"PdfPassword"].ToString();
                }
                else
                {
                    // One asterisk per character, e.g. a five-character password becomes "*****",
                    // so the length is still visible.
                    return new string('*', _historyItem[@"PdfPassword"].ToString().Length);
                }
            }
        }

        public bool Bounced
        {
            get
            {
                long flags = 0;
                // A value that does not parse leaves flags at 0, so the record reads as not
                // bounced.
                long.TryParse(_historyItem["flags"].ToString(), out flags);

                if (flags.IsFlagSet(DistributionHistoryFlags.Bounced))
                {
                    return true;
                }

                return false;
            }
        }

        public bool ShowPassword
        {
            get{ return _showPassword; }
            set { this._showPassword = value; }
        }
    }
}
