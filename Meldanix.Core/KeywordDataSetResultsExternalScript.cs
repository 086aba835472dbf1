/*
 * Collects the values an external VBScript pushes in through KeywordDataSetScriptResults while it
 * runs. Once enumeration starts, it hands them out as keywords in the order they were added.
 */
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    internal class KeywordDataSetResultsExternalScript : KeywordDataSetResults
    {
        private Queue<string> _values = new Queue<string>();

        public KeywordDataSetResultsExternalScript(Session session, KeywordType kt)
            : base(session, kt)
        {
        }

        public override bool MoveNext()
        {
            if (_values.Count == 0)
            {
                return false;
            }

            Keyword k = _keywordType.CreateKeyword(_session);
            setKeywordValue(_session, k, _keywordType, _values.Dequeue());

            Current = k;
            return true;
        }

        internal void AddData(string keyTypeName, string value)
        {
            // Only the column name keyvaluechar, compared without regard to case, is kept; values
            // sent under any other name are dropped.
            if (string.Compare(keyTypeName, "keyvaluechar",
                true, CultureInfo.InvariantCulture) == 0)
            {
                _values.Enqueue(value);
            }
        }
    }
}
