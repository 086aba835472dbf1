/*
 * Holds the translated text of a localized configuration item.
 */
namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsLocalizedConfigItem
   {
      string TranslatedValue { get; }
   }
}
