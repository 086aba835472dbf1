using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Core.ShareBase.Data;
using System.Collections;

namespace Meldanix.Core.TestsAndSurveys
{
	/// <summary>
	/// This is a class used to represent a question
	/// for any particular test or survey
	/// </summary>
    [ElementClass(Meldanix.Types.Emit.ElementSerialization.Element)]
	public class Question : CoreDataObjectContainerDataSourceBased<tsquestions>, IDataIndexedById, ICoreObjectIndexedById
	{
		#region Constructors

       /// <summary>
       /// Constructor.
       /// </summary>
       /// <param name="dataObject"></param>
       public Question(tsquestions dataObject) : this()
       {
           this.dataObject = dataObject;
       } 

		/// <summary>
		/// This constructor should almost never be used 
		/// instead use and returned `Question` from a Test
		/// or Survey
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification="This method is designed to be over-ridden")]
		public Question() 
		{ 
		}

		#endregion

		#region Information

		/// <summary>
		/// This property is the ID of the question.
		/// </summary>
		public long ID
		{
			get { return this.dataObject.tsquestionnum; }
			set { this.dataObject.tsquestionnum = value; }
		}

       /// <summary>
		/// This property represents the response feedback 
		/// of a given active test or survey.
		/// </summary>
		public string Feedback
		{
         get { return _feedback; }
         set { _feedback = value; }
		}

		/// <summary>
		/// This property is the question category's ID to which this question belongs.
		/// </summary>
		public long CategoryID
		{
			get { return this.dataObject.tsqcategorynum; }
			set { this.dataObject.tsqcategorynum = value; }
		}

		/// <summary>
		/// This property is the question text.
		/// </summary>
		public string Text
		{
			get { return this.dataObject.tsquestiontext; }
			set { this.dataObject.tsquestiontext = value; }
		}
		
		/// <summary>
		/// This property is the question type.
		/// </summary>
		public QuestionType Type
		{
			get { return (QuestionType)this.dataObject.tsquestiontype; }
			set { this.dataObject.tsquestiontype = (long)value; }
		}

		/// <summary>
		/// The SupplementalDocumentID represents the OnBase
		/// document that is associated with the question.
		/// </summary>
		public long SupplementalDocumentID
		{
			get { return this.dataObject.itemnum; }
			set { this.dataObject.itemnum = value; }
		}

		/// <summary>
		/// This property is the user ID of the author of the question.
		/// </summary>
		public long AuthorID
		{
			get { return this.dataObject.tsquestionauthornum; }
			set { this.dataObject.tsquestionauthornum = value; }
		}
		
		/// <summary>
		/// If the question is of type Associated Document this
		/// property represents the URL that can be loaded 
		/// from which OnBase will convert it into an 
		/// OnBase Document and then associate it.
		/// </summary>
		public string SupplementalInfoURL
		{
         get { return this.dataObject.tsquestionurl; }
			set { this.dataObject.tsquestionurl = value; }
		}
		
		/// <summary>
		/// This property represents if the question should be randomized in its ordering. 
		/// </summary> 
		public bool Randomize
		{
			// Only values greater than zero read as true, so a negative stored value means false.
			get { return (this.dataObject.randomize <= 0) ? false : true; }   
			set { this.dataObject.randomize = (value) ? 1 : 0; }
		}

		/// <summary>
		/// This property represents if the final answer 
		/// should not be randomized in its ordering. 
		/// </summary>
		public bool FinalNotRandom
		{
			get { return (this.dataObject.finalnotrandom <= 0) ? false : true; }
			set { this.dataObject.finalnotrandom = (value) ? 1 : 0; }
		}

      /// <summary>
      /// Tags associated with the question.
      /// </summary>
      public string Tags
      {
         get { return this.dataObject.tags; }
         set { this.dataObject.tags = value; }
      }

      /// <summary>
      /// The locked flag lives only on this object and is never stored with the question row.
      /// </summary>
      public bool IsLocked
      {
         get { return _isLocked; }
         set { _isLocked = value; }
      }

		#endregion

		#region Polymorphics

		/// <summary>
		/// This static method allows you to retreive 
		/// a base reference to a `Question` object
		/// for a given ID.
		/// </summary>
		/// <param name="questionID">The ID of the question to get.</param>
		/// <param name="dataSourceName">Dtasource name associated</param>
		/// <returns>returns a `Question` if that question exists, 
		/// null if the question does not exist </returns>
		public static Question GetQuestionByID(string dataSourceName, long questionID)
		{
			return QuestionDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetQuestionByID(questionID);
		}
		
		/// <summary>
		/// This method is used to get all the Answers
		/// for a particular question.
		/// </summary>
		/// <returns>A list of AnswerListing objects.</returns>
		/// <exception cref="OnBaseException">
		/// If an invalid dataSourceName is passed, 
		/// or if issues occur while executing the query.
		/// </exception>
		public AnswerList GetAnswers()
		{
         // A fresh list is read on each call, so every call can shuffle the answers into a
         // different order.
         AnswerList returnList = QuestionDataAccessRegistry.Instance.GetService().Create( this.DataSourceName ).GetQuestionAnswers(this.ID);
         if (this.Randomize)
         {
            // A new Random is seeded from the clock, so two calls very close together can produce
            // the same order.
            Random rnd = new Random();
            // This is a Fisher-Yates shuffle that swaps from the back; when FinalNotRandom is set
            // it starts one place earlier, so the last answer stays where it is. With 4 answers
            // and FinalNotRandom, only indices 0 to 2 are shuffled.
            for (int i = returnList.Count - (FinalNotRandom ? 2 : 1); i >= 0; --i)
            {
               // Next has an exclusive upper bound, so j falls in the range 0 to i; this includes
               // i itself, which keeps the shuffle uniform.
               int j = rnd.Next(0, i + 1);
               Answer tempVal = returnList[j];
               returnList[j] = returnList[i];
               returnList[i] = tempVal;
            }
         }
         return returnList;
		}

		/// <summary>
		/// This static method allows you to retrieve 
		/// a `QuestionList` for a particular question category id.
		/// </summary>
		/// <param name="questionCategoryIDs">the IDs of the question categories on which the question should exist.</param>
      /// <param name="dataSourceName">The data source to retrieve the question list from.</param>
		/// <returns>returns a `QuestionList`</returns>
		/// <exception cref="OnBaseException">
		/// If an invalid dataSourceName is passed, 
		/// or if issues occur while executing the query.
		/// </exception>
		public static QuestionList GetQuestionsForCategory(string dataSourceName, IEnumerable<long> questionCategoryIDs)
		{
         return QuestionDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetQuestionsForQuestionCategory(questionCategoryIDs);
		}

		/// <summary>
		/// This method will save the question it is called on 
		/// to the database.  It inspects the system and 
		/// will save or update the question.
		/// </summary>
      /// <param name="dataSourceName">The data source that this question is associated with.</param>
      /// <param name="question">Question object to be saved</param>
		/// <exception cref="OnBaseException">
		/// If an invalid dataSourceName is passed, 
		/// or if issues occur while executing the query.
		/// </exception>
      public static void Save(string dataSourceName, Question question)
      {
         QuestionDataAccessRegistry.Instance.GetService().Create(dataSourceName).Save(question);
      }

		/// <summary>
		/// This method will create an entirely new set of answers
		/// and associate them with that question.
		/// </summary>
      /// <param name="dataSourceName">The data source name that this question is associated with.</param>
      /// <param name="question">Question object to be saved</param>
		/// <param name="answers">The new answer set to be added</param>
		/// <exception cref="OnBaseException">
		/// If an invalid dataSourceName is passed, 
		/// or if issues occur while executing the query.
		/// </exception>
      public static void AddAnswers(string dataSourceName, Question question,AnswerList answers)
      {
         // Per the summary, this replaces the question's answers with the new set rather than
         // adding to the existing ones.
         QuestionDataAccessRegistry.Instance.GetService().Create(dataSourceName).SetAnswersOnQuestion(question, answers);
      }
      #endregion

      #region Private members

      private string _feedback;
      private bool _isLocked = false;
      #endregion
   }
}
