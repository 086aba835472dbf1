using System;
using System.Web;
using System.Globalization;
using System.IO;
using Meldanix.Logging;
using Meldanix.Services.Client;
using Microsoft.Extensions.Logging;

namespace Meldanix.Applications.Web.Utilities
{
  public static class FileAccess
  {
    #region Public Static Methods

    /// <summary>
    /// Checks to see if the file exists
    /// </summary>
    /// <param name="virtualFilePath">The virtual file path that should be validated</param>
    /// <returns>true/false if the file exists</returns>
    public static bool ServerFileExists(string virtualFilePath)
    {
      bool fileExists = false;

      try
      {
        if (virtualFilePath.StartsWith("http", StringComparison.InvariantCultureIgnoreCase))
        {
          int startIndex = virtualFilePath.IndexOf('/', 8);

          if (startIndex > -1)
          {
            virtualFilePath = virtualFilePath.Substring(startIndex);
          }
        }

        // A virtual path like "/app/x.js" is mapped to a physical path. Any failure is logged and
        // reported as not existing.
        if (new FileInfo(HttpContext.Current.Server.MapPath(virtualFilePath)).Exists)
        {
          fileExists = true;
        }
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(e, null, LogLevel.Error);
      }

      return fileExists;
    }

    /// <summary>
    /// Check to see if the app server is on the same machine as the web server.
    /// </summary>
    public static bool IsAppServerLocal
    {
      get
      {
        // Computed once per process and cached in a static. Later configuration changes are not
        // seen.
        if (!_isAppServerLocal.HasValue)
        {
          _isAppServerLocal = false;
          string servicesUrl = ServiceClientConfiguration.Instance.Url;
          string machineName = string.Empty;

          // Trim off any http/https from the beginning of the Url
          int startName = servicesUrl.IndexOf('/', 8);
          if (startName > -1)
          {
            machineName = servicesUrl.Substring(0, startName);
            if (string.Compare(machineName.Substring(0, 7), "http://", true, CultureInfo.InvariantCulture) == 0)
            {
              machineName = machineName.Substring(7);
            }
            else
            {
              machineName = machineName.Substring(8);
            }
            // The port, if any, is removed so "localhost:8080" compares as "localhost".
            int portIndex = machineName.IndexOf(':');
            if (portIndex > -1)
            {
              machineName = machineName.Substring(0, portIndex);
            }
          }

          //  See if the machine name is localhost
          if (string.Compare(machineName, "localhost", true, CultureInfo.InvariantCulture) == 0)
          {
            _isAppServerLocal = true;
          }
          //  Otherwise see if it's the machine name.
          else if (!machineName.Contains("."))
          {
            if (string.Compare(machineName, Environment.MachineName, true, CultureInfo.InvariantCulture) == 0)
            {
              _isAppServerLocal = true;
            }
          }
        }

        return _isAppServerLocal.Value;
      }
    }
    #endregion
    #region Private Static Variables
    private static Nullable<bool> _isAppServerLocal = null;
    #endregion
  }
}
