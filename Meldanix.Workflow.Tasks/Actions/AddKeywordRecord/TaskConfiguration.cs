using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Tasks.Actions.AddKeywordRecord
{
  /// <summary>
  /// Settings for adding a keyword record: the record type ("SourceKeyRecordID") and the keyword
  /// values of the new record, read and written through the base class helpers as in
  /// ModifyKeywordRecord.
  /// </summary>
  public class TaskConfiguration : KeywordRecordTaskConfigurationBase
  {
    /// <summary>
    /// Where a value of the new record comes from ("ModValueSource"); the numbers are the stored
    /// <see cref="KeyValueSource"/> values.
    /// </summary>
    public enum ModValueSourceEnum : long
    {
      Constant = (long)KeyValueSource.ConstantValue,
      Property = (long)KeyValueSource.Property,
      Keyword = (long)KeyValueSource.Keyword
    }

    /// <summary>
    /// -1 marks "no record type chosen". Only positive IDs are written to the store.
    /// </summary>
    private long _sourceKeyRecordTypeID = -1;

    private IEnumerable<KeywordValueSetting> _modificationKeywordValueSettings = Enumerable.Empty<KeywordValueSetting>();

    public TaskConfiguration()
    {
    }

    /// <summary>
    /// The keyword record type of the record to add.
    /// </summary>
    public long SourceKeyRecordTypeID
    {
      get { return _sourceKeyRecordTypeID; }
      set { SetField(ref _sourceKeyRecordTypeID, value); }
    }

    /// <summary>
    /// The keyword values of the record to add.
    /// </summary>
    public IEnumerable<KeywordValueSetting> ModificationKeywordValueSettings
    {
      get { return _modificationKeywordValueSettings; }
      set { SetField(ref _modificationKeywordValueSettings, value); }
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      IItemID keyRecordTypeID;
      if (reader.TryGetValue(TaskConfigurationConstants.SourceKeyRecordID, out keyRecordTypeID) && keyRecordTypeID != null)
        SourceKeyRecordTypeID = keyRecordTypeID.ID;

      ModificationKeywordValueSettings = DatabaseReadModificationKeywordValueSettings(reader);
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));

      if (SourceKeyRecordTypeID > 0)
        writer.Set(TaskConfigurationConstants.SourceKeyRecordID, IDType.KeywordRecordType, SourceKeyRecordTypeID);

      DatabaseWriteModificationKeywordValueSettings(writer, ModificationKeywordValueSettings);
    }
  }
}
