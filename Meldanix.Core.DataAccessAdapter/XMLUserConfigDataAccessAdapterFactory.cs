/*
 * Creates XML user config adapters from a Session or a data source name. The default overloads
 * build both a data context and an xmluserconfigblob blob store from the same data source name,
 * taking the blob store from BlobDataAccessFactory.Instance. The other overloads accept both
 * dependencies from the caller.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.XMLUserConfig.Data;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
  public class XMLUserConfigDataAccessAdapterFactory : IXMLUserConfigDataAccessFactory
  {
    public IXMLUserConfigDataAccess Create(Session session)
    {
      return Create(session, XMLUserConfigDataContext.Create(session.DataSourceName),BlobDataAccessFactory.Instance.Create<xmluserconfigblob>(session.DataSourceName));
    }

    /// <summary>
    /// The blobCache argument becomes the blob store through which the adapter reads, inserts and
    /// updates settings file contents.
    /// </summary>
    public IXMLUserConfigDataAccess Create(Session session, IXMLUserConfigDataContext context, IBlobDataAccess<xmluserconfigblob> blobCache)
    {
      return new XMLUserConfigDataAccessAdapter(session, context, blobCache);
    }

    public IXMLUserConfigDataAccess Create(string dataSourceName)
    {
      return Create(dataSourceName, XMLUserConfigDataContext.Create(dataSourceName),BlobDataAccessFactory.Instance.Create<xmluserconfigblob>(dataSourceName));
    }

    public IXMLUserConfigDataAccess Create(string dataSourceName, IXMLUserConfigDataContext context, IBlobDataAccess<xmluserconfigblob> blobCache)
    {
      return new XMLUserConfigDataAccessAdapter(dataSourceName, context, blobCache);
    }
  }
}
