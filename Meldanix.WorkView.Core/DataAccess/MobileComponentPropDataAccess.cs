/*
 * Reads mobile component property records from a named data source. Lists go through the command
 * data access, which converts each row with a factory delegate. The two single-value lookups run
 * their own query on a new database context and read the value column of the first matching row.
 * One lookup parses that value as a class ID; the other returns it as text for any requested
 * property.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.WorkView.Data;

using System.Linq;
using Meldanix.WorkView.Services;
using Schema = FenteLor;

namespace Meldanix.WorkView.Core.DataAccess
{
	class MobileComponentPropDataAccess : DataAccessBase, IMobileComponentPropDataAccess
	{
		
		private readonly IDBCommandDataAccess _dbCommandDataAccess;
		private readonly IHelperObjectFactory _helperObjectFactory;

		#region Field

		/// <summary>
		/// The property is fixed to MobileComponentProperty.ClassIDs in the query, so callers
		/// supply only the component ID.
		/// </summary>
		private Meldanix.Data.StaticQuery.IQuery _getClassIdFromComponent = Meldanix.Data.StaticQuery.Select.From<Schema.rmmobilecomponentprop>()
																		.Where.Column(Schema.rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
																		.Equals.Value
																		.And.Column(Schema.rmmobilecomponentprop.Columns.COMPONENTPROPERTY)
																		.Equals.ConstantValue(MobileComponentProperty.ClassIDs).EndQuery;

		/// <summary>
		/// Takes two values in order: the component ID, then the property code.
		/// </summary>
		private Meldanix.Data.StaticQuery.IQuery _getComponentPropertyFromComponentAndComponentProperty =
			Meldanix.Data.StaticQuery.Select.From<Schema.rmmobilecomponentprop>()
				.Where.Column(Schema.rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
				.Equals.Value
				.And.Column(Schema.rmmobilecomponentprop.Columns.COMPONENTPROPERTY)
				.Equals.Value.
				EndQuery;

		private Meldanix.Data.StaticQuery.IQuery _getMobileComponentPropByComponentId =
			Meldanix.Data.StaticQuery.Select.From<Schema.rmmobilecomponentprop>()
				.Where.Column(Schema.rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
				.Equals.Value
				.EndQuery;

		#endregion Field

		#region Constructors

		/// <summary>
		/// Creates an instance of <see cref="MobileComponentPropDataAccess"/>.
		/// </summary>
		public MobileComponentPropDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
		{
			_dbCommandDataAccess = dbCommandDataAccess;
			_helperObjectFactory = helperObjectFactory;
		}

		#endregion //Constructors

    #region Methods

    /// <summary>
    /// Get all <see cref="Meldanix.WorkView.IMobileComponentProp"/> objects ordered by Id.
    /// </summary>
    public ICoreObjectList<IMobileComponentProp> GetMobileComponentProps(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // Each aggregate row is unwrapped to its rmmobilecomponentprop object and built by the
      // helper factory.
      Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileComponentProp> mobileComponentPropFunc = aggObj => _helperObjectFactory.CreateMobileComponentProp(dataSourceName, aggObj.GetDataObject<Schema.rmmobilecomponentprop>());

      return _dbCommandDataAccess.GetDataObjects<IMobileComponentProp, Schema.rmmobilecomponentprop>(dataSourceName, mobileComponentPropFunc, Schema.rmmobilecomponentprop.Columns.MOBILECOMPPROPID);
    }

    public long GetClassIdFromComponent(string dataSourceName,long mobileComponentId)
		{
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Stays 0 when no row matches, when the row yields no schema object, or when its value
			// does not parse as a long.
			long klassId = 0;
			var  dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getClassIdFromComponent, mobileComponentId).FirstOrDefault();

			if (dataObj != null)
			{
				Schema.rmmobilecomponentprop dObj =dataObj.GetDataObject<Schema.rmmobilecomponentprop>();
        
        if (dObj != null)
        {
          // TryParse sets klassId to 0 on failure, so "42" gives 42 while "abc" gives 0; its
          // return value can be ignored because a failure already leaves the default.
          long.TryParse(dObj.value, out klassId);
        }
			}

			return klassId;
		}

    /// <summary>
    /// Gets a Component Property from table based on the mobile component ID and component property
    /// </summary>
    /// <param name="componentProperty">a value indicating the property to retrieve</param>
    public string GetComponentPropertyFromComponentAndComponentProperty(string dataSourceName, long mobileComponentId, ComponentProperty componentProperty)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      string propertyValue = null;

      // The enum is cast to int to fill the COMPONENTPROPERTY slot after the component ID.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getComponentPropertyFromComponentAndComponentProperty, 
        mobileComponentId, (int)componentProperty).FirstOrDefault();

      if (dataObj != null)
      {
        Schema.rmmobilecomponentprop dObj = dataObj.GetDataObject<Schema.rmmobilecomponentprop>();
        // A matching row whose value column is null also returns null, so a null result does not
        // by itself mean the row is missing.
        propertyValue = dObj.value;
      }

      return propertyValue;
    }

    /// <summary>
    ///  Gets MobileComponentProps objects from a Mobile Component ID on an List Component
    /// </summary>
    /// <param name="dataSourceName"> the Data Source </param>
    /// <param name="mobileComponentId"> the id of a List Component on a Mobile App </param>
    /// <returns> ICoreObjectList </returns>
    public ICoreObjectList<IMobileComponentProp> GetMobileComponentPropByComponentId(string dataSourceName, long mobileComponentId)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileComponentProp> mobileComponentPropFunc = aggObj => _helperObjectFactory.CreateMobileComponentProp(dataSourceName, aggObj.GetDataObject<Schema.rmmobilecomponentprop>());

      // Rows are filtered only by MOBILECOMPONENTID, so every property of that component is
      // returned, not a single property type.
      return _dbCommandDataAccess.GetDataObjects<IMobileComponentProp>(dataSourceName, 
        _getMobileComponentPropByComponentId, mobileComponentPropFunc, mobileComponentId);
    }

		#endregion Methods
	}
}
