/*
 * Reads partials and partial attributes from a named data source. The constructor builds four
 * queries, and each Get method opens a new database context and runs one of them. Partial rows are
 * wrapped as Partial with the data source name and the data object helper. Attribute rows become
 * PartialAttribute built from the data object alone. List methods return an empty list when there
 * are no rows, and the by-id methods return null when nothing matches.
 */
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView.Core.DataAccess
{
	internal class PartialDataAccess : DataAccessBase, IPartialDataAccess, IPartialAttributeDataAccess
	{
		private readonly IDataObjectHelper _dataObjectHelper;
		private IQuery _getAllPartials;
		private IQuery _getPartialByID;
		private IQuery _getAllPartialAttributes;
		private IQuery _getPartialAttributeByID;

		#region CTOR
		public PartialDataAccess(IDataObjectHelper dataObjectHelper)
		{
			// Every query selects all columns; the by-id variants have one Value slot, bound to
			// the id.
			_getAllPartials = Select.Columns(rmpartial.Columns.All)
				.From<rmpartial>()
				.EndQuery;
			_getPartialByID = Select.Columns(rmpartial.Columns.All)
				.From<rmpartial>()
				.Where.Column(rmpartial.Columns.PARTIALID).Equals.Value
				.EndQuery;
			_getAllPartialAttributes = Select.Columns(rmpartialattribute.Columns.All)
				.From<rmpartialattribute>()
				.EndQuery;
			_getPartialAttributeByID = Select.Columns(rmpartialattribute.Columns.All)
				.From<rmpartialattribute>()
				.Where.Column(rmpartialattribute.Columns.PARTIALATTRIBUTEID).Equals.Value
				.EndQuery;

			Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
			_dataObjectHelper = dataObjectHelper;
		}
		#endregion

		#region IPartialDataAccess Functions
		public ICoreObjectList<IPartial> GetPartials(string dataSourceName)
		{
			var dbContext = GetNewDatabaseContext(dataSourceName);
			// Filled row by row in query order; it stays empty when the table has no rows.
			CoreObjectList<IPartial> partials = new CoreObjectList<IPartial>();
			foreach (var aggObj in dbContext.Execute(_getAllPartials))
			{
				partials.Add(new Partial(dataSourceName, aggObj.GetDataObject<rmpartial>(), _dataObjectHelper));
			}
			return partials;
		}

		public IPartial GetPartialByID(string dataSourceName, long partialID)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var dbContext = GetNewDatabaseContext(dataSourceName);
			// Only the first matching row is used, and no match yields null.
			var aggObj = dbContext.Execute(_getPartialByID, partialID).FirstOrDefault();
			if (aggObj == null)
			{
				return null;
			}
			return new Partial(dataSourceName, aggObj.GetDataObject<rmpartial>(), _dataObjectHelper);
		}
		#endregion

		#region IPartialAttributeDataAccess Functions
		public ICoreObjectList<IPartialAttribute> GetPartialAttributes(string dataSourceName)
		{
			var dbContext = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IPartialAttribute> partialAttributes = new CoreObjectList<IPartialAttribute>();
			// Unlike partials, attributes receive neither the data source name nor the helper.
			foreach (var aggObj in dbContext.Execute(_getAllPartialAttributes))
			{
				partialAttributes.Add(new PartialAttribute(aggObj.GetDataObject<rmpartialattribute>()));
			}
			return partialAttributes;
		}

		/// <summary>
		/// This is an explicit interface implementation, so callers holding a PartialDataAccess
		/// must go through IPartialAttributeDataAccess to call it.
		/// </summary>
		IPartialAttribute IPartialAttributeDataAccess.GetPartialAttributeByID(string dataSourceName, long partialAttributeID)
		{
			Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var dbContext = GetNewDatabaseContext(dataSourceName);
			var aggObj = dbContext.Execute(_getPartialAttributeByID, partialAttributeID).FirstOrDefault();
			if (aggObj == null)
			{
				return null;
			}
			return new PartialAttribute(aggObj.GetDataObject<rmpartialattribute>());
		}
		#endregion
	}
}
