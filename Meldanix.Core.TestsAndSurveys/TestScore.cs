using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Types.Emit;
using System;

namespace Meldanix.Core.TestsAndSurveys
{
	/// <summary>
	/// Corresponds to a row in tstestscores. Represents the score of a test instance for a specific user.
	/// </summary>
	[ElementClassAttribute(ElementSerialization.LocalReferenceSerialized)]
	public class TestScore : CoreDataObjectContainerDataSourceBased<tstestscores>
	{
		#region Properties -- GUARANTEED TO PERSIST

		/// <summary>
		/// The unique ID for the test instance.
		/// </summary>
		public Int64 InstanceID
		{
			// Reads and writes go straight to the backing row, so a change is visible to anything
			// else holding the same data object.
			get { return dataObject.tstestinstancenum; }
			set { dataObject.tstestinstancenum = value; }
		}
		/// <summary>
		/// The unique ID for the test.
		/// </summary>
		public Int64 TestID
		{
			get { return dataObject.tstestnum; }
			set { dataObject.tstestnum = value; }
		}
		/// <summary>
		/// The unique ID for the user.
		/// </summary>
		public Int64 UserID
		{
			get { return dataObject.usernum; }
			set { dataObject.usernum = value; }
		}
		/// <summary>
		/// Not stored in the row, so it is lost when the score is reloaded from the data source.
		/// </summary>
		private string _userName;
		public string UserName
		{
			get { return _userName; }
			set
			{
				_userName = value;
			}
		}
		/// <summary>
		/// The total score for a test instance.
		/// </summary>
		public Int64 Score
		{
			get { return dataObject.tsscore; }
			set { dataObject.tsscore = value; }
		}
		/// <summary>
		/// Whether a user has passed a certain test instance.
		/// </summary>
		public bool Passed
		{
			// Any positive stored value counts as passed, but the setter only ever writes 1 or 0.
			get { return(dataObject.tspassed > 0) ? true : false; }
			set { dataObject.tspassed = value ? 1 : 0; }
		}
		/// <summary>
		/// The total number of questions in a test.
		/// </summary>
		public Int64 QuestionCount
		{
			get { return dataObject.totalquestions; }
			set { dataObject.totalquestions = value; }
		}
		/// <summary>
		/// The time a user finished a test instance.
		/// </summary>
		public DateTime TimeFinished
		{
			get { return dataObject.testdatetime; }
			set { dataObject.testdatetime = value; }
		}
		/// <summary>
		/// Whether or not the test is practice.
		/// </summary>
		public bool Practice
		{
			// Same mapping as Passed: any positive value reads as true, and writes are normalized
			// to 1 or 0.
			get { return (dataObject.practicetest > 0) ? true : false; }
			set { dataObject.practicetest = value ? 1 : 0; }
		}
		/// <summary>
		/// This property is a bitmask of various settings and state information related to a score.
		/// </summary>
		public TestScoreFlags Flags
		{
			get
			{
				// The stored value is 64 bits but is narrowed to int first, so only the low 32
				// bits can ever reach the enum.
				return (TestScoreFlags)(int)dataObject.flags;
			}
			set
			{
				dataObject.flags = (Int64)(int)value;
			}
		}

		private bool _isPartiallyScored;
		public bool IsPartiallyScored
		{
			get
			{
				// Recomputed from the stored flags on every read; the backing field is only a
				// cache of the last answer and is never read on its own.
				_isPartiallyScored = FlagUtility.IsFlagSet(dataObject.flags, TestScoreFlags.TestPartiallyScored);
				return _isPartiallyScored;
			}
		}

		private bool _isCompleted;
		public bool IsCompleted
		{
			get
			{
				// Reads the TestCompleted bit of Flags, so setting Flags is the only way to change
				// this value.
				_isCompleted = FlagUtility.IsFlagSet(dataObject.flags, TestScoreFlags.TestCompleted);
				return _isCompleted;
			}
		}

		private bool _isStarted;
		public bool IsStarted
		{
			get
			{
				// Reads the TestStarted bit of Flags; it has no setter of its own.
				_isStarted = FlagUtility.IsFlagSet(dataObject.flags, TestScoreFlags.TestStarted);
				return _isStarted;
			}
		}

		public Int64 RGDocID
		{
			get { return dataObject.rgdocid; }
			set { dataObject.rgdocid = value; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance / row of TestScore object.
		/// </summary>
		public TestScore()
		{ }

		#endregion

		#region Static Methods

		/// <summary>
		/// Get a test score for a test instance.
		/// </summary>
		public static TestScore GetScoreForTestInstance(string dataSourceName, Int64 testInstanceID, Int64 testID)
		{
			// A new data access object is built per call against the named data source.
			TestDataAccess tda = new TestDataAccess(dataSourceName);
			return tda.GetTestScoreForTestInstance(testInstanceID, testID);
		}

		#endregion

	}
}
