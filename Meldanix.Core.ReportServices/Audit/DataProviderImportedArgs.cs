/*
 * Audit argument record for a data provider import: it keeps the provider name, which is set only
 * at construction, and formats the imported message from that name in the given culture.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  public class DataProviderImportedArgs : DataProviderArgs
  {
    public DataProviderImportedArgs(long DataProviderID, string dataProviderName) : base(DataProviderID)
    {
      DataProviderName = dataProviderName;
    }

    public string DataProviderName { get; private set; }

    public override DataProviderLogActions DataProviderLogAction { get { return DataProviderLogActions.DATAPROVIDER_IMPORTED; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DATAPROVIDER_IMPORTED, culture, DataProviderName);
    }
  }
}
