/*
 * Loads every QuestionResult for one test instance and test, through a factory that can be swapped
 * in a lazily created singleton registry. When no factory has been set, the registry falls back to
 * QuestionResultsDataAccessFactory. GetQuestionResults runs one joined query for the answers the
 * user recorded and builds one result per row. If any row is multi-select, it runs a second query
 * for all options of those questions and adds each option the user did not pick. Both queries
 * share one data operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using static Meldanix.EnumerableUtils;
using Schema = FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
    public class QuestionResultsDataAccessRegistry
    {
        private QuestionResultsDataAccessRegistry() { }

        public static QuestionResultsDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Replaces the factory for all later GetService calls, and passing null restores the
        /// default; the field is set without any locking.
        /// </summary>
        public void InitializeFactory(IQuestionResultsDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IQuestionResultsDataAccessFactory GetService()
        {
            // With no factory set, a new default factory is created on every call.
            return _factory == null ? new QuestionResultsDataAccessFactory() : _factory;
        }

        private IQuestionResultsDataAccessFactory _factory;

        /// <summary>
        /// Lazy builds the single registry on the first read of Instance, and its default mode
        /// makes that first creation thread-safe.
        /// </summary>
        private static Lazy<QuestionResultsDataAccessRegistry> _instance = new Lazy<QuestionResultsDataAccessRegistry>(() =>
        {
            return new QuestionResultsDataAccessRegistry();
        });
    }

    internal class QuestionResultsDataAccessFactory : IQuestionResultsDataAccessFactory
    {
        public IQuestionResultsDataAccess Create(string dataSourceName)
        {
            return new QuestionResultsDataAccess(dataSourceName);
        }
    }

    internal class QuestionResultsDataAccess : DataAccessBase, IQuestionResultsDataAccess
    {
        public QuestionResultsDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        public QuestionResultList GetQuestionResults(long instanceID, long testID)
        {
            QuestionResultList results = new QuestionResultList();

            var dataOperation = this.NewDataOperation();

            var all = _getQuestionResultsForTest.ExecuteList(dataOperation, instanceID, testID);

            var foundMultiSelect = false;
            // Overwritten by each row, so after the loop it holds the last row's user and is given
            // to the added unselected options; it stays 0 when the query returns no rows.
            long userID = 0;
            foreach (var result in all)
            {
                var testscore = result.GetDataObject<FenteLor.tstestscores>();
                var qresult = result.GetDataObject<FenteLor.tsqresults>();
                // The question type column is read as a number and cast to the enum.
                var qtype = (QuestionType)result.GetDataObject<FenteLor.tsquestions>().tsquestiontype;

                userID = testscore.usernum;
                if (qtype == QuestionType.Essay)
                {
                    QuestionResult essay = new QuestionResult(instanceID, testID, qresult.tsquestionnum, userID, qresult.essayanswer);
                    // Flags are stored as numbers where only 1 means true; any other value reads
                    // as false.
                    essay.FeedbackViewed = qresult.feedbackviewed == 1;
                    essay.IsCorrect = qresult.questioncorrect == 1;
                    essay.EssayScored = qresult.essayscored == 1;
                    // Every row of the first query is an answer the user recorded, so it counts as
                    // selected.
                    essay.IsUserSelected = true;
                    results.Add(essay);
                }
                else
                {
                    // answerorder becomes AnswerSequence, which is later compared with the
                    // option's seqnum to detect options already chosen.
                    QuestionResult generic = new QuestionResult(instanceID, testID, qresult.tsquestionnum, userID, qresult.answerorder, qtype);
                    generic.FeedbackViewed = qresult.feedbackviewed == 1;
                    generic.IsCorrect = qresult.questioncorrect == 1;
                    generic.IsUserSelected = true;
                    results.Add(generic);
                    if (!foundMultiSelect && qtype == QuestionType.MultiSelect)
                    {
                        foundMultiSelect = true;
                    }
                }
            }

            // The second query only runs when at least one multi-select row was seen.
            if (foundMultiSelect)
            {
                // A multi-select question gives one row per chosen answer, so the set collapses
                // repeated question IDs.
                HashSet<long> multiSelect = new HashSet<long>();
                foreach (var result in results)
                {
                    if (result.QuestionType == QuestionType.MultiSelect)
                    {
                        multiSelect.Add(result.QuestionID);
                    }
                }
                var multiAnswers = _getAnswersForQuestion.ExecuteList(dataOperation, new InClauseList(multiSelect));
                foreach (var result in multiAnswers)
                {
                    var answer = result.GetDataObject<FenteLor.tsanswers>();
                    // Example: a question 7 with options 1, 2 and 3 where the user chose 2 has (7,
                    // 2) in results, so only options 1 and 3 are added. Each check scans the whole
                    // list, including entries added earlier.
                    if (!results.Any(r => r.QuestionID == answer.tsquestionnum && r.AnswerSequence == answer.seqnum))
                    {
                        var notSelected = new QuestionResult(instanceID, testID, answer.tsquestionnum, userID, answer.seqnum, QuestionType.MultiSelect);
                        notSelected.IsUserSelected = false;
                        // An unselected option counts as correct only when its answer type is 0.
                        notSelected.IsCorrect = answer.tsanswertype == 0;
                        results.Add(notSelected);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Joins each stored result to its question's type and to the score row of the same test
        /// and instance. The two Value parameters take instanceID and then testID, in ExecuteList's
        /// argument order.
        /// </summary>
        private static IQuery _getQuestionResultsForTest = Select.Columns(Schema.tstestscores.Columns.USERNUM, Schema.tsquestions.Columns.TSQUESTIONTYPE, Schema.tsqresults.Columns.All)
                                .From<FenteLor.tsqresults>().InnerJoin<FenteLor.tsquestions>()
                                .On.Column(FenteLor.tsqresults.Columns.TSQUESTIONNUM).Equals.Column(FenteLor.tsquestions.Columns.TSQUESTIONNUM)
                                .InnerJoin<FenteLor.tstestscores>().On.Column(Schema.tsqresults.Columns.TSTESTNUM).Equals.Column(Schema.tstestscores.Columns.TSTESTNUM)
                                .And.Column(FenteLor.tsqresults.Columns.TSTESTINSTANCENUM).Equals.Column(FenteLor.tstestscores.Columns.TSTESTINSTANCENUM)
                                .Where.Column(Schema.tsqresults.Columns.TSTESTINSTANCENUM).Equals.Value.And.Column(FenteLor.tsqresults.Columns.TSTESTNUM).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Returns question, sequence and type for every option of multi-select questions whose IDs
        /// are in the InClauseList given at execution.
        /// </summary>
        private static IQuery _getAnswersForQuestion = Select.Columns(Schema.tsanswers.Columns.TSQUESTIONNUM, Schema.tsanswers.Columns.SEQNUM, Schema.tsanswers.Columns.TSANSWERTYPE)
                                             .From<FenteLor.tsanswers>().InnerJoin<FenteLor.tsquestions>()
                                             .On.Column(FenteLor.tsanswers.Columns.TSQUESTIONNUM).Equals.Column(FenteLor.tsquestions.Columns.TSQUESTIONNUM)
                                             .Where.Column(Schema.tsquestions.Columns.TSQUESTIONTYPE).Equals.ConstantValue(QuestionType.MultiSelect)
                                               .And.Column(Schema.tsanswers.Columns.TSQUESTIONNUM).In.Values
                                      .EndQuery;
    }
}
