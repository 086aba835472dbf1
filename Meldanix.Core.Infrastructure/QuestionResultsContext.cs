/*
 * Reads test-result data. One query joins each question result to its question and to the
 * test-score row of the same test and instance, returning the taker's user number and the question
 * type beside every result column. A second query lists answer rows for a set of questions of one
 * type. Both queries are static fields built once, and they run through the wrapped
 * DatabaseContext with values bound in placeholder order.
 */
using System.Linq;
using System.Collections.Generic;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using static Meldanix.Data.StaticQuery.Select;

namespace Meldanix.Core.Infrastructure
{
	public class QuestionResultsContext : IQuestionResultsContext
	{
		/// <summary>
		/// The join matches on both test number and instance number, so results from another
		/// sitting of the same test are not mixed in. The two WHERE placeholders take the instance
		/// first, then the test.
		/// </summary>
		private static IQuery _getQuestionResultsForTestQuery = Columns(
				tstestscores.Columns.USERNUM,
				tsquestions.Columns.TSQUESTIONTYPE,
				tsqresults.Columns.All)
				.From<tsqresults>()
				.InnerJoin<tsquestions>()
				.On.Column(tsqresults.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
				.InnerJoin<tstestscores>()
				.On.Column(tsqresults.Columns.TSTESTNUM).Equals.Column(tstestscores.Columns.TSTESTNUM).And
						.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Column(tstestscores.Columns.TSTESTINSTANCENUM)
				.Where.Column(tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And
						.Column(tsqresults.Columns.TSTESTNUM).Equals.Value
				.EndQuery;
		private static IQuery _getAnswersForQuestionQuery = Columns(
				tsanswers.Columns.TSQUESTIONNUM,
				tsanswers.Columns.SEQNUM,
				tsanswers.Columns.TSANSWERTYPE)
				.From<tsanswers>()
				.InnerJoin<tsquestions>()
				.On.Column(tsanswers.Columns.TSQUESTIONNUM).Equals.Column(tsquestions.Columns.TSQUESTIONNUM)
				.Where.Column(tsquestions.Columns.TSQUESTIONTYPE).Equals.Value.And
						.Column(tsanswers.Columns.TSQUESTIONNUM).In.Values
				.EndQuery;


		private DatabaseContext _context;

		internal QuestionResultsContext(DatabaseContext context)
		{
			_context = context;
		}

		public static IQuestionResultsContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IQuestionResultsContext Create(DatabaseContext context)
		{
			return new QuestionResultsContext(context);
		}

		public IEnumerable<AggregateDataObject> GetQuestionResultsForTest(long instanceID, long testID)
		{
			return _context
					.Execute(_getQuestionResultsForTestQuery, instanceID, testID);
		}

		/// <summary>
		/// multiSelect fills the question-type placeholder and multiSelectQuestions fills the IN
		/// list, matching the order in which the query declares them.
		/// </summary>
		public IEnumerable<tsanswers> GetAnswersForQuestion(InClauseList multiSelectQuestions, long multiSelect)
		{
			return _context
					.Execute(_getAnswersForQuestionQuery, multiSelect, multiSelectQuestions)
					.Select(x => x.GetDataObject<tsanswers>());
		}
	}
}
