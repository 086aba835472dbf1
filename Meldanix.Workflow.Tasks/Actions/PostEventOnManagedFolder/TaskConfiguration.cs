/*
 * Maps the settings of a task that posts an event on a managed folder between persisted storage (a
 * reader and writer with named values and table columns) and the studio's ITaskConfiguration. The
 * settings are an event type, an event set and a source for the event date. GetDateFrom picks that
 * source, and only the matching field among ConstantDate, PropertyName and KeywordTypeID is
 * written to storage. ReadOverride and WriteOverride use the stored names "EventTypeNum" and
 * "EventSetNum", while the studio methods use "EventTypeNumber" and "EventSetNumber". Every
 * property setter goes through SetField from the base class.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using System.Globalization;

namespace Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder
{
  public class TaskConfiguration : TaskConfigurationBase
  {
    private long _eventTypeNumber;
    private long _eventSetNumber;
    /// <summary>
    /// Chooses which of ConstantDate, PropertyName or KeywordTypeID supplies the date. The other
    /// two may still hold values, but WriteOverride does not save them.
    /// </summary>
    private PostEventOnManagedFolderDateSource _getDateFrom;

    private DateTime? _constantDate;
    private string _propertyName;
    private long _keywordTypeId;

    public TaskConfiguration()
    {
    }

    public long EventTypeNumber
    {
      get { return _eventTypeNumber; }
      set { SetField(ref _eventTypeNumber, value); }
    }

    public long EventSetNumber
    {
      get { return _eventSetNumber; }
      set { SetField(ref _eventSetNumber, value); }
    }

    public PostEventOnManagedFolderDateSource GetDateFrom
    {
      get { return _getDateFrom; }
      set { SetField(ref _getDateFrom, value); }
    }

    public DateTime? ConstantDate
    {
      get { return _constantDate; }
      set { SetField(ref _constantDate, value); }
    }

    public string PropertyName
    {
      get { return _propertyName; }
      set { SetField(ref _propertyName, value); }
    }

    public long KeywordTypeID
    {
      get { return _keywordTypeId; }
      set { SetField(ref _keywordTypeId, value); }
    }

    /// <summary>
    /// The studio keys. ConstantDate, PropertyName and KeywordTypeID are also used as stored value
    /// names in ReadOverride and WriteOverride, while the event numbers are stored under other
    /// names.
    /// </summary>
    internal static class TaskConfigurationConstants
    {
      public const string EventTypeNumber = "EventTypeNumber";
      public const string GetDateFrom = "GetDateFrom";
      public const string ConstantDate = "ConstantDate";
      public const string PropertyName = "PropertyName";
      public const string KeywordTypeID = "KeywordTypeID";
      public const string EventSetNumber = "EventSetNumber";
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

      // A stored event type of zero or less is ignored, so EventTypeNumber keeps its current
      // value.
      if (reader.TryGetValue("EventTypeNum", out long eventTypeNumber))
      {
        if (eventTypeNumber > 0)
          EventTypeNumber = eventTypeNumber;
      }

      if (reader.TryGetValue("EventSetNum", out long eventSetNumber))
        EventSetNumber = eventSetNumber;

      var flags = readerInternal.ReadColumn<long>(action.Columns.FLAGS);

      GetDateFrom = PostEventOnManagedFolderDateSource.UseDefault;
      // Only the low two bits of the FLAGS column are read. For example, a FLAGS value of 6 gives
      // 6 & 3 = 2, which is FromProperty, and any higher bits have no effect.
      switch (flags & 3L)
      {
        case 1L:
          GetDateFrom = PostEventOnManagedFolderDateSource.SpecificDate;
          break;
        case 2L:
          GetDateFrom = PostEventOnManagedFolderDateSource.FromProperty;
          break;
        case 3L:
          GetDateFrom = PostEventOnManagedFolderDateSource.FromKeyword;
          break;
        default:
          GetDateFrom = PostEventOnManagedFolderDateSource.UseDefault;
          break;
      }

      // The date is stored as invariant "yyyy-MM-dd" text. A missing, empty or unparsable string
      // leaves ConstantDate unchanged rather than clearing it.
      if (reader.TryGetValue(TaskConfigurationConstants.ConstantDate, out string constantDate))
      {
        if (constantDate?.Length > 0)
        {
          if (DateTime.TryParseExact(constantDate, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime fromDate))
            ConstantDate = fromDate;
        }
      }

      // A stored null becomes an empty string, so PropertyName is never set to null from storage.
      if (reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
        PropertyName = propName ?? string.Empty;

      // The return value is not checked, so keyTypeId is tested for null before use below.
      reader.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keyTypeId);

      var keyTypeNum = readerInternal.ReadColumn<long>(action.Columns.KEYTYPENUM);
      // The KEYTYPENUM column takes priority, but only when the flags already chose FromKeyword.
      // Otherwise a stored KeywordTypeID with an ID above zero is used and also forces GetDateFrom
      // to FromKeyword. For example, flags of 0 (UseDefault) with a stored KeywordTypeID of 12
      // give KeywordTypeID = 12 and the source FromKeyword.
      if (keyTypeNum != 0 && GetDateFrom == PostEventOnManagedFolderDateSource.FromKeyword)
      {
        KeywordTypeID = keyTypeNum;
      }
      else if (keyTypeId != null && keyTypeId.ID > 0)
      {
        KeywordTypeID = keyTypeId.ID;
        GetDateFrom = PostEventOnManagedFolderDateSource.FromKeyword;
      }
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));
      var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

      // Zero values are not written, so reading them back leaves the property at its prior value.
      if (EventTypeNumber != 0)
        writer.Set("EventTypeNum", EventTypeNumber);

      if (EventSetNumber != 0)
        writer.Set("EventSetNum", EventSetNumber);

      // The flags start at zero, so exactly one named flag is set for a non-default source, and
      // none is set for UseDefault.
      long getDateFromFlags = 0;
      switch (GetDateFrom)
      {
        case PostEventOnManagedFolderDateSource.SpecificDate:
          getDateFromFlags = FlagUtility.SetFlag(getDateFromFlags, ActionFlags.InheritKeywords, true);
          break;
        case PostEventOnManagedFolderDateSource.FromProperty:
          getDateFromFlags = FlagUtility.SetFlag(getDateFromFlags, ActionFlags.UseUsersAddress, true);
          break;
        case PostEventOnManagedFolderDateSource.FromKeyword:
          getDateFromFlags = FlagUtility.SetFlag(getDateFromFlags, ActionFlags.KeyValueFromMask, true);
          break;
        default:
          break;
      }
      writerInternal.WriteColumn(action.Columns.FLAGS, getDateFromFlags);

      // Each source field is written only when GetDateFrom selects it. A ConstantDate kept while
      // the source is FromProperty is therefore not saved.
      if (ConstantDate.HasValue && GetDateFrom == PostEventOnManagedFolderDateSource.SpecificDate)
        writer.Set(TaskConfigurationConstants.ConstantDate, ConstantDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

      if (!string.IsNullOrWhiteSpace(PropertyName) && GetDateFrom == PostEventOnManagedFolderDateSource.FromProperty)
        writer.Set(TaskConfigurationConstants.PropertyName, PropertyName);

      if (KeywordTypeID != 0 && GetDateFrom == PostEventOnManagedFolderDateSource.FromKeyword)
        writer.Set(TaskConfigurationConstants.KeywordTypeID, IDType.KeywordType, KeywordTypeID);
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // The event numbers arrive from the studio as item IDs, and only their numeric ID is kept.
      if (configuration.TryGetValue(TaskConfigurationConstants.EventTypeNumber, out IItemID eventTypeNumber))
        EventTypeNumber = eventTypeNumber.ID;
      if (configuration.TryGetValue("EventSetNumber", out IItemID eventSetNumber))
        EventSetNumber = eventSetNumber.ID;
      // The long value is cast directly to the enum without a range check.
      if (configuration.TryGetValue(TaskConfigurationConstants.GetDateFrom, out long getDateFrom))
        GetDateFrom = (PostEventOnManagedFolderDateSource)getDateFrom;
      if (configuration.TryGetValue(TaskConfigurationConstants.ConstantDate, out DateTime constantDate))
        ConstantDate = constantDate;
      if (configuration.TryGetValue(TaskConfigurationConstants.PropertyName, out string propName))
        PropertyName = propName;
      // A null item ID found under the key sets KeywordTypeID to 0.
      if (configuration.TryGetValue(TaskConfigurationConstants.KeywordTypeID, out IItemID keywordTypeId))
        KeywordTypeID = keywordTypeId?.ID ?? 0;
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // EventTypeNumber is sent only when positive, but EventSetNumber below is always sent, even
      // when it is 0.
      if (EventTypeNumber > 0)
        configuration.Set(TaskConfigurationConstants.EventTypeNumber, ctx.ItemID.Create(IDType.RIMEvents, EventTypeNumber));
      configuration.Set("EventSetNumber", ctx.ItemID.Create(IDType.RIMEventSet, EventSetNumber));
      configuration.Set(TaskConfigurationConstants.GetDateFrom, (long)GetDateFrom);
      if (ConstantDate.HasValue)
        configuration.Set(TaskConfigurationConstants.ConstantDate, ConstantDate.Value);
      // Null is sent as an empty string. ConstantDate above is sent whenever it has a value,
      // whatever the source.
      configuration.Set(TaskConfigurationConstants.PropertyName, PropertyName ?? string.Empty);
      // The keyword type is sent only for the FromKeyword source and a nonzero ID.
      if (GetDateFrom == PostEventOnManagedFolderDateSource.FromKeyword &&
          KeywordTypeID != 0)
      {
        configuration.Set(TaskConfigurationConstants.KeywordTypeID, ctx.ItemID.Create(IDType.KeywordType, KeywordTypeID));
      }
    }
  }
}
