using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Search.SearchFields
{
  /// <summary>
  /// Model for an "unspecified" patient search that will search for data based on an unspecified 
  /// field.
  /// </summary>
  public class UnspecifiedTextField : TextField
  {
    public UnspecifiedTextField()
    {
      this.Value = string.Empty;
    }

    /// <summary>
    /// Always reports a value, even for the empty default, so this field is never skipped as unset.
    /// </summary>
    public override bool HasValue()
    {
      return true;
    }
  }
}
