/*
 * Exposes plan role rows with ID, name and sequence, and a list that is loaded per data source
 * through PlanReviewDataAccess and fetched under CacheKey.PlanReviewRoles.
 */
using System.Xml.Serialization;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
	[ElementClass]
	public class PlanRole : CoreDataObjectContainerDataSourceBased<eplanrole>
	{
		[ElementField]
		public long ID
		{
			get { return base.dataObject.eprolenum; }
			set { base.dataObject.eprolenum = value; }
		}

		[ElementField]
		public string Name
		{
			get { return base.dataObject.eprolename; }
			set { base.dataObject.eprolename = value; }
		}

		[ElementField]
		public long Sequence
		{
			get { return base.dataObject.seqnum; }
			set { base.dataObject.seqnum = value; }
		}
	}

	[ElementClass]
	public class PlanRoleList : DataObjectList<PlanRole>
	{
		private static PlanRoleList LoadRoles(string datasourcename)
		{
			PlanReviewDataAccess readAccess = new PlanReviewDataAccess(datasourcename);

			return readAccess.GetPlanRoles();
		}

		/// <summary>
		/// Goes through CoreUtility.GetDatasourceCollection with the static loader, which calls
		/// LoadRoles for the named data source when the collection is needed.
		/// </summary>
		public static PlanRoleList GetCachedList(string datasourcename)
		{
			return CoreUtility.GetDatasourceCollection<PlanRoleList>(datasourcename, _rolesLoader, CacheKey.PlanReviewRoles);
		}

		/// <summary>
		/// Static field initializers run before any static method executes, so the loader is ready
		/// even though it is declared last.
		/// </summary>
		private static DatasourceLoader<PlanRoleList> _rolesLoader = new DatasourceLoader<PlanRoleList>(LoadRoles);
	}
}
