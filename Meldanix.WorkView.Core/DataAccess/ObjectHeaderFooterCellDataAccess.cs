/*
 * Loads all header/footer cell rows of a data source and turns each one into a cell object through
 * the helper factory. The shared command data access runs the query and applies a mapping lambda
 * that captures the data source name, so each cell is created for that source. Both dependencies
 * are stored exactly as passed in, with no null checks.
 */
namespace Meldanix.WorkView.Core.DataAccess
{
	using System;
	using Meldanix.Common;
	using FenteLor;
	using Meldanix.WorkView.Data;
	using Meldanix.Common.Core;
	using Meldanix.Data.StaticQuery;
	using Meldanix.WorkView.Services;

	internal class ObjectHeaderFooterCellDataAccess : IObjectHeaderFooterCellDataAccess
	{
		private readonly IDBCommandDataAccess _dbCommandDataAccess;
		private readonly IHelperObjectFactory _helperObjectFactory; 

        public ObjectHeaderFooterCellDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
		{
			_dbCommandDataAccess = dbCommandDataAccess;
			_helperObjectFactory = helperObjectFactory;
		}

	    public ICoreObjectList<IObjectHeaderFooterCell> GetAllCells(string dataSourceName)
	    {
	        // Each row is turned into a cell by the factory, which gets the data source name
	        // captured here along with the row's rmobjheadfootcell part.
	        Func<AggregateDataObject, IObjectHeaderFooterCell> mappingFunction = aggObj => _helperObjectFactory.CreateObjectHeaderFooterCell(dataSourceName, aggObj.GetDataObject<rmobjheadfootcell>());
	        return _dbCommandDataAccess.GetDataObjects<IObjectHeaderFooterCell, rmobjheadfootcell>(dataSourceName, mappingFunction, rmobjheadfootcell.Columns.OBJHEADFOOTID);
	    }
	}
}
