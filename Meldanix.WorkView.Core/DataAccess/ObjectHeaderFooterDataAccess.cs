/*
 * Reads every header/footer definition row of a data source and has the helper factory turn each
 * into a header/footer object. The query and mapping go through the injected command data access,
 * which is passed the CLASSID and SEQUENCEID columns. The lambda captures the data source name for
 * each object it builds.
 */
namespace Meldanix.WorkView.Core.DataAccess
{
	using Meldanix.Common;
	using FenteLor;
	using Meldanix.WorkView.Data;
	using Data;
	using Meldanix.Common.Core;
	using Meldanix.Data.StaticQuery;
	using Meldanix.WorkView.Services;

	/// <summary>
	/// Inherits DataAccessBase, yet runs its one query through the injected command data access
	/// kept in its own field.
	/// </summary>
	internal class ObjectHeaderFooterDataAccess : DataAccessBase, IObjectHeaderFooterDataAccess
	{
        private readonly IDBCommandDataAccess _dbCommandDataAccess;
		private readonly IHelperObjectFactory _helperObjectFactory; 

		public ObjectHeaderFooterDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
		{
			_dbCommandDataAccess = dbCommandDataAccess;
			_helperObjectFactory = helperObjectFactory;
		}

		public ICoreObjectList<IObjectHeaderFooter> GetHeaderFooters(string dataSourceName)
		{
		    return _dbCommandDataAccess.GetDataObjects<IObjectHeaderFooter, rmobjheadfoot>(dataSourceName, aggObj => _helperObjectFactory.CreateObjectHeaderFooter(dataSourceName, aggObj.GetDataObject<rmobjheadfoot>()),
				rmobjheadfoot.Columns.CLASSID, rmobjheadfoot.Columns.SEQUENCEID);
		}
	}
}
