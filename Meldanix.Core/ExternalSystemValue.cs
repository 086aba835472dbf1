/*
 * Wraps one external system value row, exposing its name, value and system number read-only; Name
 * repeats MappedName for lookup by name.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core
{
  /// <summary>
  /// Class to represent an External System Value.
  /// </summary>
  public class ExternalSystemValue : DataObjectContainer<extsystemvalues>, IDataIndexedByName, ICoreObjectIndexedByName
  {
    private string _dataSourceName = null;

    /// <summary>
    /// Marked obsolete as an error, so any code calling it fails to compile.
    /// </summary>
    [Obsolete("Do not use", true)]
    public ExternalSystemValue() 
      : base() 
    {
    }

    internal ExternalSystemValue(string dsn, extsystemvalues esv)
    {
      _dataSourceName = dsn;
      this.dataObject = esv;
    }

    public string MappedName => dataObject.extsysvalname;

    public string MappedValue => dataObject.extsysvalvalue;

    public long SystemID => dataObject.extsystemnum;

    public string Name => dataObject.extsysvalname;

  }

}
