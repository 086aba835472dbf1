/*
 * Argument records for external database audit events. The abstract base keeps the database id
 * given at construction and makes each subclass report its action kind and format a message. The
 * created, deleted, updated and validated subclasses also keep the database name, set only at
 * construction, and build their localized message from it in the culture passed in.
 */
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
  /// <summary>
  /// Base class for argument used in logging external database audit actions
  /// </summary>
  public abstract class ExternalDatabaseLogArgs
  {
    /// <summary>
    /// The id is stored as given; nothing is checked here.
    /// </summary>
    public ExternalDatabaseLogArgs(long databaseId)
    {
      ExternalDatabaseId = databaseId;
    }

    public long ExternalDatabaseId { get; set; }

    /// <summary>
    /// Each subclass returns one fixed action value from this property.
    /// </summary>
    public abstract ExternalDatabaseLogActions ExternalDatabaseLogAction { get; }

    public abstract string GetFormattedMessage(CultureInfo culture);
  }

  public class ExternalDatabaseCreatedArgs : ExternalDatabaseLogArgs
  {
    /// <summary>
    /// Passes the id to the base and keeps the name for the message.
    /// </summary>
    public ExternalDatabaseCreatedArgs(long databaseId, string databaseName)
      : base(databaseId)
    {
      DatabaseName = databaseName;
    }

    public override ExternalDatabaseLogActions ExternalDatabaseLogAction { get { return ExternalDatabaseLogActions.EXTERNALDATABASE_CREATED; } }

    public string DatabaseName { get; private set; }

    /// <summary>
    /// The message is built from DatabaseName with the culture passed in; a null name is passed on
    /// unchanged to the string lookup.
    /// </summary>
    public override string GetFormattedMessage(CultureInfo culture)
    {
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DASHBOARD_CREATED, culture, DatabaseName);
    }
  }

  public class ExternalDatabaseDeletedArgs : ExternalDatabaseLogArgs
  {
    /// <summary>
    /// Passes the id to the base and keeps the name for the message.
    /// </summary>
    public ExternalDatabaseDeletedArgs(long databaseId, string databaseName)
      : base(databaseId)
    {
      DatabaseName = databaseName;
    }

    public override ExternalDatabaseLogActions ExternalDatabaseLogAction { get { return ExternalDatabaseLogActions.EXTERNALDATABASE_DELETED; } }

    public string DatabaseName { get; private set; }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DASHBOARD_DELETED, culture, DatabaseName);
    }
  }

  public class ExternalDatabaseUpdatedArgs : ExternalDatabaseLogArgs
  {
    /// <summary>
    /// Also keeps the changed column's name, which is read-only after construction.
    /// </summary>
    public ExternalDatabaseUpdatedArgs(long databaseId, string databaseName, string columnName)
      : base(databaseId)
    {
      DatabaseName = databaseName;
      ColumnName = columnName;
    }

    public override ExternalDatabaseLogActions ExternalDatabaseLogAction { get { return ExternalDatabaseLogActions.EXTERNALDATABASE_UPDATED; } }

    public string DatabaseName { get; private set; }
    public string ColumnName { get; private set; }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // The text is formatted from DatabaseName only, in the given culture.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DASHBOARD_UPDATED, culture, DatabaseName);
    }
  }

  public class ExternalDatabaseValidatedArgs : ExternalDatabaseLogArgs
  {
    /// <summary>
    /// Passes the id to the base and keeps the name for the message.
    /// </summary>
    public ExternalDatabaseValidatedArgs(long databaseId, string databaseName)
      : base(databaseId)
    {
      DatabaseName = databaseName;
    }

    public override ExternalDatabaseLogActions ExternalDatabaseLogAction { get { return ExternalDatabaseLogActions.EXTERNALDATABASE_VALIDATED; } }

    public string DatabaseName { get; private set; }

    public override string GetFormattedMessage(CultureInfo culture)
    {
      // The text is formatted from DatabaseName in the given culture.
      return Strings.GetString(StringResources.STR_RS_LOGENTRY_DASHBOARD_UPDATED, culture, DatabaseName);
    }
  }
}
