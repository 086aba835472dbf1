using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// This class represents the data corresponding 
   /// to a single result associated with a multi-select question.
   /// </summary>
   public class MultiSelectQuestionResults : CoreDataObjectContainerSessionBased<tsmsresults>
   {
      #region Constructors

      #endregion

      #region Information

      /// <summary>
      /// Gets the test instance ID.
      /// </summary>
      public long InstanceID
      {
         get { return this.dataObject.tstestinstancenum; }
         set { this.dataObject.tstestinstancenum = value; }
      }

      /// <summary>
      /// Gets the question ID being answered.
      /// </summary>
      public long QuestionID
      {
         get { return this.dataObject.tsquestionnum; }
         set { this.dataObject.tsquestionnum = value; }
      }

      /// <summary>
      /// Gets the answer sequence.
      /// </summary>
      internal long Sequence
      {
         get { return this.dataObject.seqnum; }
         set { this.dataObject.seqnum = value; }
      }

      /// <summary>
      /// Gets the answer display sequence.
      /// </summary>
      internal long DisplaySequence
      {
         get { return this.dataObject.displayseqnum; }
         set { this.dataObject.displayseqnum = value; }
      }

      /// <summary>
      /// Gets whether the ansewer selected in a multi select question.
      /// </summary>
      public bool Selected
      {
         // Any value greater than zero reads as selected, and zero or a negative value reads as
         // not selected; writing always stores 1 or 0.
         get { return (this.dataObject.tsselected <= 0) ? false : true; }
         set { this.dataObject.tsselected = (value) ? 1 : 0; }
      }

      #endregion

      #region Operations

      #endregion

      #region Private members

      #endregion
   }
}
