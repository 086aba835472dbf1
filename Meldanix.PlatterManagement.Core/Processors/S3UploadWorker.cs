/*
 * Holds a cloned session context, with the logger and the data accesses taken from that clone.
 */
using Meldanix.Common.Core;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors
{
  internal class S3UploadWorker
  {
    public IPMSessionContext Context { get; private set; }
    public IPMLogger Logger { get; private set; }
    public IReplicationDataAccess JobUpdaterDataAccess { get; private set; }
    public IObjectStorageDataAccess S3DataAccess { get; private set; }
    
    public S3UploadWorker(IPMSessionContext context)
    {
      // Every member below is read from the clone, not from the caller's context.
      Context = context.Clone();

      Logger = Context.Logger;
      JobUpdaterDataAccess = Context.Factory.GetCloudReplicationDataAccess();
      S3DataAccess = Context.Factory.GetObjectStorageDataAccess();
    }
  }
}
