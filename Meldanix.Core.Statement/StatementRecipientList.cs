/*
 * Declares a typed list of statement recipients that adds no members or behavior of its own to the
 * generic base list.
 */
using System.Data.SqlClient;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix;

namespace Meldanix.Core.Statement
{
	/// <summary>
	/// Collection type returned by StatementRecipient.GetAll.
	/// </summary>
	public class StatementRecipientList : DataObjectList<StatementRecipient>
	{
		public StatementRecipientList()
			: base()
		{
		}
    }
}
