/*
 * Holds the settings of a rule that checks whether a keyword value exists on a document, and moves
 * them between the stored rule record and the design tool's key/value configuration. Read and
 * Write spread the settings over the task type, the rule's keyword type list, the flags column and
 * a "PropertyName" value. The two Convert methods use their own keys instead, such as
 * "IsKwtFromProp" and "KwtPropertyName". Every property setter goes through the base class
 * SetField.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.KeywordValueExists {
  /// <summary>
  /// Settings for the keyword value exists / does not exist rule. Exists is carried by the task
  /// type, and the keyword type is kept in the rule's keyword type list.
  /// </summary>
  public class TaskConfiguration : TaskConfigurationBase {
    public TaskConfiguration() {
    }

    public bool Exists {
      get {
        return this._exists;
      }
      set {
        this.SetField<bool>(ref this._exists, value, nameof (Exists));
      }
    }

    public bool IsKeywordTypeFromProperty {
      get {
        return this._isKeywordTypeFromProperty;
      }
      set {
        this.SetField<bool>(ref this._isKeywordTypeFromProperty, value, nameof (IsKeywordTypeFromProperty));
      }
    }

    public long KeywordTypeID {
      get {
        return this._keywordTypeID;
      }
      set {
        this.SetField<long>(ref this._keywordTypeID, value, nameof (KeywordTypeID));
      }
    }

    public string KeywordTypePropertyName {
      get {
        return this._keywordTypePropertyName;
      }
      set {
        this.SetField<string>(ref this._keywordTypePropertyName, value, nameof (KeywordTypePropertyName));
      }
    }

    public bool AllMIKSInstances {
      get {
        return this._allMIKSInstances;
      }
      set {
        this.SetField<bool>(ref this._allMIKSInstances, value, nameof (AllMIKSInstances));
      }
    }

    /// <summary>
    /// Every setting is rebuilt from the stored record, so unlike the Convert path no earlier value
    /// survives. The one exception is KeywordTypePropertyName, which is kept when no PropertyName
    /// is stored.
    /// </summary>
    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
      ITaskTypeConfigurationInternalReader configurationAs = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
      // Only the first keyword type in the list is kept. An empty list gives 0, meaning none.
      this.KeywordTypeID = configurationAs.GetTaskxKeywordTypes(true).FirstOrDefault<long>();
      string propertyName;
      // Any stored PropertyName, even an empty one, marks the keyword type as coming from a
      // property. The value is then fetched again with an empty-string default.
      if (reader.TryGetValue("PropertyName", out propertyName)) {
        this.IsKeywordTypeFromProperty = true;
        this.KeywordTypePropertyName = reader.Get("PropertyName", string.Empty);
      }
      else
        this.IsKeywordTypeFromProperty = false;
      long valueOrDefault = configurationAs.ReadColumn<long>(ruletable.Columns.FLAGS);
      this.AllMIKSInstances = FlagUtility.IsFlagSet<RuleTableFlags>(valueOrDefault, RuleTableFlags.AllMIKSInstances);
      // Only Key_KeywordValueDoesNotExistOnThisDocument means "does not exist". Every other task
      // type reads back as Exists = true.
      this.Exists = configurationAs.GetTaskType<RuleType>() != RuleType.Key_KeywordValueDoesNotExistOnThisDocument;
    }

    /// <summary>
    /// When Exists is true the task type is left untouched here. Only the does-not-exist form sets
    /// it explicitly.
    /// </summary>
    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
      ITaskTypeConfigurationInternalWriter configurationAs = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
      long value = 0;
      // AllMIKSInstances is saved only for the "exists" form. For "does not exist" the flags
      // column is written as 0, so the setting reads back false.
      if (this.Exists)
        value = FlagUtility.SetFlag<RuleTableFlags>(value, RuleTableFlags.AllMIKSInstances, this.AllMIKSInstances);
      else
        configurationAs.SetTaskType(RuleType.Key_KeywordValueDoesNotExistOnThisDocument);
      // A zero keyword type writes no list entry, which reads back as 0 through FirstOrDefault.
      if (this.KeywordTypeID != 0L)
        configurationAs.SetTaskxKeywordTypes(new long[1]
        {
          this.KeywordTypeID
        }, true);
      // The property name is written only in property mode, so reading back without it gives
      // IsKeywordTypeFromProperty false. A null name is stored as empty, which still reads back as
      // property mode.
      if (this.IsKeywordTypeFromProperty)
        writer.Set("PropertyName", (this.KeywordTypePropertyName ?? string.Empty));
      configurationAs.WriteColumn<long>(ruletable.Columns.FLAGS, value);
    }

    /// <summary>
    /// Each key is applied only when present, so a missing key leaves the current value. Unlike
    /// Read, this path never looks at the task type or the flags column.
    /// </summary>
    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      bool exists;
      if (configuration.TryGetValue<bool>("Exists", out exists))
        this.Exists = exists;
      bool isKeywordTypeFromProperty;
      if (configuration.TryGetValue<bool>("IsKwtFromProp", out isKeywordTypeFromProperty))
        this.IsKeywordTypeFromProperty = isKeywordTypeFromProperty;
      IItemID keywordType;
      if (configuration.TryGetValue<IItemID>("KeywordTypeID", out keywordType))
        this.KeywordTypeID = keywordType.ID;
      string keywordTypePropertyName;
      if (configuration.TryGetValue<string>("KwtPropertyName", out keywordTypePropertyName))
        this.KeywordTypePropertyName = keywordTypePropertyName;
      bool allMIKSInstances;
      // This is the last step, so the early return only skips the AllMIKSInstances assignment.
      if (!configuration.TryGetValue<bool>("AllMIKSInstances", out allMIKSInstances))
        return;
      this.AllMIKSInstances = allMIKSInstances;
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfigurationSerializationContext>(ctx, nameof (ctx));
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      configuration.Set("Exists", this.Exists);
      // A zero ID is left out, so converting back keeps the earlier KeywordTypeID instead of
      // resetting it to 0.
      if (this.KeywordTypeID != 0L)
        configuration.Set("KeywordTypeID", ctx.ItemID.Create(IDType.KeywordType, this.KeywordTypeID));
      configuration.Set("IsKwtFromProp", this.IsKeywordTypeFromProperty);
      // A null property name is left out here, while Write stores it as an empty string.
      if (this.IsKeywordTypeFromProperty && this.KeywordTypePropertyName != null)
        configuration.Set("KwtPropertyName", this.KeywordTypePropertyName);
      // This is sent whatever Exists is, while Write drops it for the does-not-exist form.
      configuration.Set("AllMIKSInstances", this.AllMIKSInstances);
    }

    /// <summary>
    /// New instances start with Exists false, KeywordTypeID 0 (no keyword type), a null property
    /// name and both flags false.
    /// </summary>
    private bool _exists;
    private bool _isKeywordTypeFromProperty;
    private long _keywordTypeID;
    private string _keywordTypePropertyName;
    private bool _allMIKSInstances;

    /// <summary>
    /// These match the keys used by the Convert methods, which spell them as string literals rather
    /// than using these constants.
    /// </summary>
    private static class TaskConfigurationConstants {
      public const string Exists = "Exists";
      public const string IsKeywordTypeFromProperty = "IsKwtFromProp";
      public const string KeywordTypeID = "KeywordTypeID";
      public const string KeywordTypePropertyName = "KwtPropertyName";
      public const string AllMIKSInstances = "AllMIKSInstances";
    }
  }
}
