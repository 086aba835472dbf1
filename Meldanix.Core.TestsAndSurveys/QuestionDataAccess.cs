using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using static Meldanix.EnumerableUtils;
using Schema = FenteLor;

namespace Meldanix.Core.TestsAndSurveys 
{
    /// <summary>
    /// Reads and writes questions, their answers and feedback text, and refuses changes to any
    /// question used by a locked test.
    /// </summary>
    internal class QuestionDataAccess : DataAccessBase, IQuestionDataAccess
    {
        private string _dataSourceName;

        public QuestionDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public Question GetQuestionByID(long questionID)
        {
            return _getQuestion.ExecuteAs<Question>(this.NewDataOperation(), questionID);
        }

        /// <summary>
        /// A question counts as locked when at least one test that contains it has ISLOCKED set to
        /// 1; a question in no test is never locked.
        /// </summary>
        private bool IsLocked(long questionID)
        {
            var ret = false;

            var dataOperation = this.NewDataOperation();

            var data = _getLockedTests.ExecuteList(dataOperation, questionID);

            if (data.HasItems())
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Feedback is replaced rather than updated: the existing row for the question is always
        /// deleted, then a new row is inserted only for non-empty text, so null or empty feedback
        /// leaves no row.
        /// </summary>
        private void saveFeedback(long questionID, string feedbackText)
        {
            DataOperation dataOperation = this.NewDataOperation();
            var feedback = new Schema.tsquestionsfb();
            feedback.tsquestionnum = questionID;
            feedback.feedbacktext = feedbackText;
            var where = new WhereClause();
            where.Add(Schema.tsquestionsfb.Columns.TSQUESTIONNUM, questionID);

            dataOperation.Delete(feedback, where);

            if (!string.IsNullOrEmpty(feedbackText))
            {
                dataOperation.Insert(feedback);
            }
        }

        /// <summary>
        /// Replaces every answer of the question inside one transaction, so a failure leaves the
        /// old answers in place.
        /// </summary>
        public void SetAnswersOnQuestion(Question question, AnswerList answers)
        {
            using (var trans = this.ObtainTransactionScope())
            {
                // The lock check runs inside the transaction so it sees the same state the delete
                // and inserts will change.
                if (IsLocked(question.ID))
                {
                    trans.Rollback();
                    throw new InvalidOperationException("Cannot modify Question (" + question.ID.ToString() + ") because it has been locked");
                }
                // Essay questions may pass null answers; every other type must supply a list, even
                // an empty one.
                if (answers == null && question.Type != QuestionType.Essay)
                {
                    trans.Rollback();
                    throw new ArgumentNullException("Question does not contain answers");
                }

                var dataOp = this.NewDataOperation();

                // All existing answers are deleted before inserting, so the list passed in becomes
                // the complete set.
                _deleteAnswersOnQuestion.Execute(dataOp, question.ID);

                // An essay question always gets exactly one stub answer row, whatever answers were
                // passed.
                if (question.Type == QuestionType.Essay)
                {
                    FenteLor.tsanswers essayStub = new FenteLor.tsanswers();
                    essayStub.tsquestionnum = question.ID;
                    essayStub.tsanswertype = 3L;
                    dataOp.Insert(essayStub);
                }
                else
                {
                    foreach (Answer answer in answers)
                    {
                        if (answer.Type == AnswerType.None)
                        {
                            // This throws without an explicit rollback, so no commit is reached
                            // and the deletes and inserts made so far are not committed.
                            throw new ArgumentException("Invalid answer type for test question");
                        }
                        answer.QuestionID = question.ID;
                        dataOp.Insert(answer);
                    }
                }
                trans.Commit();
            }
        }

        public AnswerList GetQuestionAnswers(long questionID)
        {
            return _getAnswersForQuestion.ExecuteListAs<AnswerList>(this.NewDataOperation(), questionID);
        }

        public QuestionList GetQuestionsForQuestionCategory(IEnumerable<long> questionCategoryIDs)
        {
            var dataOperation = this.NewDataOperation();

            // Uses a left outer join, so questions with no feedback row still come back, with null
            // feedback objects.
            var all = _getQuestionFeedback.ExecuteList(dataOperation, new InClauseList(questionCategoryIDs));

            QuestionList questions = new QuestionList();
            if (all.HasItems())
            {
                foreach (var result in all)
                {
                    Question q = new Question(result.GetDataObject<FenteLor.tsquestions>());
                    // Runs one lock query per question, so cost grows with the number of questions
                    // returned.
                    q.IsLocked = this.IsLocked(q.ID);
                    var fb = result.GetDataObject<FenteLor.tsquestionsfb>();
                    q.Feedback = fb == null ? string.Empty : fb.feedbacktext;

                    questions.Add(q);
                }
            }

            return questions;
        }

        public void Save(Question question)
        {
            if (question.IsLocked || (question.ID != 0 && this.IsLocked(question.ID)))
            {
                throw new InvalidOperationException("Cannot modify Question (" + question.ID.ToString() + ") because it has been locked");
            }
            var dataOperation = this.NewDataOperation();
            // An ID of 0 marks a question that has not been stored yet, so it is inserted; any
            // other ID updates the existing row.
            if (question.ID == 0)
            {
                question.IsNew = true;
                dataOperation.Insert(question);
            }
            else
            {
                question.IsNew = true;
                var where = new WhereClause();
                where.Add(Schema.tsquestions.Columns.TSQUESTIONNUM, question.ID);

                dataOperation.Update(question, where);
            }
            // Feedback is saved after the insert or update and is not inside a transaction with
            // it.
            this.saveFeedback(question.ID, question.Feedback);
        }

        private static IQuery _getQuestion = Select.From<FenteLor.tsquestions>().Where.Column(Schema.tsquestions.Columns.TSQUESTIONNUM).Equals.Value.EndQuery;

        private static IQuery _getAnswersForQuestion = Select.From<FenteLor.tsanswers>().Where.Column(Schema.tsanswers.Columns.TSQUESTIONNUM).Equals.Value.EndQuery;
        
        /// <summary>
        /// Each question appears once per matching feedback row; with at most one feedback row per
        /// question this gives one row per question.
        /// </summary>
        private static IQuery _getQuestionFeedback = Select.Columns(Schema.tsquestions.Columns.All, Schema.tsquestionsfb.Columns.FEEDBACKTEXT)
                                                             .From<FenteLor.tsquestions>().LeftOuterJoin<FenteLor.tsquestionsfb>()
                                                             .On.Column(Schema.tsquestionsfb.Columns.TSQUESTIONNUM).Equals.Column(Schema.tsquestions.Columns.TSQUESTIONNUM)
                                                             .Where.Column(Schema.tsquestions.Columns.TSQCATEGORYNUM).In.Values
                                                      .EndQuery;

        private static IModifierQuery<FenteLor.tsanswers> _deleteAnswersOnQuestion = Meldanix.Data.Delete<FenteLor.tsanswers>.Where.Column(Schema.tsanswers.Columns.TSQUESTIONNUM).Equals.Value.EndQuery;

        private static IQuery _getLockedTests = Select.From<Schema.tstests>()
                                                      .InnerJoin<Schema.tstestxquestions>().On.Column(Schema.tstests.Columns.TSTESTNUM).Equals.Column(Schema.tstestxquestions.Columns.TSTESTNUM)
                                                      .Where.Column(Schema.tstestxquestions.Columns.TSQUESTIONNUM).Equals.Value.And.Column(Schema.tstests.Columns.ISLOCKED).Equals.ConstantValue(1)
                                                .EndQuery;

    }
}
