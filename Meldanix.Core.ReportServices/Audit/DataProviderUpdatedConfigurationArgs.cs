/*
 * Audit argument record for a change to a data provider's query engine configuration. It keeps the
 * engine's name and id, and formats a localized message from both.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

using System;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  public class DataProviderUpdatedConfigurationArgs : DataProviderArgs
  {
    public DataProviderUpdatedConfigurationArgs(
      long dataProviderID, string queryEngineName, Guid queryEngineId)
      : base(dataProviderID)
    {
      QueryEngineName = queryEngineName;
      QueryEngineId = queryEngineId;
    }

    public string QueryEngineName { get; set; }
    public Guid QueryEngineId { get; set; }

    public override DataProviderLogActions DataProviderLogAction => DataProviderLogActions.CONFIGURATION_UPDATED;

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // The Guid is formatted with "B", which gives 32 hex digits in hyphenated groups inside
      // braces. This form does not depend on the culture.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_UPDATED_CONFIGURATION, culture,
                               QueryEngineName, QueryEngineId.ToString("B"));
    }
  }
}
