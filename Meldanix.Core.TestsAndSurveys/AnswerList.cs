using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.ShareBase.Data;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Core.TestsAndSurveys
{
   /// <summary>
   /// This class represents a list of Answer objects.
   /// </summary>
   public class AnswerList : DataObjectList<Answer>
   {
      #region Constructors

      #endregion

      #region Information

      #endregion

      #region Operations

      #endregion
   }
}
