/*
 * Holds a keyword record type ID, a search criteria value and a set of keyword value settings for
 * a rule, and moves them through the task configuration reader and writer. The keyword value
 * settings are read and written by the base class helpers DatabaseReadSearchCriteria and
 * DatabaseWriteSearchCriteria.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.KeywordRecordExists {
  public class TaskConfiguration : KeywordRecordTaskConfigurationBase {
    private SearchCriteria _searchCriteria;
    /// <summary>
    /// -1 marks that no record type is chosen. WriteOverride only writes this key for positive IDs.
    /// </summary>
    private long _searchKeyRecordID = -1;
    private IEnumerable<KeywordValueSetting> _keywordValueSettings = Enumerable.Empty<KeywordValueSetting>();

    public TaskConfiguration() {
    }

    public long SearchKeyRecordID {
      get {
        return this._searchKeyRecordID;
      }
      set {
        this.SetField<long>(ref this._searchKeyRecordID, value, nameof (SearchKeyRecordID));
      }
    }

    public SearchCriteria SearchCriteria {
      get {
        return this._searchCriteria;
      }
      set {
        this.SetField<SearchCriteria>(ref this._searchCriteria, value, nameof (SearchCriteria));
      }
    }

    public IEnumerable<KeywordValueSetting> KeywordValueSettings {
      get {
        return this._keywordValueSettings;
      }
      set {
        this.SetField<IEnumerable<KeywordValueSetting>>(ref this._keywordValueSettings, value, nameof (KeywordValueSettings));
      }
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
      IItemID itemId;
      // Absent keys leave the current values unchanged. The record type is stored as an item ID,
      // and only its numeric ID is kept.
      if (reader.TryGetValue("SearchKeyRecordID", out itemId))
        this.SearchKeyRecordID = itemId.ID;
      long searchCriteria;
      if (reader.TryGetValue("SearchCriteria", out searchCriteria))
        this.SearchCriteria = (SearchCriteria) searchCriteria;
      // Always replaced with whatever the base helper returns from this reader.
      this.KeywordValueSettings = this.DatabaseReadSearchCriteria(reader);
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
      // IDs of 0 or below, including the default -1, are not written at all, so a later read
      // leaves SearchKeyRecordID at its current value.
      if (this.SearchKeyRecordID > 0L)
        writer.Set("SearchKeyRecordID", IDType.KeywordRecordType, this.SearchKeyRecordID);
      writer.Set("SearchCriteria", (long) this.SearchCriteria);
      this.DatabaseWriteSearchCriteria(writer, this.KeywordValueSettings);
    }
  }
}
