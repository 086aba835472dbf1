/*
 * Argument records for execution audit entries. The abstract base holds the item, data provider,
 * sequence, name and value fields that ExecutionLogEntry.Log copies into its row, and each
 * subclass fills some of them and reports its action kind. Retrieved-data and input-parameter
 * records format a plain "name = value" message; the layout record uses localized text.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using System;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  /// <summary>
  /// Base class for argument used in logging execution audit actions
  /// </summary>
  public abstract class ExecutionLogArgs
  {
    public abstract DashboardLogActions DashboardLogAction { get; }
    public abstract string GetFormattedMessage(CultureInfo culture);

    /// <summary>
    /// ItemID is written to the entry's dashboard id column and DataProviderID to its provider id
    /// column. At least one must be non-zero, or saving the entry throws. On a retrieved-data
    /// record, Sequence 0 makes Log use the new row's own number.
    /// </summary>
    public long ItemID { get; set; }
    public long DataProviderID { get; set; }
    public long Sequence { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }
  }

  public class RetrievedDataLogArgs : ExecutionLogArgs
  {
    /// <summary>
    /// Sets neither ItemID nor DataProviderID, so the caller must set one of them before logging.
    /// </summary>
    public RetrievedDataLogArgs(string name, string value)
    {
      Name = name;
      Value = value;
    }

    public override DashboardLogActions DashboardLogAction { get { return DashboardLogActions.DATA_RETRIEVED; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // For example, name "Rows" with value "12" gives "Rows = 12"; a null part prints as empty.
      return String.Format("{0} = {1}", Name, Value); //No need to localize this data message
    }
  }

  public class InputParameterLogArgs : ExecutionLogArgs
  {
    /// <summary>
    /// Fills DataProviderID, which satisfies the non-zero id check when the entry is saved.
    /// </summary>
    public InputParameterLogArgs(long dataProviderID, string parameterName, string parameterValue)
    {
      DataProviderID = dataProviderID;
      Name = parameterName;
      Value = parameterValue;
    }

    public override DashboardLogActions DashboardLogAction { get { return DashboardLogActions.INPUT_PARAMETER_USED; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      return String.Format("{0} = {1}", Name, Value); //No need to localize this data message
    }
  }

  public class ItemXmlRetrievedLogArgs : ExecutionLogArgs
  {
    /// <summary>
    /// Fills only ItemID, which becomes the entry's dashboard id.
    /// </summary>
    public ItemXmlRetrievedLogArgs(long itemId)
    {
      ItemID = itemId;
    }

    public override DashboardLogActions DashboardLogAction { get { return DashboardLogActions.DASHBOARD_LAYOUT_RETRIEVED; } }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_RETRIEVED_DASHBOARD_LAYOUT, culture);
    }
  }
}
