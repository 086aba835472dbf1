/*
 * Wraps one sub-filter constraint row: each property reads or writes a column of the schema row,
 * and the operator, connector and grouping enums are cast to and from the stored long values. The
 * two address setters check their input before storing it, while the Named getters convert on
 * every read through ProviderAccess, which comes from the helper passed to the internal
 * constructor.
 */
using Schema = FenteLor;
using System;

using Meldanix.Data;
using Meldanix.Unity;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.Common;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
  /// <summary>
  /// Constraint row for a sub-filter; both dotted addresses are stored in numeric form and shown in
  /// named form through the Named properties.
  /// </summary>
  public class SubFilterConstraint : BasicDataObjectContainer<Schema.rmsubfilterconstraint>, ISubFilterConstraint
  {
    /// <summary>
    /// Set once in the constructor; the Named getters depend on it for address conversion.
    /// </summary>
    private IDataObjectHelper _dataObjectHelper;

    private IProviderAccess ProviderAccess
    {
      get { return _dataObjectHelper.ProviderAccess; }
    }

    #region CTOR and BrethrenCTORs
    internal SubFilterConstraint(string dataSourceName, Schema.rmsubfilterconstraint dataObject, IDataObjectHelper dataObjectHelper)
      : base(dataObject)
    {
      // A blank name is rejected because the Named getters pass DataSourceName to the address
      // conversion.
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      DataSourceName = dataSourceName;
      _dataObjectHelper = dataObjectHelper;
    }
    #endregion

    #region DataSourceName implementation
    public string DataSourceName
    {
      get;
      private set;
    }
    [DatabaseColumn("subfilterconstraintid")]
    public long ID
    {
      get { return DataObject.subfilterconstraintid; }
      set { DataObject.subfilterconstraintid = value; }
    }
    [DatabaseColumn("subfilterid")]
    public long SubFilterID
    {
      get { return DataObject.subfilterid; }
      set { DataObject.subfilterid = value; }
    }
    [DatabaseColumn("rmoperator")]
    public wvOperator Operator
    {
      // The stored number is cast directly, so a value with no matching wvOperator member passes
      // through unnamed instead of failing.
      get { return (wvOperator)DataObject.rmoperator; }
      // Convert.ToInt64 stores the enum's underlying numeric value.
      set { DataObject.rmoperator = Convert.ToInt64(value); }
    }
    [DatabaseColumn("valuedataaddress")]
    public string ValueDottedAddress
    {
      get { return DataObject.valuedataaddress; }
      set
      {
        // Named addresses are rejected so the database only ever holds numeric addresses; convert
        // names before assigning.
        if (WorkViewUtility.IsNamedDotAddress(value))
        {
          throw new InvalidOperationException("The dotted address stored to the database must be a numeric dotted address.");
        }

        DataObject.valuedataaddress = value;
      }
    }
    public string NamedValueDottedAddress
    {
      get
      {
        // Converts the stored numeric address to names on each read, which goes through
        // ProviderAccess.
        return WorkViewUtility.ConvertToNamedDottedAddress(ProviderAccess, DataSourceName, DataObject.valuedataaddress);
      }
    }
    [DatabaseColumn("mappeddataaddress")]
    public string MappedDottedAddress
    {
      get { return DataObject.mappeddataaddress; }
      set
      {
        // Same rule as ValueDottedAddress: a named address throws and leaves the stored value
        // unchanged.
        if (WorkViewUtility.IsNamedDotAddress(value))
        {
          throw new InvalidOperationException("The dotted address stored to the database must be a numeric dotted address.");
        }

        DataObject.mappeddataaddress = value;
      }
    }
    public string NamedMappedDottedAddress
    {
      get
      {
        // Nothing is cached, so each read converts again and reflects the current stored address.
        return WorkViewUtility.ConvertToNamedDottedAddress(ProviderAccess, DataSourceName, DataObject.mappeddataaddress);
      }
    }
    [DatabaseColumn("connectorflags")]
    public wvConnector Connector
    {
      // Cast without validation, so any combination of stored bits comes back as is.
      get { return (wvConnector)DataObject.connectorflags; }
      set { DataObject.connectorflags = Convert.ToInt64(value); }
    }
    [DatabaseColumn("groupingflags")]
    public wvGrouping Grouping
    {
      get { return (wvGrouping)DataObject.groupingflags; }
      set { DataObject.groupingflags = Convert.ToInt64(value); }
    }
    #endregion
  }
}
