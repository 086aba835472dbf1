/*
 * Reads and saves test and survey questions, along with their feedback text and answers. The
 * factory creates a QuestionContext for the data source unless one is supplied. Reads convert
 * tsquestions and tsanswers rows into Question and Answer objects. A listed question is marked
 * locked when the context returns lock rows for it. Save and SetAnswersOnQuestion refuse to change
 * a locked question, and answers are replaced inside a database transaction.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
  public class QuestionDataAccessAdapterFactory : IQuestionDataAccessFactory
  {
    #region IQuestionDataAccessFactory Members

    public IQuestionDataAccess Create(string dataSource)
    {
      return Create(dataSource, QuestionContext.Create(dataSource));
    }
    public IQuestionDataAccess Create(string dataSource, IQuestionContext context)
    {
      return new QuestionDataAccessAdapter(dataSource, context);
    }

    #endregion
  }

  class QuestionDataAccessAdapter : IQuestionDataAccess
  {
    string _dataSource;
    IQuestionContext _context;

    internal QuestionDataAccessAdapter(string dataSource, IQuestionContext context)
    {
      _dataSource = dataSource;
      _context = context;
    }

    #region IQuestionDataAccess Members

    public AnswerList GetQuestionAnswers(long questionID)
    {
      var answers = _context.GetQuestionAnswers(questionID);
      // A null answer set from the context is passed on as null, not as an empty list.
      if (answers == null) return null;
      return answers.ConvertTo<tsanswers, AnswerList>(_dataSource);
    }

    public Question GetQuestionByID(long questionID)
    {
      var question = _context.GetQuestionByID(questionID);
      return question == null ? null : question.ConvertTo<tsquestions, Question>(_dataSource);
    }

    public QuestionList GetQuestionsForQuestionCategory(System.Collections.Generic.IEnumerable<long> questionCategoryIDs)
    {
      var queryObjects = _context.GetQuestionsForQuestionCategory(new InClauseList(questionCategoryIDs));
      QuestionList result = new QuestionList();
      foreach (var queryObject in queryObjects)
      {
        var question = queryObject.GetDataObject<tsquestions>().As<tsquestions, Question>();
        // Finding the lock state costs one extra context query for each question.
        question.IsLocked = IsLocked(question.ID);
        var feedback = queryObject.GetDataObject<tsquestionsfb>();
        // A question with no feedback row gets an empty string.
        question.Feedback = feedback != null ? feedback.feedbacktext : String.Empty;
        result.Add(question);
      }

      return result;
    }
    private bool IsLocked(long questionID)
    {
      // Any row at all means the question is locked.
      return _context.IsLocked(questionID).Any();
    }

    public void Save(Question question)
    {
      // This checks the IsLocked property already on the object, not the database, and nothing is
      // written when it is set.
      if (question.IsLocked)
      {
        throw new InvalidOperationException("Cannot modify Question (" + question.ID + ") because it has been locked");
      }

      // An ID of 0 means the question has not been stored yet, so it is inserted; any other ID is
      // updated.
      if (question.ID == 0)
      {
        question.IsNew = true;
        _context.InsertQuestion(question.As<Question, tsquestions>());
      }
      else
      {
        question.IsNew = true;
        _context.UpdateQuestion(question.As<Question, tsquestions>());
      }
      saveFeedback(question.ID, question.Feedback);
    }

    private void saveFeedback(long questionID, string feedbackText)
    {
        var feedbackDao = new tsquestionsfb();
        feedbackDao.tsquestionnum = questionID;
        feedbackDao.feedbacktext = feedbackText;
        // The old feedback is always deleted. New feedback is inserted only when the text is not
        // null or empty, so saving empty feedback clears it.
        _context.DeleteFeedback(questionID);
        if (!string.IsNullOrEmpty(feedbackText))
        {
          _context.InsertFeedback(feedbackDao);
        }
    }

    public void SetAnswersOnQuestion(Question question, AnswerList answers)
    {
      using var transaction = _context.ObtainDatabaseTransaction();
      // Unlike Save, this method reads the lock from the database inside the transaction.
      if (IsLocked(question.ID))
      {
        transaction.Rollback();
        throw new InvalidOperationException("Cannot modify Question (" + question.ID + ") because it has been locked");
      }

      // Only survey questions may come without answers.
      if (answers == null && question.Type != QuestionType.Survey)
      {
        transaction.Rollback();
        throw new System.ArgumentNullException("Question does not contain answers");
      }
      _context.DeleteAnswers(question.ID);

      // A survey question gets exactly one answer row of type SurveyTemp, whatever answers were
      // passed in.
      if (question.Type == QuestionType.Survey)
      {
        var answer = new tsanswers();
        answer.tsquestionnum = question.ID;
        answer.tsanswertype = (long)AnswerType.SurveyTemp;
        _context.InsertAnswers(answer);
      }
      else
      {
        foreach (Answer answer in answers)
        {
          if (answer.Type == AnswerType.Survey)
          {
            throw new System.ArgumentException("Invalid answer type for test question");

          }
          // Each answer gets this question's ID before it is converted and inserted.
          answer.QuestionID = question.ID;
          _context.InsertAnswers(answer.As<Answer, tsanswers>());
        }
      }
      transaction.Commit();
    }
    #endregion
  }
}
