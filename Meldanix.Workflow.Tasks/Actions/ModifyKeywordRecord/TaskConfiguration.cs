using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord
{
  /// <summary>
  /// Settings for changing keyword records. The two keyword value lists are read and written
  /// through the base class helpers.
  /// </summary>
  public class TaskConfiguration : KeywordRecordTaskConfigurationBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the TaskConfiguration class.
    /// </summary>
    public TaskConfiguration()
    {
    }

    #endregion

    #region Fields

    /// <summary>
    /// -1 marks "no record chosen". Only positive IDs are written to the store.
    /// </summary>
    private long _searchKeyRecordID = -1;
    private SearchCriteria _searchCriteria;

    /// <summary>
    /// The lists start empty rather than null, so callers can enumerate them before any read.
    /// </summary>
    private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();
    private IEnumerable<KeywordValueSetting> _modificationKeywordValueSettings = Enumerable.Empty<KeywordValueSetting>();

    #endregion

    #region Properties

    /// <summary>
    /// The key record number used for the key record retrieval.
    /// </summary>
    public long SearchKeyRecordID
    {
      get { return _searchKeyRecordID; }
      set { SetField(ref _searchKeyRecordID, value); }
    }

    /// <summary>
    /// The search method taken at execution time for retrieving key records.
    /// </summary>
    public SearchCriteria SearchCriteria
    {
      get { return _searchCriteria; }
      set { SetField(ref _searchCriteria, value); }
    }

    /// <summary>
    /// The key value settings for search criteria
    /// </summary>
    public IEnumerable<KeywordValueSetting> KeywordValueSettings
    {
      get { return _keywordValueSettings; }
      set { SetField(ref _keywordValueSettings, value); }
    }

    /// <summary>
    /// The key value settings for key record modification
    /// </summary>
    public IEnumerable<KeywordValueSetting> ModificationKeywordValueSettings
    {
      get { return _modificationKeywordValueSettings; }
      set { SetField(ref _modificationKeywordValueSettings, value); }
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Populates the properties of this class from data persisted to a database or file.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="reader">
    /// The reader from which to read the persisted configuration data for this task type.
    /// </param>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      IItemID keyRecordID;
      // A null item returned with success would throw on .ID.
      if (reader.TryGetValue("SearchKeyRecordID", out keyRecordID))
        SearchKeyRecordID = keyRecordID.ID;
      long criteria;
      if (reader.TryGetValue("SearchCriteria", out criteria))
        this.SearchCriteria = (SearchCriteria)criteria;

      KeywordValueSettings = DatabaseReadSearchCriteria(reader);
      ModificationKeywordValueSettings = DatabaseReadModificationKeywordValueSettings(reader);
    }

    /// <summary>
    /// Writes the properties of this class to persistent storage.
    /// </summary>
    /// <param name="ctx">
    /// The digital transformation context under which this task configuration exists.
    /// </param>
    /// <param name="writer">
    /// The writer with which to save the persisted configuration data for this task type.
    /// </param>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));

      if (SearchKeyRecordID > 0)
        writer.Set("SearchKeyRecordID", IDType.KeywordRecordType, SearchKeyRecordID);
      // The search criteria is always written, even when it holds its default value.
      writer.Set("SearchCriteria", (long)this.SearchCriteria);

      DatabaseWriteSearchCriteria(writer, KeywordValueSettings);
      DatabaseWriteModificationKeywordValueSettings(writer, ModificationKeywordValueSettings);
    }

    #endregion
  }
}
