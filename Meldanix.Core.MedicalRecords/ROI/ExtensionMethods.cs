using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Logging;
using System;

namespace Meldanix.Core.MedicalRecords.ROI;

public static class ExtensionMethods
{
  /// <summary>
  /// Returns true when a temp folder can be created and disposed, and false, after logging, on any
  /// exception.
  /// </summary>
  public static bool VerifyAccess(this TempFileStorage storage)
  {
    try
    {
      using (storage.CreateNewTempFolder())
      {
        return true;
      }
    }
    catch (Exception ex)
    {
      ErrorViewerWriter.Write(ex);
      return false;
    }
  }

  /// <summary>
  /// True when the search value holds a wildcard: '*' or '?', the wildcards of the medical
  /// records searches (AbstractSearchProperties.HasWildcard). A null value throws.
  /// </summary>
  public static bool HasWildcard(this string value)
  {
    return value.IndexOfAny(new[] { '*', '?' }) > -1;
  }
}
