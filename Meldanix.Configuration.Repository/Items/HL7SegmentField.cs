/*
 * Wraps hl7segmentfield rows as HL7SegmentField items and adds two static lookups on a Repository.
 * One loads all items of this type, and the other resolves one ItemID and yields null when nothing
 * matches.
 */
using System;
using System.Threading.Tasks;

using FenteLor;

using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
	[RepositoryItem(RepositoryItemType.HL7SegmentField)]
	public class HL7SegmentField : RepositoryItem<hl7segmentfield>
	{
		private static readonly Func<hl7segmentfield, long> fnGetID = o => o.hl7fieldnum;
		private static readonly Action<hl7segmentfield, long> fnSetID = (o, v) => o.hl7fieldnum = v;
		private static readonly Func<hl7segmentfield, string> fnGetName = o => o.hl7fieldname;
		private static readonly Action<hl7segmentfield, string> fnSetName = (o, v) => o.hl7fieldname = v;

		/// <summary>
		/// Drops the first two characters of defaultfieldvalue, so "abXYZ" gives "XYZ". A value
		/// shorter than two characters throws ArgumentOutOfRangeException, and a null value throws
		/// NullReferenceException.
		/// </summary>
		public string DefaultFieldValue { get { return this.dataObject.defaultfieldvalue.Substring(2); } }

		[Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
		public HL7SegmentField(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, hl7segmentfield.Columns.HL7FIELDNUM, hl7segmentfield.Columns.HL7FIELDNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		public static Task<RepositoryItemList<HL7SegmentField>> GetHL7SegmentFieldsAsync(Repository repository)
		{
			return repository.GetAllItemsAsync<HL7SegmentField>(RepositoryItemType.HL7SegmentField);
		}

		public static HL7SegmentField FromID(Repository repository, ItemID id)
		{
			HL7SegmentField retVal;
			// A false result from TryGetRepositoryItem becomes null, so callers must check for
			// null.
			return repository.TryGetRepositoryItem(id, out retVal) ? retVal : null;
		}
	}
}
