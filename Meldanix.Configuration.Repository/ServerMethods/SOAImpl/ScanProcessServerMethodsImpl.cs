/*
 * Exposes scan-process operations as named server requests. Each method builds a request carrying
 * the scan process ID, sends it through the shared ServerMethodsImpl, and reads one key from the
 * response. Locking and releasing are separate server calls. The query and publish methods call
 * Validate on the response before reading their result key.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Server;
using Meldanix.Public;
using Meldanix.Types;
using System;

namespace Meldanix.Configuration.Repository.ServerMethods.SOAImpl
{
  public class ScanProcessServerMethodsImpl : IScanProcessServerMethods
  {
    private AppServerConnection _connection;
    /// <summary>
    /// Every request in this class is executed through this object.
    /// </summary>
    private ServerMethodsImpl _serverMethods;

    internal ScanProcessServerMethodsImpl(
      AppServerConnection connection,
      ServerMethodsImpl serverMethods)
    {
      _connection = connection;
      _serverMethods = serverMethods;
    }

    #region IScanProcessServerMethods Members

    /// <summary>
    /// Returns true when the server grants the lock. When it does, lockedByUser is the empty string
    /// and lockedTime is DateTime.MinValue. When it does not, both describe the current holder,
    /// with the time converted from an epoch value by Utility.EpochToDateTime.
    /// </summary>
    public bool TryLockScanProcess(
      long scanProcessID,
      out string lockedByUser,
      out DateTime lockedTime)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\TryGetScanProcessLock",
      };
      request.AddParameter("ScanProcessID", scanProcessID);

      bool result = false;
      try
      {
        var response = _serverMethods.ExecuteRequest(request);
        // The out values depend on this flag, so it has to be read before them.
        result = Convert.ToBoolean(response["lockAcquired"]);
        lockedByUser = result ? string.Empty : Convert.ToString(response["lockedByUserName"]);
        lockedTime = result
          ? DateTime.MinValue
          : Utility.EpochToDateTime(Convert.ToInt64(response["lockedDateTime"]));
      }
      catch (Exception exception)
      {
        string errorCode;
        // Only an exact ordinal match on REPOSITORY_ITEM_DOES_NOT_EXIST becomes
        // RepositoryItemNotFoundException, with the service exception kept as the inner exception.
        if (RepositoryUtils.TryGetErrorCodeForServiceException(exception, out errorCode) &&
            string.Equals(errorCode, "REPOSITORY_ITEM_DOES_NOT_EXIST", StringComparison.Ordinal))
        {
          throw new RepositoryItemNotFoundException(RepositoryItemType.ScanProcess, scanProcessID, exception);
        }

        // Any other failure is rethrown with its original stack trace, so the out parameters never
        // need values on this path.
        throw;
      }
      return result;
    }

    public void ReleaseScanProcessLock(long scanProcessID)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\ReleaseScanProcessLock",
      };
      request.AddParameter("ScanProcessID", scanProcessID);
      // The response is discarded, so this method signals nothing back to the caller.
      _serverMethods.ExecuteRequest(request);
    }

    public bool DoesScanProcessHaveUncommittedDocSets(long scanProcessID)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\DoesScanProcessHaveUncommittedDocSets",
      };
      request.AddParameter("ScanProcessID", scanProcessID);
      var response = _serverMethods.ExecuteRequest(request);
      response.Validate();
      return Convert.ToBoolean(response["hasUncommittedDocSets"]);
    }

    /// <inheritdoc/>
    public Element GetDeleteDecisionItems(long scanProcessID)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\GetDeleteDecisionItems",
      };
      request.AddParameter("ScanProcessID", scanProcessID);
      var response = _serverMethods.ExecuteRequest(request);
      response.Validate();
      // The as cast yields null when docSetInfo is not an Element.
      return response["docSetInfo"] as Element;
    }

    /// <inheritdoc/>
    public bool PublishScanProcess(
      long scanProcessID,
      long scanQueueID)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\PublishScanProces",
      };
      request.AddParameter("ScanProcessID", scanProcessID);
      request.AddParameter("ScanQueueID", scanQueueID);
      var response = _serverMethods.ExecuteRequest(request);
      response.Validate();
      // The published flag is returned only after Validate has accepted the response.
      return Convert.ToBoolean(response["published"]);
    }

    /// <inheritdoc/>
    public bool DoesScanProcessHaveObnoNiaSets(long scanProcessID)
    {
      var request = new Types.Request
      {
        ServiceProvider = "OnBase\\Studio",
        Name = "ScanProcess\\DoesScanProcessHaveObnoNiaSets",
      };
      request.AddParameter("ScanProcessID", scanProcessID);
      var response = _serverMethods.ExecuteRequest(request);
      response.Validate();
      return Convert.ToBoolean(response["hasObnoNiaSets"]);
    }
    #endregion
  }
}
