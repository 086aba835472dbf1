using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.Common.Core.Configuration.Repository;

using IDataAccess = Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
	/// <summary>
	/// Repository handler for class aggregates (rmclasstrigger rows) and their buckets
	/// (rmclasstrigbucket rows). It keeps each class's aggregate sequenceid values dense, starting
	/// at 1.
	/// </summary>
	internal class WVClassAggregateHandler : WVRepositoryItemBase
	{
		/// <summary>
		/// An empty or null-free empty list does nothing. IDs that match no row are simply absent
		/// from deadObjs, so no class is renumbered for them.
		/// </summary>
		internal static void DeleteClassAggregates(IEnumerable<long> classAggregateIDList, WVRepositoryDataAccess dataAccess)
		{
			if (classAggregateIDList.HasItems())
			{
				// Load all the objects we intend to delete to help maintain the
				// classaggregate sequenceid column. Alternatively we could delete
				// and then fetch the remaining objects (by class) but that would
				// incur one additional roundtrip per containing class and thus is
				// not preferred.
				IEnumerable<rmclasstrigger> deadObjs = dataAccess.GetWVConfigurationObjectsMigrated<rmclasstrigger>(
					rmclasstrigger.Columns.CLASSTRIGGERID,
					classAggregateIDList,
					Operator.In);
				// Taken from the rows loaded before the delete, so the list of classes still
				// exists after the delete removes those rows.
				IEnumerable<long> containingClasses = deadObjs.Select(o => o.classid).Distinct();

				// Buckets are deleted before their aggregates so no bucket is left pointing at a
				// removed aggregate row.
				dataAccess.DeleteWVConfigurationObjectByIDList<rmclasstrigbucket>(rmclasstrigbucket.Columns.CLASTRIGGERID, deadObjs.Select(o => o.classtriggerid));
				dataAccess.DeleteWVConfigurationObjectByIDList<rmclasstrigger>(rmclasstrigger.Columns.CLASSTRIGGERID, classAggregateIDList);

				// Keep the sequence values for each remaining object current after deletes.
				foreach (long containerID in containingClasses)
				{
					RefreshAggregateSequenceIDs(containerID, dataAccess);
				}
			}
		}

		/// <summary>
		/// Renumbers the class's remaining aggregates as 1..n in their current sequenceid order.
		/// For example, with sequences 1, 3 and 4 left after a delete, the rows become 1, 2 and 3.
		/// Every row is written, even one whose value does not change.
		/// </summary>
		internal static void RefreshAggregateSequenceIDs(long classID, WVRepositoryDataAccess dataAccess)
		{
			var query = new DynamicQuery();
			query.Add(Select
				.From<rmclasstrigger>()
				.End);
			query.Add(Where
				.Column(rmclasstrigger.Columns.CLASSID).Equals.ConstantValue(classID)
				.End);
			// Every row already has the same classid, so only the sequenceid ordering below
			// affects the result.
			query.Add(Order.AscendingBy.Column(rmclasstrigger.Columns.CLASSID).End);
			query.Add(Order.AscendingBy.Column(rmclasstrigger.Columns.SEQUENCEID).End);

			var remainingObjs = dataAccess.GetWVConfigurationObjectByIDList<rmclasstrigger>(query, dataAccess.DataSourceName);

			// Overwrite the sequence of each known aggregate
			for (int targetIndex = 0; targetIndex < remainingObjs.Count(); targetIndex++)
			{
				// ElementAt and Count() run again on each pass through the loop. Unless the result
				// is already a list, the work grows as the square of the row count.
				rmclasstrigger updatedObj = remainingObjs.ElementAt(targetIndex);
				updatedObj.sequenceid = targetIndex + 1;
				dataAccess.UpdateWVConfigurationObject(updatedObj);
			}
		}

		public WVClassAggregateHandler(RepositoryItemAttribute attribute) : base(attribute)
		{
		}

		// The serialize method intentionally left as essentially a copy of base.
		// The code is retained since the primary missing function of the base
		// class is the ability to manipulate the serialized objects.  This currently
		// cannot be accomplished on RepositoryItemData since GenerateCJSON and GenerateMsgPack
		// are hard to override with their static and private methods, and which implementation
		// should be overridden.  This would decreate the code redundancy to add this logic to the
		// base, but means any logic to fix "bad" row data would still be required in the message
		// handlers (WVClassAggregate and WVClass).
		public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
		{
			var serItem = new RepositoryItemDataList(ItemType);

			// Build where clause from the serialization search criteria
			DynamicQuery where = BuildInitialSerializeWhereClause<rmclasstrigger>(context);

			DynamicQuery fkMatchingCriteria = new DynamicQuery();
			fkMatchingCriteria.Add(Select
				.From<rmclasstrigbucket>()
				.End);
			fkMatchingCriteria.Add(Order.AscendingBy.Column(rmclasstrigbucket.Columns.SEQUENCEID).End); // just for sanity's sake

			// Buckets are loaded once and grouped by aggregate ID, so the loop below needs no
			// extra query per aggregate.
			Dictionary<long, List<rmclasstrigbucket>> bucketsToSerialize = dataAccess.LoadRelatedDataObjects<rmclasstrigbucket>(rmclasstrigbucket.Columns.CLASTRIGGERID, fkMatchingCriteria);

			foreach (rmclasstrigger row in dataAccess.LoadAll2<rmclasstrigger>(where, dataAccess.DataSourceName))
			{
				try
				{
					// Make a serialized item and stick it in the dataset
					ServerRepositoryItemData serRow = new ServerRepositoryItemData(row.classtriggerid);
					serRow.AddDataObject(row);
					serRow.AddDataObjects(bucketsToSerialize, row.classtriggerid);
					serItem.AddItem(serRow);
				}
				catch (Exception e)
				{
					ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + row.classtriggerid);
					ConfigurationLog.Write(e);
					// The failure is logged with the aggregate ID and then rethrown, so one bad
					// row fails the whole serialization.
					throw;
				}
			}
			return serItem;
		}

		/// <summary>
		/// Used to check the ApplicationLockStatus table to ensure that the type of
		/// operation (Normal, ExclusiveUse, or Secure) is allowed when ran
		/// </summary>
		public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command,
			SaveContext context, RepositoryCommandData commandData)
		{
			//Check for duplicates
			if (command == RepositoryCommandType.AddClassAggregate || command == RepositoryCommandType.UpdateClassAggregate)
			{
				// For add and update, names must be unique among the aggregates of the same class.
				if (IsUniqueNameViolation<rmclasstrigger>(context, commandData, WVRepositoryItemType.Class, rmclasstrigger.Columns.CLASSID, null,
					out CommandValidationError error))
				{
					return error;
				}
			}

			IDataAccess dataAccess = context.GetDataAccess<IDataAccess>();
			if (command == RepositoryCommandType.DeleteClassAggregate)
			{
				// A delete command carries only the ID. The owning class is found from the stored
				// row. A missing ID or an unknown row falls through to the check below.
				long classAggregateId = commandData.GetProperty("ID", 0L);
				if (classAggregateId > 0)
				{
					rmclasstrigger rowToRemove = dataAccess.GetWVConfigurationObjectByID<rmclasstrigger>(rmclasstrigger.Columns.CLASSTRIGGERID, classAggregateId);
					if (rowToRemove != null)
					{
						return ApplicationLockValidation.ValidateClass(dataAccess, rowToRemove.classid);
					}
				}
			}

			// For add and update, the lock is checked against the class named in the incoming
			// object. If no object is given, nothing is checked and null is returned.
			rmclasstrigger updatedAggregate = commandData.GetDataObject<rmclasstrigger>();
			if (updatedAggregate != null)
			{
				long classId = updatedAggregate.classid;
				return ApplicationLockValidation.ValidateClass(dataAccess, classId);
			}
			return null;
		}

		public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command,
			SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
		{
			ExecuteCommandResults result = ExecuteCommandResults.None;

			var wvDataAccess = context.GetDataAccess<IDataAccess>();

			rmclasstrigger updatedAggObject = commandData.GetDataObject<rmclasstrigger>();
			IEnumerable<rmclasstrigbucket> updatedBucketList = commandData.GetDataObjects<rmclasstrigbucket>();
			if (updatedAggObject != null)
			{
				// IDs in the command may be placeholders for objects created in the same save.
				// These calls swap them for their allocated values before any row is written.
				updatedAggObject.classtriggerid = context.AllocateIDIfRequired(WVRepositoryItemType.ClassTriggerBucket, 0, updatedAggObject.classtriggerid);

				updatedAggObject.classid = context.AllocateIDIfRequired(WVRepositoryItemType.Class, 0, updatedAggObject.classid);
				updatedAggObject.sourceclassid = context.AllocateIDIfRequired(WVRepositoryItemType.Class, 0, updatedAggObject.sourceclassid);
				updatedAggObject.sourcefilterid = context.AllocateIDIfRequired(WVRepositoryItemType.Filter, 0, updatedAggObject.sourcefilterid);
				updatedAggObject.constraintsetid = context.AllocateIDIfRequired(WVRepositoryItemType.ConstraintSet, 0, updatedAggObject.constraintsetid);

				// A nasty trick...
				if (!string.IsNullOrEmpty(updatedAggObject.constraintaddress))
				{
					updatedAggObject.constraintaddress = WVUtilities.GetAttributeUpdatedDataAddress(updatedAggObject.constraintaddress, context);
				}

			}

			switch (command)
			{
				case RepositoryCommandType.AddClassAggregate:
					AddOrUpdateClassAggregate(updatedAggObject, updatedBucketList, wvDataAccess, context, false);
					break;

				case RepositoryCommandType.UpdateClassAggregate:
					AddOrUpdateClassAggregate(updatedAggObject, updatedBucketList, wvDataAccess, context, true);
					break;

				case RepositoryCommandType.DeleteClassAggregate:
					// The ID is mapped through the same ClassTriggerBucket allocation used for add
					// and update, so both paths resolve to the same aggregate ID.
					IEnumerable<long> classAggregateId = context.AllocateIDIfRequired(WVRepositoryItemType.ClassTriggerBucket, 0,
						commandData.GetProperty("ID", 0L)).AsEnumerable<long>();

					DeleteClassAggregates(classAggregateId, wvDataAccess);

					break;
			}
			return result;
		}

		private void AddOrUpdateClassAggregate(rmclasstrigger aggObject, IEnumerable<rmclasstrigbucket> buckets, IDataAccess dataAccess, SaveContext context, bool updating)
		{
			if (updating)
			{
				// On update the stored sequenceid is kept, so editing an aggregate never moves it
				// in the order.
				UpdateAllButSequence(dataAccess, aggObject);
			}
			else
			{
				// A new aggregate goes at the end of its class. For example, if the class's
				// highest sequence is 4, the new one gets 5.
				aggObject.sequenceid = dataAccess.GetMaximumSequenceId<rmclasstrigger>(rmclasstrigger.Columns.CLASSID, aggObject.classid) + 1;
				dataAccess.CreateWVConfigurationObject(aggObject);
			}

			// Buckets are kept only for constrained-input aggregates. Otherwise any stored buckets
			// are removed.
			if (aggObject.flags.IsFlagSet(AggregateFlags.ConstrainedInput))
			{
				UpdateBucketsForAggregate(aggObject, buckets, dataAccess, context, updating);
			}

			// Aggregate Buckets not used, wipe whatever might be there
			else
			{
				long triggerId = context.AllocateIDIfRequired(WVRepositoryItemType.ClassTriggerBucket, 0,
					aggObject.classtriggerid);

				dataAccess.DeleteWVConfigurationObject<rmclasstrigbucket>(rmclasstrigbucket.Columns.CLASTRIGGERID, triggerId);
			}
		}

		/// <summary>
		/// Syncs stored buckets to the incoming list. Buckets missing from the list are deleted,
		/// known IDs are updated, and others are created. When checkForExisting is false, every
		/// bucket is treated as new.
		/// </summary>
		private void UpdateBucketsForAggregate(rmclasstrigger updatedAggObject, IEnumerable<rmclasstrigbucket> updatedBucketList, IDataAccess dataAccess, SaveContext context, bool checkForExisting)
		{
			IEnumerable<rmclasstrigbucket> currentBuckets = Enumerable.Empty<rmclasstrigbucket>();
			updatedAggObject.classtriggerid = context.AllocateIDIfRequired(WVRepositoryItemType.ClassTriggerBucket, 0,
				updatedAggObject.classtriggerid);

			if (checkForExisting)
			{

				currentBuckets = dataAccess.GetWVConfigurationObjectByIDList<rmclasstrigbucket>(rmclasstrigbucket.Columns.CLASTRIGGERID, updatedAggObject.classtriggerid);

				// If the incoming list is empty, every current bucket is deleted.
				IEnumerable<long> bucketsToDelete = currentBuckets.Where(o =>
					!updatedBucketList.Any(o2 => o2.classtrigbucketid == o.classtrigbucketid))
				.Select(o => o.classtrigbucketid);

				if (bucketsToDelete.HasItems())
				{
					dataAccess.DeleteWVConfigurationObjectByIDList<rmclasstrigbucket>(rmclasstrigbucket.Columns.CLASSTRIGBUCKETID, bucketsToDelete);
				}
			}

			foreach (rmclasstrigbucket potentiallyNewBucket in updatedBucketList)
			{
				// Matching uses the incoming ID before any allocation, so a placeholder ID never
				// matches a stored bucket.
				bool isNew = !currentBuckets.Any(o => o.classtrigbucketid == potentiallyNewBucket.classtrigbucketid);

				// Each bucket is repointed at the resolved aggregate ID, which covers an aggregate
				// that was created in this same save.
				potentiallyNewBucket.clastriggerid = updatedAggObject.classtriggerid;
				if (isNew)
				{
					// This code works to refresh the ID for a New Bucket
					potentiallyNewBucket.classtrigbucketid = context.AllocateIDIfRequired(WVRepositoryItemType.ClassTriggerBucketValues, 0,
						potentiallyNewBucket.classtrigbucketid);

					dataAccess.CreateWVConfigurationObject(potentiallyNewBucket);
				}
				else
				{
					dataAccess.UpdateWVConfigurationObject(potentiallyNewBucket);
				}

			}
		}

		private void UpdateAllButSequence(IDataAccess dataAccess, rmclasstrigger aggObject)
		{
			// Every column except sequenceid is written, which leaves the aggregate's position
			// unchanged.
			string[] columnsToUpdate = aggObject.ColumnValues.Where(o => !string.Equals(o.ColumnName, rmclasstrigger.Columns.SEQUENCEID))
				.Select(o => o.ColumnName).ToArray();

			dataAccess.UpdateWVConfigurationObjectLegacy(aggObject, (WhereClause)null, columnsToUpdate);
		}
	}
}
