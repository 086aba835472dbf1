/*
 * Wraps a tstests row as a test, mapping its columns to typed properties and offering static entry
 * points for questions, answers, scores, essays, notifications and document assignment. Integer
 * columns become booleans by comparing with zero, while the certificate and practice options are
 * bits in Flags. Each operation builds a fresh TestDataAccess for the named data source, or the
 * session's, and delegates to it. GetTestScoresForUser, the two all-scores reads and
 * CreateResultInstance compare the session user with the requested user, and let a holder of the
 * SuperUser privilege see or act for others.
 */
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
  [ElementClass(ElementSerialization.SingleAttribute)]
  public class Test : CoreDataObjectContainerDataSourceBased<tstests>
  {
    /// <summary>
    /// Marked obsolete with the error flag set, so any compiled call to this parameterless
    /// constructor fails to build.
    /// </summary>
    [Obsolete("Do Not Use", true)]
    public Test()
    {
    }

    public long ID
    {
      get
      {
        return base.dataObject.tstestnum;
      }
      set
      {
        base.dataObject.tstestnum = value;
      }

    }

    public long CategoryID
    {
      get
      {
        return base.dataObject.tstestcategorynum;
      }
      set
      {
        base.dataObject.tstestcategorynum = value;
      }
    }

    public string Name
    {
      get
      {
        return base.dataObject.tstestname;
      }
      set
      {
        base.dataObject.tstestname = value;
      }
    }

    public long AdminID
    {
      get
      {
        return base.dataObject.tstestauthornum;
      }
      set
      {
        base.dataObject.tstestauthornum = value;
      }
    }

    public string Description
    {
      get
      {
        return base.dataObject.tstesttext;
      }
      set
      {
        base.dataObject.tstesttext = value;
      }
    }

    public DateTime CreationDate
    {
      get
      {
        return base.dataObject.tstestcreationdate;
      }
      set
      {
        base.dataObject.tstestcreationdate = value;
      }
    }

    public DateTime StartDate
    {
      get
      {
        return base.dataObject.tsteststartdate;
      }
      set
      {
        base.dataObject.tsteststartdate = value;
      }
    }

    public DateTime EndDate
    {
      get
      {
        return base.dataObject.tstestenddate;
      }
      set
      {
        base.dataObject.tstestenddate = value;
      }
    }

    /// <summary>
    /// Any positive stored value reads as true, and the setter stores exactly 1 or 0. GetQuestions
    /// shuffles only when this is true.
    /// </summary>
    public bool Randomize
    {
      get
      {
        return (base.dataObject.randomizequestions > 0);
      }
      set
      {
        base.dataObject.randomizequestions = (value ? 1 : 0);
      }
    }
    /// <summary>
    /// Only GetQuestions reads this, and only when Randomize is true: it keeps the final question
    /// at the end of the shuffled list.
    /// </summary>
    public bool DoNotRandomizeLast
    {
      get
      {
        return (base.dataObject.donotrandomizelast > 0);
      }
      set
      {
        base.dataObject.donotrandomizelast = (value ? 1 : 0);
      }
    }

    public long MinimumScore
    {
      get
      {
        return base.dataObject.minimumtopass;
      }
      set
      {
        base.dataObject.minimumtopass = value;
      }
    }

    public long MaxRetries
    {
      get
      {
        return base.dataObject.maxretries;
      }
      set
      {
        base.dataObject.maxretries = value;
      }
    }

    /// <summary>
    /// The stored value is inverted. Active reads true when isactive is zero or negative, and
    /// setting Active to true writes 0, while false writes 1.
    /// </summary>
    public bool Active
    {
      get
      {
        return !(base.dataObject.isactive > 0);
      }
      set
      {
        base.dataObject.isactive = value ? 0 : 1;
      }
    }

    public bool IsLocked
    {
      get
      {
        return (base.dataObject.islocked > 0);
      }
      set
      {
        base.dataObject.islocked = (value ? 1 : 0);
      }
    }

    /// <summary>
    /// Bit field behind GenerateCertificate, GenerateCertificateOnlyOnPass and AllowPractice, which
    /// change it only through this setter.
    /// </summary>
    public long Flags
    {
      get
      {
        return base.dataObject.flags;
      }
      set
      {
        base.dataObject.flags = value;
      }
    }

    public bool GenerateCertificate
    {
      get
      {
        return Common.FlagUtility.IsFlagSet(Flags, TestFlags.GenerateCertificate);
      }
      set
      {
        // Reads the current Flags, sets or clears the GenerateCertificate bit according to value,
        // and writes the result back to the flags column.
        Flags = Common.FlagUtility.SetFlag(Flags, TestFlags.GenerateCertificate, value);
      }
    }

    public bool GenerateCertificateOnlyOnPass
    {
      get
      {
        return Common.FlagUtility.IsFlagSet(Flags, TestFlags.GenerateCertificateOnlyOnPass);
      }
      set
      {
        Flags = Common.FlagUtility.SetFlag(Flags, TestFlags.GenerateCertificateOnlyOnPass, value);
      }
    }

    public long CertificateDocType
    {
      get
      {
        return base.dataObject.tscertitemtypenum;
      }
      set
      {
        base.dataObject.tscertitemtypenum = value;
      }
    }

    public bool AllowPractice
    {
      get
      {
        return Common.FlagUtility.IsFlagSet(Flags, TestFlags.AllowPractice);
      }
      set
      {
        Flags = Common.FlagUtility.SetFlag(Flags, TestFlags.AllowPractice, value);
      }
    }

    /// <summary>
    /// Stored in the testtype column.
    /// </summary>
    public long PracticeTestID
    {
      get
      {
        return base.dataObject.testtype;
      }
      set
      {
        base.dataObject.testtype = value;
      }
    }
    

    #region Static Methods

    public static Test GetTestByID(string dataSourceName, long testID)
    {
      var da = new TestDataAccess(dataSourceName);
      return da.GetTestByID(testID);
    }

    /// <summary>
    /// Passes the dictionary unchanged to SetQuestionsOnTest for the given test. An empty
    /// dictionary is forwarded as is.
    /// </summary>
    public static void AddQuestions(string dataSourceName, long testID, Dictionary<long, long> questionIDs)
    {
      var da = new TestDataAccess(dataSourceName);
      da.SetQuestionsOnTest(testID, questionIDs);
    }

    /// <summary>
    /// Loads the test's questions through its own data source. When Randomize is set, it shuffles
    /// them in place by walking from the end and swapping each position with a random index at or
    /// below it.
    /// </summary>
    public QuestionList GetQuestions()
    {
      var da = new TestDataAccess(this.DataSourceName);
      var questions = da.GetQuestionsForTest(this.ID);
      if (this.Randomize)
      {
        // A new Random is created on every call, so two calls normally give different orders.
        Random rnd = new Random();
        // The start index decides which positions move. With 5 questions and DoNotRandomizeLast, x
        // runs 3, 2, 1, so index 4 is never swapped and stays last; without it, x starts at 4.
        // With 0 questions, or with 1 when the last is kept, x starts below 1 and the loop does
        // nothing. Index 0 can still move because it is a possible y.
        for (int x = questions.Count - (this.DoNotRandomizeLast ? 2 : 1); x > 0; x--)
        {
          // Next excludes its upper bound, so y falls in 0..x and an element may swap with itself.
          int y = rnd.Next(0, x + 1);
          var tmp = questions[x];
          questions[x] = questions[y];
          questions[y] = tmp;
        }
      }
      return questions;
    }

    public static QuestionResultList GetEssays(string dataSourceName, long testCatID)
    {
      var da = new TestDataAccess(dataSourceName);
      return da.GetEssays(testCatID);
    }

    /// <summary>
    /// Hands the session, the updated result and the correct or incorrect decision to the data
    /// layer's ScoreEssay.
    /// </summary>
    public static void ScoreEssay(Session session, QuestionResult updatedResults, bool isCorrect)
    {
      var da = new TestDataAccess(session.DataSourceName);
      da.ScoreEssay(session, updatedResults, isCorrect);
    }

    /// <summary>
    /// Uses the session only for its data source name; the user whose scores are reset is the
    /// userID argument.
    /// </summary>
    public static void ResetTestScores(Session session, long testID, long userID)
    {
      var da = new TestDataAccess(session.DataSourceName);
      da.ResetTestScoresForUser(testID, userID);
    }

    public static bool DocumentHasFailedTest(Session session, long docID, long testID)
    {
      var da = new TestDataAccess(session.DataSourceName);
      return da.DocumentHasFailedTest(session, docID, testID);
    }

    /// <summary>
    /// Returns the score of one test instance. It returns null when the score belongs to another
    /// user and the session user lacks the SuperUser privilege.
    /// </summary>
    public static TestScore GetTestScoresForUser(Session session, long testInstanceID, long testID)
    {
      TestScore score = null;

      var da = new TestDataAccess(session.DataSourceName);
      var inScore = da.GetTestScoreForTestInstance(testInstanceID, testID);
      if (inScore.UserID == session.User.ID || User.AccessPermissions(session, ClientPrivilege.SuperUser))
      {
        score = inScore;
      }

      return score;
    }

    /// <summary>
    /// Both all-scores reads pass their results through FilterScoreList, so callers without
    /// SuperUser receive only their own rows.
    /// </summary>
    public static TestScoreList GetAllTestScoresForCategory(Session session, long testCategoryID)
    {      
      var da = new TestDataAccess(session.DataSourceName);
			var scores = da.GetAllTestScoresForCategory(session, testCategoryID);
			return FilterScoreList(session, scores);
		}

		public static TestScoreList GetAllTestScores(Session session, long testID)
		{
			var da = new TestDataAccess(session.DataSourceName);
      var scores = da.GetAllTestScores(session, testID);
			return FilterScoreList(session, scores);
		}

		/// <summary>
		/// Returns the data layer's list directly, without FilterScoreList.
		/// </summary>
		public static TestScoreList GetActiveTestScores(Session session, long testID, long docID)
    {
      var da = new TestDataAccess(session.DataSourceName);
			return da.GetActiveTestScoresForUser(session, testID, docID);
    }

		/// <summary>
		/// SuperUser holders get the input list itself. Others get a new list holding only the
		/// scores whose UserID equals the session user's ID, which is empty if none match.
		/// </summary>
		private static TestScoreList FilterScoreList(Session session, TestScoreList scores)
		{
			var filteredScores = new TestScoreList();
			if (User.AccessPermissions(session, ClientPrivilege.SuperUser))
			{
				filteredScores = scores;
			}
			else
			{
				var currentUserID = session.User.ID;
				foreach (var score in scores)
				{
					if (score.UserID == currentUserID)
						filteredScores.Add(score);
				}
			}
			return filteredScores;
		}

    public static TestList GetTests(string dataSourceName, IEnumerable<long> testCategoryIDs)
    {
      var da = new TestDataAccess(dataSourceName);
      return da.GetTestsForTestCategory(testCategoryIDs);
    }

    public static TestScore ScoreTest(Session session, long testInstanceID, long testID, long userID, long documentID, bool practice)
    {
      var da = new TestDataAccess(session.DataSourceName);
      return da.ScoreTest(session, testInstanceID, testID, userID, documentID, practice);
    }

    public static Test Save(string dataSourceName, Test test)
    {
      var da = new TestDataAccess(dataSourceName);
      return da.Save(test);
    }

    public static void AssignToDKTDocuments(string dataSourceName, long testID, IEnumerable<long> docIDs)
    {
      var ta = new TestDataAccess(dataSourceName);
      ta.AssignTestToDKTDocuments(testID, docIDs);
    }

    public static void UnassignFromDKTDocuments(string dataSourceName, long testID, IEnumerable<long> docIDs)
    {
      var ta = new TestDataAccess(dataSourceName);
      ta.UnassignTestFromDKTDocuments(testID, docIDs);
    }

    public static Dictionary<long, string> GetAssignedDKTDocuments(string dataSourceName, long testID)
    {
      var ta = new TestDataAccess(dataSourceName);
      return ta.GetDKTDocumentsAssignedToTest(testID);
    }

    /// <summary>
    /// Returns a test instance ID. It throws KTNoPrivilegeException when the session user asks for
    /// another user without the SuperUser privilege.
    /// </summary>
    public static long CreateResultInstance(Session session, long userID, long testID, long docID, bool practice, bool startTest)
    {
      var da = new TestDataAccess(session.DataSourceName);
      if (userID != session.User.ID && !User.AccessPermissions(session, ClientPrivilege.SuperUser))
      {
        throw new KTNoPrivilegeException("User does not have rights to access this test.");
      }
      else
      {
        // When startTest is true, it creates a new instance, passing the session but not userID.
        // When it is false, it looks up the instance of userID for feedback.
        if (startTest)
        {
          return da.CreateTestInstance(session, testID, docID, practice);
        }
        else
        {
          return da.GetTestInstanceForFeedback(session, testID, docID, userID);
        }
      }
    }

    /// <summary>
    /// Loads the document through the collaboration module and records whether the session user
    /// viewed or rejected it. It then hands both facts, with the IDs, to the data layer to pick the
    /// icon.
    /// </summary>
    public static TestStatusIcon GetStatusIcon(Session session, long testID, long docID)
    {
      var m = new Collaboration.Module(session);
      var doc = m.GetKnowledgeTransfer().GetDocumentByID(docID);
      var userID = session.User.ID;

      var viewedByUser = doc.IsViewedByUser(userID);
      var rejectedByUser = doc.IsRejectedByUser(userID);

      var da = new TestDataAccess(session.DataSourceName);
      return da.GetStatusIcon(session, testID, docID, viewedByUser, rejectedByUser);
    }

    /// <summary>
    /// The status is always computed for the session user's ID, never for another user.
    /// </summary>
    public static TestScoreFlags GetStatus(Session session, long testID, long docID)
    {
      var da = new TestDataAccess(session.DataSourceName);
      return da.GetStatus(testID, session.User.ID, docID);
    }

    /// <summary>
    /// Single-choice answer: stores one selected sequence number for the question in the given
    /// instance.
    /// </summary>
    public static void SaveQuestionResult(string dataSourceName, long testID, long testInstanceNum, long questionNum, long seqnum)
    {
      var da = new TestDataAccess(dataSourceName);
      da.InsertTestScore(testID, testInstanceNum, questionNum, seqnum);
    }

    /// <summary>
    /// Multi-select answer: stores every selected sequence number.
    /// </summary>
    public static void SaveQuestionResult(string dataSourceName, long testID, long testInstanceNum, long questionNum, IEnumerable<long> seqnums)
    {
      var da = new TestDataAccess(dataSourceName);
      da.InsertTestScoreMultiSelect(testID, testInstanceNum, questionNum, seqnums);
    }

    /// <summary>
    /// Essay answer: stores the free-text response.
    /// </summary>
    public static void SaveQuestionResult(string dataSourceName, long testID, long testInstanceNum, long questionNum, string response)
    {
      var da = new TestDataAccess(dataSourceName);
      da.InsertTestScoreEssay(testID, testInstanceNum, questionNum, response);
    }

    public static TestNotifications GetTestNotifications(string dataSourceName, long testID)
    {
      var da = new TestDataAccess(dataSourceName);
      return da.GetTestNotifications(testID);
    }

    /// <summary>
    /// Saves the five switches and the user ID list for the test in one data-layer call.
    /// </summary>
    public static void SaveTestNotifications(string dataSourceName, long testID, bool notifyManualScoring, bool notifyScoringComplete, bool notifyUserPassFail, bool notifyAdminPass, bool notifyAdminFail, List<long> userIDList)
    {
      var da = new TestDataAccess(dataSourceName);
      da.SaveTestNotifications(testID, notifyManualScoring, notifyScoringComplete, notifyUserPassFail, notifyAdminPass, notifyAdminFail, userIDList);
    }

    #endregion
  }
}
