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
	/// This class represents a list of Question objects.
	/// </summary>
	public class QuestionList : DataObjectList<Question>
	{
       #region Constructors
       /// <summary>
       /// An explicit public constructor so a list can be built empty and filled afterwards.
       /// </summary>
       public QuestionList()
       { /* NOP */}
       #endregion
    }
}
