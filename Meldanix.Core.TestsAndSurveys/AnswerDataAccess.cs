using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core.Data;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.TestsAndSurveys
{
   internal class AnswerDataAccess : DataAccessBase, IAnswerDataAccess
   {
      #region constructor

      /// <summary>
      /// Constructs the object.
      /// </summary>
      public AnswerDataAccess(string dataSourceName)
         : base(dataSourceName)
      { /* NOP */ }
      #endregion

      #region public methods

      /// <summary>
      /// Persists the answer represented by the passed object to the 
      /// Database and returns that object.
      /// </summary>
      /// <param name="answer">The Answer object.</param>
      /// <returns>The Answer being saved to DB.</returns>
      public Answer Save(Answer answer)
      {
         // A new answer is inserted with every column; an existing answer is written only if it
         // has changed, and an unchanged answer is never written.
         if (answer.IsNew)
         {
            base.NewDataOperation().Insert<Answer>(answer);
         }
         else if (answer.IsDirty)
         {
            DataOperation dbOperation = base.NewDataOperation();

            // Build Criteria.
            WhereClause whereClause = new WhereClause();
            // An answer row is identified by its question ID together with its sequence, so
            // changing either on an existing answer makes the update match a different row or no
            // row.
            whereClause.Add(tsanswers.Columns.TSQUESTIONNUM, answer.QuestionID);
            whereClause.Add(tsanswers.Columns.SEQNUM, answer.Sequence);

            // The key columns are not among those written, so an update never changes which
            // question or position an answer belongs to.
            string[] colsToSave = new String[] {
               tsanswers.Columns.TSANSWERTEXT,
               tsanswers.Columns.TSANSWERTYPE,
               tsanswers.Columns.ITEMNUM,
               tsanswers.Columns.TSANSWERURL
            };

            dbOperation.Update<Answer>(answer, whereClause, colsToSave);
         }
         return answer;
      }

      #endregion
   }
}
