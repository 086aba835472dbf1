using Meldanix.Common.Core.Email;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.XMLUserConfig.Data;
using Meldanix.Logging;
using FenteLor;
using System;
using System.IO;
namespace Meldanix.Core.DataAccessAdapter
{
  /// <summary>
  /// Each settings file row points at a blob by number and stores a checksum of its content.
  /// </summary>
  public class XMLUserConfigDataAccessAdapter : IXMLUserConfigDataAccess
  {
    private string _dataSourceName;
    private Session _session;
    private IXMLUserConfigDataContext _context;
    /// <summary>
    /// Each adapter keeps its own blob store for its data source.
    /// </summary>
    private IBlobDataAccess<xmluserconfigblob> _blobAccess;

    internal XMLUserConfigDataAccessAdapter(Session session, IXMLUserConfigDataContext context, IBlobDataAccess<xmluserconfigblob> blobAccess)
    {
      _dataSourceName = session.DataSourceName;
      _session = session;
      _context = context;
      _blobAccess = blobAccess;
    }

    internal XMLUserConfigDataAccessAdapter(string dataSourceName, IXMLUserConfigDataContext context, IBlobDataAccess<xmluserconfigblob> blobAccess)
    {
      _dataSourceName = dataSourceName;
      _context = context;
      _blobAccess = blobAccess;
    }

    /// <summary>
    /// Queries for xmluserconfig table row and the blob will be returned
    /// </summary>
    /// <param name="userID"></param>
    /// <param name="context"></param>
    /// <param name="clientChecksum"></param>
    /// <returns></returns>
    public SettingsFilePackage GetSettingsFile(long userID, XMLUserConfigContext context, string clientChecksum)
    {
      Stream fileStream = null;
      var xmlUserConfig = _context.GetSettingsFile(userID, (long)context);
      // The file is only read when the client's checksum calls for a new copy; otherwise the
      // stream stays null.
      var updateStatus = ChecksumHelpers.GetChecksumStatus(clientChecksum, xmlUserConfig);
      if (updateStatus == XMLUserConfigUpdate.ReturnFile)
      {
        fileStream = _blobAccess.ReadBlob(xmlUserConfig.obblobnum);
      }
      return new SettingsFilePackage(updateStatus, fileStream);
    }

    public bool SaveSettingsFile(long userID, long context, Stream fileStream)
    {
      var success = false;
      var checksum = string.Empty;
      try
      {
        // The stream is read twice, once for the checksum and once for storage, so it must be able
        // to seek.
        if (fileStream.CanSeek)
        {
          fileStream.Seek(0, SeekOrigin.Begin);
        }
        else
        {
          ErrorViewerWriter.WriteMessage("The stream doesn't support seeking.");
          throw new Exception("The stream doesn't support seeking.");
        }

        checksum = ChecksumHelpers.GetChecksum(fileStream);

        // Rewinds after checksumming so the blob gets the full content.
        fileStream.Seek(0, SeekOrigin.Begin);
        //Check database for an xmluserconfig. If one isn't there, add a new one
        xmluserconfig xmluserconfig = _context.GetSettingsFile(userID, context);

        //If there is no record for the user and context, insert the blob and row. 
        //If there is a record, we need to update the checksum and the blob
        if (xmluserconfig == null)
        {
          var blobnum = _blobAccess.InsertBlob(fileStream);
          xmluserconfig xmlUserConfig = new xmluserconfig();
          xmlUserConfig.usernum = userID;
          xmlUserConfig.context = context;
          xmlUserConfig.obblobnum = blobnum;
          xmlUserConfig.xmlusercfgchecksum = checksum;
          _context.InsertSettingsFile(xmlUserConfig);
          success = true;
        }
        else
        {
          // An existing row keeps its blob number; the content and checksum are replaced in place.
          _blobAccess.UpdateBlob(fileStream, xmluserconfig.obblobnum);
          _context.UpdateSettingsFile(userID, context, checksum);
          success = true;
        }
      }
      catch (Exception ex)
      {
        var errorMessage = string.Format("An error occurred while saving the settings file to the DB. Error message: '{0}'", ex.Message);
        ErrorViewerWriter.WriteMessage(errorMessage);
        // Rethrows with only the message, so the original exception type and stack trace are lost.
        throw new Exception(errorMessage);
      }
      return success;
    }
  }
}
