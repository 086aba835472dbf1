/*
 * Reads and updates physical platter rows identified by disk group, logical platter and physical
 * platter numbers. Lookups build WhereClause and OrderClause objects for the base data operation,
 * while the space counter uses a static update query so the addition happens inside the database.
 * GetUncommittedPlatter tries physical platter 1 first and falls back to the platters of that
 * logical platter in disk search order, throwing PlatterException when none is uncommitted.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.DataAccess
{
	[ExcludeFromCodeCoverage]
	public class PhysicalPlatterDataAccess : DataAccessBase, IPhysicalPlatterDataAccess
	{
		public PhysicalPlatterDataAccess(string datasourcename) : base(datasourcename)
		{
		}
		#region facility
		public PhysicalPlatterList GetPlattersForDiskgroup(long diskgroupId, long logicalPlatterId)
		{
			var where = new WhereClause();
			where.Add(physicalplatter.Columns.LOGICALPLATTERNUM, logicalPlatterId);
			where.Add(physicalplatter.Columns.DISKGROUPNUM, diskgroupId);

			var order = new OrderClause();
			// Platters are returned in DISKSEARCHORDER, the order the uncommitted search in
			// GetUncommittedPlatter walks.
			order.Add(physicalplatter.Columns.DISKSEARCHORDER);

			return NewDataOperation().SelectList<PhysicalPlatterList>(where, order);
		}

		public PhysicalPlatter GetPlatter(long diskgroupId, long logicalPlatterId, long physicalplatterId)
		{
			var where = new WhereClause();
			where.Add(physicalplatter.Columns.DISKGROUPNUM, diskgroupId);
			where.Add(physicalplatter.Columns.LOGICALPLATTERNUM, logicalPlatterId);
			where.Add(physicalplatter.Columns.PHYSICALPLATTERNUM, physicalplatterId);

			return NewDataOperation().Select<PhysicalPlatter>(where);
		}

		/// <summary>
		/// Refreshes a Physical Platter
		/// </summary>
		public PhysicalPlatter Refresh(PhysicalPlatter platter)
		{
			var where = new WhereClause();
			where.Add(physicalplatter.Columns.DISKGROUPNUM, platter.DiskgroupId);
			where.Add(physicalplatter.Columns.LOGICALPLATTERNUM, platter.LogicalPlatterId);
			where.Add(physicalplatter.Columns.PHYSICALPLATTERNUM, platter.ID);
			// The result is a fresh select on the platter's key; the argument is not written to
			// here, so callers should use the returned instance.
			return NewDataOperation().Select<PhysicalPlatter>(where);
		}

		public void UpdatePhysicalPlatter(PhysicalPlatter physicalPlatter)
		{
			var where = new WhereClause();
			where.Add(physicalplatter.Columns.DISKGROUPNUM, physicalPlatter.DiskgroupId);
			where.Add(physicalplatter.Columns.LOGICALPLATTERNUM, physicalPlatter.LogicalPlatterId);
			where.Add(physicalplatter.Columns.PHYSICALPLATTERNUM, physicalPlatter.ID);
			// The where clause holds the full three-part key, so only this one platter row is
			// written.
			NewDataOperation().Update(physicalPlatter, where);
		}

		/// <summary>
		///     Updates the database by incrementally adding the provided data space to the used space of the physical platter.
		/// </summary>
		/// <param name="physicalPlatter">physical platter that we wish to update</param>
		/// <param name="sizeKB">incremental space which is to be added in kilobyte</param>
		public bool IncrementalAddSpaceUsed(PhysicalPlatter physicalPlatter, long sizeKB)
		{
			// SPACEUSED grows by sizeKB inside the database, e.g. 1000 plus 250 gives 1250, with
			// no read first; false means no row matched the key.
			return _incrementalAddSpace.Execute(NewDataOperation(), new object[] { sizeKB, physicalPlatter.DiskgroupId, physicalPlatter.LogicalPlatterId, physicalPlatter.ID }) > 0L;
		}

		/// <summary>
		/// If there's an Uncommitted platter, get it. Otherwise, throw an exception.
		/// </summary>
		public PhysicalPlatter GetUncommittedPlatter(long diskgroupId, long logicalPlatterId)
		{
			// Physical platter 1 is checked first so the common case needs a single-row select.
			PhysicalPlatter platter = GetPlatter(diskgroupId, logicalPlatterId, 1L);
			if (platter != null && platter.IsUncommitted)
			{
				return platter;
			}
			PhysicalPlatterList platterList = GetPlattersForDiskgroup(diskgroupId, logicalPlatterId);
			if (platterList != null)
			{
				// Only reached when platter 1 is missing or committed.
				platter = platterList.FindUncommitted();
				if (platter != null)
				{
					return platter;
				}
			}
			// The exception reports 1 as the physical platter number even when the fallback list
			// was searched.
			throw new PlatterException(string.Format("Uncommitted platter not found for {0}:{1}", diskgroupId, logicalPlatterId), diskgroupId, logicalPlatterId, 1L);
		}

		#endregion

		/// <summary>
		/// The increment is the first placeholder, followed by the key triple, matching the
		/// argument order in IncrementalAddSpaceUsed.
		/// </summary>
		private static IModifierQuery<physicalplatter> _incrementalAddSpace =
			Meldanix.Data.Update<physicalplatter>
				.Set.Column(physicalplatter.Columns.SPACEUSED).Equals.ThisColumn.Plus.Value
				.Where.Column(physicalplatter.Columns.DISKGROUPNUM).Equals.Value
					.And.Column(physicalplatter.Columns.LOGICALPLATTERNUM).Equals.Value
					.And.Column(physicalplatter.Columns.PHYSICALPLATTERNUM).Equals.Value
			.EndQuery;
	}
}
