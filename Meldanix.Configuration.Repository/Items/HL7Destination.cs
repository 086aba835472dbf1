/*
 * Exposes hl7destination rows as read-only HL7Destination items. Description, port and a queueing
 * flag come straight from the row, while the ID and name accessors go to the base constructor.
 * Construction goes through RepositoryItemFactory.CreateAsync.
 */
using System;

using FenteLor;

using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.HL7Destination)]
	public class HL7Destination : RepositoryItem<hl7destination>
	{
		#region Nested Types

		/// <summary>
		/// Bit values tested against the row's flags column. Only fQueueMessages is defined here.
		/// </summary>
		[Flags()]
		private enum Flags
		{
			fQueueMessages = 0x1
		}

		#endregion

		private static readonly Func<hl7destination, long> fnGetID = o => o.hl7destnum;
		private static readonly Action<hl7destination, long> fnSetID = (o, v) => o.hl7destnum = v;
		private static readonly Func<hl7destination, string> fnGetName = o => o.hl7destname;
		private static readonly Action<hl7destination, string> fnSetName = (o, v) => o.hl7destname = v;

		public string Description { get { return this.dataObject.hl7destdesc; } }
		public long Port { get { return this.dataObject.hl7destport; } }
		/// <summary>
		/// Tests the row's flags against fQueueMessages (0x1) through FlagUtility.IsFlagSet.
		/// </summary>
		public bool IsQueueable { get { return FlagUtility.IsFlagSet(this.dataObject.flags, Flags.fQueueMessages); } }

		/// <summary>
		/// Marked Obsolete with error set to true, so direct use in C# source fails to compile. The
		/// message names RepositoryItemFactory.CreateAsync instead.
		/// </summary>
		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public HL7Destination(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, hl7destination.Columns.HL7DESTNUM, hl7destination.Columns.HL7DESTNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}
	}
}
