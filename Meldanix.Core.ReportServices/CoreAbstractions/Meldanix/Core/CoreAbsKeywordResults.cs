/*
 * Adapts core KeywordResults to the reporting results interface; both enumerators and Dispose
 * forward to the wrapped results, so disposing this object disposes them as well.
 */
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsKeywordResults : ICoreAbsKeywordResults
	{
		private readonly KeywordResults _keywordResults;

		public CoreAbsKeywordResults(KeywordResults keywordResults)
		{
			_keywordResults = keywordResults;
		}

		public void Dispose()
		{
			_keywordResults.Dispose();
		}

		public IEnumerator<IKeyword> GetEnumerator()
		{
			// Both GetEnumerator versions return the wrapped results' own enumerator, with nothing
			// buffered here.
			return _keywordResults.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _keywordResults.GetEnumerator();
		}
	}
}
