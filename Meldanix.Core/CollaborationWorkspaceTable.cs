/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core
{
	class CollaborationWorkspaceTable
	{
		public CollaborationWorkspaceTable() { }
	}
}
