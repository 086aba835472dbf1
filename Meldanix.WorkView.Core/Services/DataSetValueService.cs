/*
 * Builds an in-memory data set value record from the given ID, text, data set ID and sequence
 * number and wraps it in a DataSetValue, without writing anything to the database.
 */
using FenteLor;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	/// <inheritdoc/>
	/// <exclude/>
	internal class DataSetValueService : IDataSetValueService
	{
		private readonly Meldanix.WorkView.IDataObjectHelper _dataObjectHelper;

		public DataSetValueService(Meldanix.WorkView.IDataObjectHelper dataObjectHelper)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			_dataObjectHelper = dataObjectHelper;
		}		

		public IDataSetValue CreateInstance(string dataSourceName, long id, string value, long dataSetId, long sequenceId)
		{
			rmdatasetvalue dbObject = new rmdatasetvalue()
			{
				dsvalueid = id,
				datavalue = value,
				datasetid = dataSetId,
				sequenceid = sequenceId
			};

			return new Meldanix.WorkView.Core.DataSetValue(dbObject);
		}
	}
}
