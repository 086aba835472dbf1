/*
 * Maps each workstation public key operation onto one data context call, passing workstation,
 * institution and application context numbers through unchanged. Results are simplified for
 * callers: the lookup yields only the key text, and each write reports its outcome as a bool.
 */
using Meldanix.Core.WorkstationKey.Data;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Logging;
using FenteLor;
using System;

namespace Meldanix.Core.DataAccessAdapter
{
  /// <summary>
  /// Manages workstation public keys keyed by workstation, institution and application context.
  /// </summary>
  public class WorkStationKeyDataAccessAdapter : IWorkStationKeyDataAccess
  {
    private Session _session;
    private string _dataSourceName;
    private IWorkStationKeyDataAccessContext _context;

    /// <summary>
    /// The data source name is read from the session, so the session must not be null here.
    /// </summary>
    internal WorkStationKeyDataAccessAdapter(Session session, IWorkStationKeyDataAccessContext context)
    {
      _dataSourceName = session.DataSourceName;
      _session = session;
      _context = context;
    }

    /// <summary>
    /// This form leaves _session null.
    /// </summary>
    internal WorkStationKeyDataAccessAdapter(string dataSourceName, IWorkStationKeyDataAccessContext context)
    {
      _dataSourceName = dataSourceName;
      _context = context;
    }

    /// <summary>
    /// A missing record yields an empty string, not null.
    /// </summary>
    public string GetPublicKey(long workstationID, long institutionID, long context)
    {
      // The context returns the whole record; only its publickey field is passed back.
      var workstationKeyRecord = _context.GetPublicKey(workstationID, institutionID, context);

      if (workstationKeyRecord == null)
      {
        return string.Empty;
      }

      // When a record exists, its field is returned as stored, so this can still be null or empty.
      return workstationKeyRecord.publickey;
    }

    /// <summary>
    /// Write methods report errors through the log and a false result rather than throwing.
    /// </summary>
    public bool InsertPublicKey(long workstationID, long institutionID, long context, string publicKey)
    {
      bool success = false;

      try
      {
        var workstationKey = new workstationkey();

        // The workstation ID goes into registernum and the context number into appcontext, so the
        // column names differ from the parameter names.
        workstationKey.registernum = workstationID;
        workstationKey.institutionnum = institutionID;
        workstationKey.appcontext = context;
        workstationKey.publickey = publicKey;

        _context.InsertPublicKey(workstationKey);

        // Set only after the insert returns, so any exception from the context leaves the result
        // false.
        success = true;
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.WriteMessage(string.Format("An error occurred while inserting the public key '{0}' for workstation ID '{1}' in context '{2}' and institution '{3}'. Error message: '{4}'", publicKey, workstationID, context, institutionID, ex.Message));
      }

      return success;
    }

    public bool RevokePublicKey(long workstationID, long institutionID, long context)
    {
      bool success = false;

      try
      {
        _context.RevokePublicKey(workstationID, institutionID, context);
        // True means only that no exception was thrown; any result of the context call is not
        // examined, so a key that did not exist is not reported differently.
        success = true;
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.WriteMessage(string.Format("An error occurred while revoking the public key for workstation ID '{0}' in context '{1}' and institution '{2}'. Error message: '{3}'", workstationID, context, institutionID, ex.Message));
      }

      return success;
    }

    public bool UpdatePublicKey(long workstationID, long institutionID, long context, string publicKey)
    {
      bool success = false;
      try
      {
        _context.UpdatePublicKey(workstationID, institutionID, context, publicKey);
        // As with revoke, success reflects the absence of an exception, not a check that a row was
        // changed.
        success = true;
      }
      catch (Exception ex)
      {
        ErrorViewerWriter.WriteMessage(string.Format("An error occurred while updating the public key '{0}' for workstation ID '{1}' in context '{2}' and institution '{3}'. Error message: '{4}'", publicKey, workstationID, context, institutionID, ex.Message));
      }

      return success;
    }
  }
}
