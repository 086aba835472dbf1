/*
 * Reads system settings for one data source. They are returned as (ID, value) pairs or as one
 * looked-up setting. The settings are fetched on each call.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the System Settings
  /// </summary>
  class SystemSettingsWrapper : ISystemSettings
  {
    private string _dataSourceName;

    internal SystemSettingsWrapper(string dataSourceName)
    {
      _dataSourceName = dataSourceName;
    }

    public IEnumerable<Tuple<long, string>> GetSystemSettings()
    {
      // Select is deferred, so each pair is built only as the caller enumerates.
      return SystemSettings.GetSystemSettings(_dataSourceName)
          .Select(setting => Tuple.Create(setting.ID, setting.Value));
    }

    public string GetPMS3MultipartUploadThreshold()
    {
      // Returns the raw stored string; turning it into a number is left to the caller.
      return SystemSettings.GetSystemSettings(_dataSourceName)[SystemSetting.PMS3MultipartUploadThreshold];
    }
  }
}
