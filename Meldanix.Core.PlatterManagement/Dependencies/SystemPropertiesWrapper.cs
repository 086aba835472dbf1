/*
 * Provides read-only access to system-wide properties for one data source. They are fetched once
 * in the constructor into a SystemProperties instance, and every getter reads from that same
 * instance. Whether later changes show through depends on SystemProperties, not on this class.
 * Some values decide file layout and text handling: relative path length, 64-bit numbers, Unicode
 * and the text encodings. Others set encryption and delete-logging options used by platter
 * management.
 */
using Meldanix.Common.Core;
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.Dependencies;
using System.Text;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the SystemProperties
  /// </summary>
  class SystemPropertiesWrapper : ISystemPropertiesPM
  {
    /// <summary>
    /// Fetched once per wrapper; every property below reads through this reference.
    /// </summary>
    private SystemProperties _systemProperties;

    internal SystemPropertiesWrapper(string dataSourceName)
    {
      _systemProperties = SystemProperties.GetSystemProperties(dataSourceName);
    }

    public long LongRelativeFilePathLength
    {
      get { return _systemProperties.LongRelativeFilePathLength; }
    }

    public bool Use64BitNumbers
    {
      get { return _systemProperties.Use64BitNumbers; }
    }

    public bool PlatMgmtLogDeletes
    {
      get { return _systemProperties.PlatMgmtLogDeletes; }
    }
    public bool PlatMgmtReadOnlyIdFile
    {
      get { return _systemProperties.PlatMgmtReadOnlyIdFile; }
    }

    public bool UseUnicode
    {
      get { return _systemProperties.UseUnicode; }
    }

    /// <summary>
    /// The encoding used for ID files, which may differ from DefaultTextEncoding.
    /// </summary>
    public Encoding IDFileEncoding
    {
      get { return _systemProperties.IDFileEncoding; }
    }

    public Encoding DefaultTextEncoding
    {
      get { return _systemProperties.DefaultTextEncoding; }
    }

    public EncryptionSuite CryptoConfigEncryptionSuite
    {
      get { return _systemProperties.CryptoConfigEncryptionSuite; }
    }

    public string DiskIdName
    {
      get { return _systemProperties.DiskIdName; }
    }

    public string InstallId
    {
      get { return _systemProperties.InstallId; }
    }

    /// <summary>
    /// Returned as a raw string; handle it as key material and keep it out of logs.
    /// </summary>
    public string KeywordEncryptionKey
    {
      get { return _systemProperties.KeywordEncryptionKey; }
    }

    public bool UseDistributionService
    {
      get { return _systemProperties.UseDistributionService; }
    }

    public bool UseRealName
    {
      get { return _systemProperties.UseRealName; }
    }
  }
}
