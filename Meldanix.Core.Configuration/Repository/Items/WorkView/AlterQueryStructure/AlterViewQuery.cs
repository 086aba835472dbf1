using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using System.Linq;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure
{
  /// <summary>
  /// The AlterQuery that the object instance view queries are derived from
  /// </summary>
  public class AlterViewQuery : AlterQuery
  {
    private IAttribute[] _baseAttributes;
    private IClassProperties _wvBaseClass;
    private string _dataSourceName;

    #region ConstructorAndProperties

    /// <summary>
    /// This constructor will include in the final query the INITIAL attributes passed through the
    /// "baseAttributes" parameter.
    /// </summary>
    internal AlterViewQuery(IClassProperties wvBaseClass, IAttribute[] baseAttributes, string dataSourceName) :
      base(dataSourceName)
    {
      this._wvBaseClass = wvBaseClass;
      this._baseAttributes = baseAttributes;
      this._dataSourceName = dataSourceName;
    }

    internal IClassProperties BaseClass
    {
      get
      {
        return _wvBaseClass;
      }
    }

    protected internal IAttribute[] BaseAttributes
    {
      get
      {
        return _baseAttributes;
      }
    }

    #endregion

  }
}
