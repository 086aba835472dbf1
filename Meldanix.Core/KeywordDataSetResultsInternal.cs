/*
 * Turns the rows of the internal keyword dataset query into keyword objects. MoveNext works in two
 * phases. First it walks the underlying value results, returning each non-synonym keyword at once
 * and setting synonym keywords aside. After the rows run out, it filters the collected synonyms
 * once and hands them out from a queue. Disposing releases the underlying results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;

namespace Meldanix.Core
{
    internal class KeywordDataSetResultsInternal :
        KeywordDataSetResults
    {
        /// <summary>
        /// Read only for the alphanumeric data types. Nothing in this class sets it to true, so
        /// decryption happens only when a caller sets MustDecrypt.
        /// </summary>
        private bool _mustDecrypt;
        /// <summary>
        /// Holds the synonym keywords gathered during the first phase. The queue below stays null
        /// until the rows are exhausted, which marks that filtering has not yet run.
        /// </summary>
        private KeywordList _synonymKeywords;
        private Queue<Keyword> _synonymKeywordsQueue;
        private KeywordDataSetValueResults _results;
        private bool _isDisposed;

        internal KeywordDataSetResultsInternal(
            Session session,
            KeywordType keywordType,
            KeywordDataSetValueResults results) :
            base(session, keywordType)
        {
            _results = results;
            _mustDecrypt = false;
            _synonymKeywords = new KeywordList();
        }

        internal bool MustDecrypt
        {
            get
            {
                return _mustDecrypt;
            }

            set
            {
                _mustDecrypt = value;
            }
        }

        public override bool MoveNext()
        {
            while (_results.MoveNext())
            {
                // Each row's keyword number and locale id are carried into the new keyword.
                Current = KeywordType.CreateKeyword(
                    _session,
                    _keywordType,
                    _results.Current.KeywordNum,
                    _results.Current.LocaleID);
                switch (_keywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                    case KeywordDataType.AlphaNumericSingleTable:
                    case KeywordDataType.AlphaNumericCSSearch:
                    case KeywordDataType.AlphaNumericSingleTableCSSearch:
                        // When MustDecrypt is set, alphanumeric values go through the decryption
                        // utility together with the keyword type; otherwise the stored text is
                        // used as it is.
                        if(MustDecrypt)
                        {
                            object value = EncryptedKeywordUtility.DecryptIfNecessary(_results.Current.Value, _keywordType);
                            Current.SetNormalizedString(value.ToString());
                        }
                        else
                        {
                            Current.SetNormalizedString(_results.Current.Value);
                        }
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // Date values are parsed and written out again in the short
                        // time-with-seconds format, then set through the format-aware setter. A
                        // value that does not parse is logged, and the keyword is still returned
                        // without a value.
                        string toFormat = Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.ShortTimeAndSeconds);
                        var dateTimeFormatInfo = new DateTimeFormatInfo();
                        dateTimeFormatInfo.ShortDatePattern = toFormat;
                        DateTime date;

                        if (DateTime.TryParse(_results.Current.Value, dateTimeFormatInfo, DateTimeStyles.None, out date))
                        {
                            Current.TrySetStringWithFormat(date.ToString(toFormat, dateTimeFormatInfo), toFormat);
                        }
                        else
                        {
                            ErrorViewerWriter.Write(0,
                                "Value: '" + _results.Current.Value + "' could not be set on keyword type #"
                                + _keywordType.ID.ToString() + ". Attempted format: '" + toFormat + "'",
                                Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                        break;
                    default:
                        Current.SetNormalizedString(_results.Current.Value);
                        break;
                }

                Current.IsNew = true;
                Current.IsDirty = true;

                // Synonym keywords are held back rather than returned, so the loop keeps reading
                // rows until a non-synonym appears or the rows end.
                if(Current.KeywordType.IsSynonym)
                {
                    _synonymKeywords.Add(Current);
                }
                else
                {
                    return true;
                }
            }

            //If we've done the preceding checks and haven't returned, we have
            //to get the synonyms, too.  It's better to do it this way, rather
            //than stuff them into the collection we're using for the underlying
            //datasets, because we don't want to disrupt performance of either
            //the uppermost layer of data or the synonyms.
            if(_synonymKeywordsQueue == null)
            {
                // Built only on the first call after the rows run out; later calls just drain it.
                // If a caller stops enumerating early, the synonyms set aside are never filtered
                // or returned.
                _synonymKeywordsQueue = new Queue<Keyword>();
                var uniqueSynonyms = KeywordValueUtility.FilterSynonymKeywordValues(
                    _session.DataSourceName, _synonymKeywords);
                foreach(Keyword kw in uniqueSynonyms)
                {
                    _synonymKeywordsQueue.Enqueue(kw);
                }
            }

            // Example: rows A (synonym), B, C (synonym). Successive calls return B, then whatever
            // the filter keeps of A and C, then false.
            if(_synonymKeywordsQueue.Count > 0)
            {
                Current = _synonymKeywordsQueue.Dequeue();
                return true;
            }
            return false;
        }

        protected override void Dispose(bool isDisposing)
        {
            if(!_isDisposed)
            {
                // Only the underlying results are disposed. The flag keeps a second Dispose call
                // from touching them again.
                if(isDisposing && _results != null)
                {
                    _results.Dispose();
                    _results = null;
                }

                _isDisposed = true;
            }

            base.Dispose(isDisposing);
        }
    }
}
