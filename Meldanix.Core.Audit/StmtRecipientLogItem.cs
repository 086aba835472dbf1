/*
 * Statement-recipient distribution log item: it stores the derived class's formatted message in
 * messagetext and then lets DocDistAuditEntry write the event and IDs. GetIdKeywordsString gives
 * derived classes a readable list of keyword names paired with values taken from a "!"-separated
 * keyword string.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Linq;


namespace Meldanix.Core.Audit
{
    public abstract class StmtRecipientLogItem : DocDistAuditEntry
    {
        #region Private Variables
        private string _userName;
        private string _recipientName;
        private string _idKeywords;
        private System.Collections.Generic.IEnumerable<System.Tuple<KeywordType, long>> _keyTypes;
        #endregion

        #region Abstract Methods
        protected abstract string FormatMessage();
        #endregion

        #region AuditEntry Overrides
        protected override void OnBeforeSave()
        {
            DataObject.messagetext = FormatMessage();
            base.OnBeforeSave();
        }
        #endregion

        #region Properties
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        public string RecipientName
        {
            get { return _recipientName; }
            set { _recipientName = value; }
        }
        public string IdKeywords
        {
            get { return _idKeywords; }
            set { _idKeywords = value; }
        }
        public System.Collections.Generic.IEnumerable<System.Tuple<KeywordType, long>> KeyTypes
        {
            get { return _keyTypes; }
            set { _keyTypes = value; }
        } 
        #endregion

        protected string GetIdKeywordsString()
        {
            // An empty KeyTypes sequence or a null IdKeywords gives the localized no-keywords text
            // in the server log locale.
            if ((_keyTypes.Count() == 0) || (_idKeywords == null))
            {
                return Meldanix.Localization.Strings.GetString("STR_RC_DOCDIST_NO_KEYWORDS", this.ServerLogLocale);
            }

            var strIdKeywordsArray = _idKeywords.Split('!');

            // Each Item2 is an index into the split values. Key types are listed in index order,
            // and an index past the end gets an empty value. For "A!B" with (X,1), (Y,0) and (Z,5)
            // the result is "Y (A) X (B) Z () ", with a trailing space.
            var orderedKeyTypes = this._keyTypes.OrderBy(kt => kt.Item2);
            var sb = new System.Text.StringBuilder();
            foreach (var kt in orderedKeyTypes)
            {
                var kwIndex = kt.Item2;
                var kwValue = string.Empty;
                if (kwIndex < strIdKeywordsArray.Length)
                {
                    kwValue = strIdKeywordsArray[kt.Item2];
                }
                sb.Append(string.Format("{0} ({1}) ", kt.Item1.NameLocalized, kwValue));
            }
            return sb.ToString();
        }
    }
}
