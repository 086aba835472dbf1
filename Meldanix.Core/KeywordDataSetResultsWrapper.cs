/*
 * Hands out a caller-supplied queue of strings as keywords; KeywordDataSet uses it for the EIS and
 * Unity script external datasets.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    internal class KeywordDataSetResultsWrapper : KeywordDataSetResults
    {
        private Queue<string> _values = new Queue<string>();

        internal KeywordDataSetResultsWrapper(
            Session session,
            KeywordType kt,
            Queue<string> datasetvalues) :
            base(session, kt)
        {
            _values = datasetvalues;
        }

        public override bool MoveNext()
        {
            if (_values.Count == 0)
            {
                return false;
            }
            // Each call consumes one queued value, so these results can be enumerated only once.
            Keyword k = _keywordType.CreateKeyword(_session);

            setKeywordValue(_session, k, _keywordType, _values.Dequeue());

            Current = k;
            return true;
        }
    }
}
