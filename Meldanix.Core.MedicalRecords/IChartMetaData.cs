using System;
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
using System.Collections.Generic;using System.Diagnostics;using Meldanix.Core.MedicalRecords;using Meldanix.Common.Core.Healthcare;using System.Linq;using Meldanix.Data.Legacy;using Meldanix.Localization;namespace Meldanix.Core.MedicalRecords {
  /// <summary>
  /// Describes one chart metadata field; the keyword type ids below are the reference data tied to
  /// FieldID.
  /// </summary>
  public interface IChartMetaData {
    /// <summary>
    /// FieldID shall be sequential and represent the keyvalue of the associated 
    /// keyword in Archive.AccountsMRFields_List.
    /// KeywordTypeID and AssigningAuthorityKeyword[Type]ID are the SSOT related to FieldID.
    /// </summary>
    long FieldID { get; }
    /// <summary>
    /// Read AssigningAuthorityKeywordTypeID only when this is true.
    /// </summary>
    bool UsesAssigningAuthority { get; }
    /// <summary>
    /// Field Name retrieved from <see cref="ApplicationConfiguration.MedicalRecordsMetaDataMappingFields"/> and DataDictionary
    /// which translate <see cref="FieldID"/> to its associated name.
    /// </summary>
    string DisplayName { get; }
    ChartMetaDataType Type { get; }
    long KeywordTypeID { get; }
    long AssigningAuthorityKeywordTypeID { get; }
  }
}
