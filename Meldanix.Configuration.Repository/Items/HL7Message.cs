/*
 * Exposes hl7message rows as HL7Message items. The message type comes from a row column, while the
 * default field values come from a named property of the item data. Direct construction is a
 * compile error, so RepositoryItemFactory.CreateAsync is the route.
 */
using System;
using System.Collections.Generic;

using FenteLor;

using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.HL7Message)]
	public class HL7Message : RepositoryItem<hl7message>
	{
		private static readonly Func<hl7message, long> fnGetID = o => o.hl7messagenum;
		private static readonly Action<hl7message, long> fnSetID = (o, v) => o.hl7messagenum = v;
		private static readonly Func<hl7message, string> fnGetName = o => o.hl7messagename;
		private static readonly Action<hl7message, string> fnSetName = (o, v) => o.hl7messagename = v;

		public string Type { get { return this.dataObject.hl7messagetype; } }
		/// <summary>
		/// Read through RepositoryItemData.GetProperty under the key "DefaultFieldValues", not from
		/// dataObject.
		/// </summary>
		public IEnumerable<string> DefaultFieldValues { get { return this.RepositoryItemData.GetProperty("DefaultFieldValues"); } }

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public HL7Message(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, hl7message.Columns.HL7MESSAGENUM, hl7message.Columns.HL7MESSAGENAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}
