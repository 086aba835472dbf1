/*
 * Typed list of CodedEntry objects, filled from whatever enumerable the constructor receives.
 */
using System.Collections.Generic;

using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
	public class CodedEntryList : DataObjectList<CodedEntry>
	{
		public CodedEntryList(IEnumerable<CodedEntry> entries)
			: base(entries)
		{
		}
	}
}
