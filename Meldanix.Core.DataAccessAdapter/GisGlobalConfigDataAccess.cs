/*
 * Gives read access to the GIS global configuration record. The factory builds or accepts an
 * IGisGlobalConfigContext, and the adapter converts the gisglobalconfig row that context returns
 * into a GisGlobalConfig. Adapters built from a session carry both the session and its data source
 * name into the conversion. Adapters built from a name alone carry only the name.
 */
using Meldanix.Core.Data;
using Meldanix.Core.GIS.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class GisGlobalConfigDataAccessAdapterFactory : IGisGlobalConfigDataAccessFactory
  {
    public IGisGlobalConfigDataAccess Create(Session session)
    {
      // The session's data source name selects the database the new context reads.
      return Create(session, GisGlobalConfigContext.Create(session.DataSourceName));
    }

    public IGisGlobalConfigDataAccess Create(Session session, IGisGlobalConfigContext context)
    {
      return new GisGlobalConfigDataAccessAdapter(session, context);
    }

    public IGisGlobalConfigDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, GisGlobalConfigContext.Create(dataSourceName));
    }

    public IGisGlobalConfigDataAccess Create(string dataSourceName, IGisGlobalConfigContext context)
    {
      return new GisGlobalConfigDataAccessAdapter(dataSourceName, context);
    }
  }
  
  internal class GisGlobalConfigDataAccessAdapter : IGisGlobalConfigDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private IGisGlobalConfigContext _context;
    
    internal GisGlobalConfigDataAccessAdapter(Session session, IGisGlobalConfigContext context)
    {
      this._dataSourceName = session.DataSourceName;
      this._session = session;
      this._context = context;
    }

    /// <summary>
    /// Built this way, _session stays null and reaches the conversion as null.
    /// </summary>
    internal GisGlobalConfigDataAccessAdapter(string dataSourceName, IGisGlobalConfigContext context)
    {
      this._dataSourceName = dataSourceName;
      this._context = context;
    }
    
    public GisGlobalConfig GetGisGlobalConfig() 
    {
      gisglobalconfig schemaItem = _context.GetGisGlobalConfig();	 
      // When the context returns no row, the method returns null instead of converting.
      return schemaItem?.ConvertTo<gisglobalconfig, GisGlobalConfig>(_dataSourceName, _session);
    }
  }
}
