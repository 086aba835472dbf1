using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using Meldanix.Core.XML.FormatProvider;
using Meldanix.Core.License;
using ServerProductCode = Meldanix.ServerProductCode;

namespace Meldanix.Core.XML
{
  /// <summary>
  /// This module contains the public methods to perform XML InfoPath processes.
  /// </summary>
  public class Module
  {
    #region IsLicensed
    /// <summary>
    /// The result is cached in a static field, so the first instance's data source decides
    /// licensing for every later instance in the process.
    /// </summary>
    private static bool? _infoPathLicensed = null;
    /// <summary>
    /// This read-only property returns TRUE if the InfoPath Integration SDK has been licensed
    /// </summary>
    public bool IsLicensed
    {
      get
      {
        if (_infoPathLicensed == null)
          _infoPathLicensed = LicenseManager.GetLicenseManager(this.Session.DataSourceName).
            IsProductLicensed(ServerProductCode.XMLDocumentConnector);

        return (bool)_infoPathLicensed;
      }
    }
    #endregion

    #region Session

    private Session _session;
    /// <summary>
    /// This read-only property returns a reference to the A6 session object
    /// being used by this instance of the module.
    /// </summary>
    private Session Session
    {
      get { return _session; }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="session">Session used by this module</param>
    public Module(Session session)
    {
      _session = session;
    }

    #endregion

    #region public methods


    /// <summary>
    /// This method takes a node of data in XML format and attempts to add it to Meldanix archive.
    /// </summary>
    /// <param name="xml">xml data</param>
    /// <param name="port">The port number which we encapsulate with the infopaht web service</param>
    public void IndexArchive(string xml, string port)
    {
      try
      {
        // An unlicensed product throws before any XML is parsed or stored.
        if (IsLicensed)
        {
          XmlFormatProvider.IndexArchive(xml, port, this.Session);
        }
        else
          throw new License.ProductNotLicensedException("InfoPath Integration");
      }
      catch (System.Exception ex)
      {
        // We want to log all errors
        Meldanix.Logging.ErrorViewerWriter.Write(ex, true);
        // Every failure is written to the error viewer first, then passed on to the caller.
        throw ex;
      }
    }
    #endregion
  }
}
