/*
 * A typed list of CompileOption objects with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	public class CompileOptionList : DataObjectList<CompileOption>
	{
	}
}
