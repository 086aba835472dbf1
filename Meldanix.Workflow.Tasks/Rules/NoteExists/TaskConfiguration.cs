/*
 * Holds the settings of a rule that checks whether a note exists or does not exist, for a note
 * type given either as a fixed ID or through a property name. In the stored rule record, the
 * exists or does-not-exist choice is not kept as a value; it is encoded as the task type, and the
 * property-name mode is signalled only by whether a PropertyName value is present. The studio
 * conversion methods use their own keys, including an explicit flag for the property-name mode.
 */
using System.Runtime.CompilerServices;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.NoteExists {
  public class TaskConfiguration : TaskConfigurationBase {
    public TaskConfiguration() {
    }

    public TaskConfiguration.Behavior RuleBehavior {
      get {
        return this._ruleBehavior;
      }
      set {
        this.SetField<TaskConfiguration.Behavior>(ref this._ruleBehavior, value, nameof (RuleBehavior));
      }
    }

    public bool IsNoteTypeIDFromProperty {
      get {
        return this._isNoteTypeIDFromProperty;
      }
      set {
        this.SetField<bool>(ref this._isNoteTypeIDFromProperty, value, nameof (IsNoteTypeIDFromProperty));
      }
    }

    public long NoteTypeID {
      get {
        return this._noteTypeID;
      }
      set {
        this.SetField<long>(ref this._noteTypeID, value, nameof (NoteTypeID));
      }
    }

    public string NoteTypeIDPropertyName {
      get {
        return this._noteTypeIDPropertyName;
      }
      set {
        this.SetField<string>(ref this._noteTypeIDPropertyName, value, nameof (NoteTypeIDPropertyName));
      }
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
      ITaskTypeConfigurationInternalReader configurationAs = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
      // NoteTypeID is always read from its column, even when the property-name mode is in use.
      this.NoteTypeID = configurationAs.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
      string propertyName;
      // Only whether the PropertyName key exists decides the mode. The name is then read again
      // with Get, which defaults to an empty string.
      if (reader.TryGetValue("PropertyName", out propertyName)) {
        this.IsNoteTypeIDFromProperty = true;
        this.NoteTypeIDPropertyName = reader.Get("PropertyName", string.Empty);
      }
      else
        this.IsNoteTypeIDFromProperty = false;
      // Any task type other than Doc_NoteDoesNotExist maps to NoteExists.
      this.RuleBehavior = configurationAs.GetTaskType<RuleType>() == RuleType.Doc_NoteDoesNotExist ? TaskConfiguration.Behavior.NoteDoesNotExist : TaskConfiguration.Behavior.NoteExists;
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
      ITaskTypeConfigurationInternalWriter configurationAs = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
      // The column is always written. The PropertyName key is written only in property-name mode,
      // so on the next read its absence switches the rule back to fixed-ID mode.
      configurationAs.WriteColumn<long>(ruletable.Columns.NOTETYPENUM, this.NoteTypeID);
      if (this.IsNoteTypeIDFromProperty)
        writer.Set("PropertyName", (this.NoteTypeIDPropertyName ?? string.Empty));
      if (this.RuleBehavior == TaskConfiguration.Behavior.NoteExists)
        configurationAs.SetTaskType(RuleType.Doc_NoteExists);
      else
        configurationAs.SetTaskType(RuleType.Doc_NoteDoesNotExist);
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      bool isNoteNotExists;
      // A missing key defaults to NoteExists, while other missing keys here leave their fields
      // unchanged.
      if (configuration.TryGetValue<bool>("IsNoteNotExists", out isNoteNotExists))
        this.RuleBehavior = isNoteNotExists ? TaskConfiguration.Behavior.NoteDoesNotExist : TaskConfiguration.Behavior.NoteExists;
      else
        this.RuleBehavior = TaskConfiguration.Behavior.NoteExists;
      // Reset first so that a missing IsNoteFromProp key means fixed-ID mode.
      this.IsNoteTypeIDFromProperty = false;
      bool isNoteFromProperty;
      if (configuration.TryGetValue<bool>("IsNoteFromProp", out isNoteFromProperty))
        this.IsNoteTypeIDFromProperty = isNoteFromProperty;
      // Only the key that belongs to the chosen mode is read. The other field keeps its previous
      // value, and a missing key returns early without changing anything.
      if (this.IsNoteTypeIDFromProperty) {
        string propertyName;
        if (!configuration.TryGetValue<string>("NotePropertyName", out propertyName))
          return;
        this.NoteTypeIDPropertyName = propertyName;
      }
      else {
        IItemID noteType;
        if (!configuration.TryGetValue<IItemID>("NoteType", out noteType))
          return;
        this.NoteTypeID = noteType.ID;
      }
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfigurationSerializationContext>(ctx, nameof (ctx));
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      // This is the inverse of the behaviour mapping in
      // ConvertFromStudioTaskConfigurationOverride.
      configuration.Set("IsNoteNotExists", (this.RuleBehavior == TaskConfiguration.Behavior.NoteDoesNotExist));
      configuration.Set("IsNoteFromProp", this.IsNoteTypeIDFromProperty);
      if (this.IsNoteTypeIDFromProperty) {
        configuration.Set("NotePropertyName", (this.NoteTypeIDPropertyName ?? string.Empty));
      }
      else {
        IStudioTaskConversionItemIdUtils itemId = ctx.ItemID;
        IDType idType = IDType.NoteType;
        long noteTypeId = this.NoteTypeID;
        // The fixed note type is sent as an item ID of type NoteType.
        configuration.Set("NoteType", itemId.Create(idType, noteTypeId));
      }
    }

    private TaskConfiguration.Behavior _ruleBehavior;
    private bool _isNoteTypeIDFromProperty;
    private string _noteTypeIDPropertyName;
    private long _noteTypeID;

    /// <summary>
    /// IfNotExists and NotExists have the same value as NoteDoesNotExist, so a comparison against
    /// any of the three gives the same result.
    /// </summary>
    public enum Behavior {
      NoteExists,
      NoteDoesNotExist,
      IfNotExists = NoteDoesNotExist,
      NotExists = NoteDoesNotExist,
    }

    private static class TaskConfigurationConstants {
      public const string IsNoteNotExists = "IsNoteNotExists";
      public const string IsNoteFromProperty = "IsNoteFromProp";
      public const string NoteTypeID = "NoteType";
      public const string NotePropertyName = "NotePropertyName";
    }
  }
}
