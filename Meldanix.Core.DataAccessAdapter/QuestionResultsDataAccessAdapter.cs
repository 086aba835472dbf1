/*
 * Builds the per-question results for one test instance from joined score, result and question
 * rows. When any multiple-choice answers were recorded, it then pads the list with the answer
 * options the user did not pick. The context runs both queries, and the adapter only maps rows to
 * QuestionResult objects. Essay rows carry the answer text, other types carry the answer order,
 * and every row read from the first query is marked as user-selected.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.DataAccessAdapter
{
	internal class QuestionResultsDataAccessAdapter : IQuestionResultsDataAccess
	{
		#region Private Members

		string _dataSourceName;
		IQuestionResultsContext _context;

		#endregion Private Members

		#region Internal Constructors

		internal QuestionResultsDataAccessAdapter(string dataSourceName, IQuestionResultsContext context)
		{
			_dataSourceName = dataSourceName;
			_context = context;
		}

		#endregion Internal Constructors

		#region IQuestionResultsDataAccess Members

		public QuestionResultList GetQuestionResults(long instanceID, long testID)
		{
			QuestionResultList retVal = new QuestionResultList();
			// Each aggregate row holds a tstestscores, a tsqresults and a tsquestions object, read
			// out below by type.
			IEnumerable<AggregateDataObject> results = _context.GetQuestionResultsForTest(instanceID, testID);

			// Ends up holding the user number of the last row read, or 0 if the query returns no
			// rows; the padded answer entries below reuse it.
			long userNum = 0;
			bool hasMultipleChoiceQuestions = false;
			foreach (AggregateDataObject data in results)
			{
				tstestscores testscore = data.GetDataObject<tstestscores>();
				tsqresults qresult = data.GetDataObject<tsqresults>();
				// The stored question type is numeric, so it is cast through int to reach the
				// enum.
				QuestionType questionType = (QuestionType)(int)data.GetDataObject<tsquestions>().tsquestiontype;
				userNum = testscore.usernum;

				if (questionType == QuestionType.Essay)
				{
					QuestionResult question = new QuestionResult(instanceID, testID, qresult.tsquestionnum, userNum, qresult.essayanswer);
					question.FeedbackViewed = qresult.feedbackviewed == 1;
					question.IsCorrect = qresult.questioncorrect == 1;
					question.EssayScored = qresult.essayscored == 1;
					question.IsUserSelected = true;

					retVal.Add(question);
				}
				else
				{
					QuestionResult question = new QuestionResult(instanceID, testID, qresult.tsquestionnum, userNum, qresult.answerorder, questionType);
					question.FeedbackViewed = qresult.feedbackviewed == 1;
					question.IsCorrect = qresult.questioncorrect == 1;
					question.IsUserSelected = true;

					retVal.Add(question);

					if (!hasMultipleChoiceQuestions && questionType == QuestionType.MultipleChoice)
					{
						hasMultipleChoiceQuestions = true;
					}
				}
			}

			// The second pass runs only when at least one multiple-choice row was seen, so the
			// answers query is skipped otherwise.
			if (hasMultipleChoiceQuestions)
			{
				HashSet<long> multipleChoiceQuestionIDs = new HashSet<long>();
				foreach (QuestionResult result in retVal)
				{
					if (result.QuestionType == QuestionType.MultipleChoice)
					{
						multipleChoiceQuestionIDs.Add(result.QuestionID);
					}
				}

				// One call fetches the answers for every multiple-choice question at once through
				// an InClauseList of their IDs.
				foreach (tsanswers answer in _context.GetAnswersForQuestion(new InClauseList(multipleChoiceQuestionIDs), (int)QuestionType.MultipleChoice))
				{
					// An answer is skipped when a result with the same question and sequence
					// already exists; for example, if question 7 has options 1, 2 and 3 and a
					// result exists for sequence 2, only 1 and 3 are added.
					if (!retVal.Any(r => r.QuestionID == answer.tsquestionnum && r.AnswerSequence == answer.seqnum))
					{
						QuestionResult question = new QuestionResult(instanceID, testID, answer.tsquestionnum, userNum,
							answer.seqnum, QuestionType.MultipleChoice);
						question.IsUserSelected = false;
						// For these unselected entries, IsCorrect says whether the option itself
						// is the correct answer.
						question.IsCorrect = answer.tsanswertype == (long)AnswerType.Correct;

						retVal.Add(question);
					}
				}
			}

			return retVal;
		}

		#endregion IQuestionResultsDataAccess Members
	}
}
