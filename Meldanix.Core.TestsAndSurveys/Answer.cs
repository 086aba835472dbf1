using System;
using System.Xml.Serialization;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.ShareBase;
using Meldanix.Core.ShareBase.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Authentication;
using Meldanix.Types.Emit;
using Meldanix.Security.Cryptography;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// This is a class used to represent a current 
   /// answer associated with a question.
   /// </summary>
   [ElementClass(Meldanix.Types.Emit.ElementSerialization.Element)]
   public class Answer : CoreDataObjectContainerDataSourceBased<tsanswers>
   {
      #region Constructors

      /// <summary>
      /// This constructor is intended to be used by 
      /// Data Access only and should NOT be used
      /// to construct answer objects for any other purpose.
      /// </summary>
      [Obsolete("Do Not Use", true)]
      public Answer()
      { }

      #endregion

      #region Information

      /// <summary>
      /// This property represents the ID of the question
      /// that this answer is associated with.
      /// </summary>
      public long QuestionID
      {
         get { return this.dataObject.tsquestionnum; }
         set { this.dataObject.tsquestionnum = value; }
      }

      /// <summary>
      /// This property is the answer sequence.
      /// </summary>
      public long Sequence
      {
         get { return this.dataObject.seqnum; }
         set { this.dataObject.seqnum = value; }
      }

      /// <summary>
      /// This property represents the answer text
      /// it is the text that would be displayed to the
      /// user and what they would need to concicide with
      /// based on the type of question.
      /// </summary>
      public string Text
      {
         get { return this.dataObject.tsanswertext; }
         set { this.dataObject.tsanswertext = value; }
      }

      /// <summary>
      /// This property represents the type of answer that
      /// this answer is.  This dictates how the answer
      /// will behave and how it might be displayed.
      /// </summary>
      public AnswerType Type
      {
         // The stored integer is cast straight to the enum, so an unknown stored value comes back
         // as an undefined AnswerType member rather than throwing.
         get { return (AnswerType)this.dataObject.tsanswertype; }
         set { this.dataObject.tsanswertype = (int)value; }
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
      /// If the question is of type Associated Document this
      /// property represents the URL that can be loaded 
      /// from which OnBase will convert it into an 
      /// OnBase Document and then associate it.
      /// </summary>
      public string SupplementalInfoURL
      {
         get { return this.dataObject.tsanswerurl; }
         set { this.dataObject.tsanswerurl = value; }
      }

      #endregion

      #region Polymorphics

      /// <summary>
      /// This static method will create or update an answer based on the parameter.
      /// </summary>
      /// <param name="dataSourceName">The data source name associated with the answer</param>
      /// <param name="answer">Answer to be created or updated</param>
      /// <returns>returns the saved Answer object.</returns>
      public static Answer Save(string dataSourceName, Answer answer)
      {
         // The factory used can be replaced through InitializeFactory, which lets a different data
         // access be used for the same call.
         return AnswerDataAccessRegistry.Instance.GetService().Create(dataSourceName).Save(answer);
      }

      #endregion
   }
}
