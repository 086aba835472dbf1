/*
 * Wraps a core KeywordQuery built for one session: Value, UseDataSet and the keyword type pass
 * through to it, and Execute runs it and wraps the results in CoreAbsKeywordResults.
 */
using Meldanix.Keywords;
using Meldanix.Common.Core.Keywords;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
	internal class CoreAbsKeywordQuery : ICoreAbsKeywordQuery
	{
		private readonly KeywordQuery _keywordQuery;

		public CoreAbsKeywordQuery(Session session)
		{
			_keywordQuery = new KeywordQuery(session);
		}

		public string Value
		{
			get { return _keywordQuery.Value; }
			set { _keywordQuery.Value = value; }
		}

		public bool UseDataSet
		{
			get { return _keywordQuery.UseDataSet; }
			set { _keywordQuery.UseDataSet = value; }
		}

		public void SetKeywordType(IKeywordType keywordType)
		{
			// The cast throws if the given keyword type is not a core KeywordType.
			_keywordQuery.SetKeywordType((KeywordType)keywordType);
		}

		public ICoreAbsKeywordResults Execute()
		{
			return new CoreAbsKeywordResults(_keywordQuery.Execute());
		}
	}
}
