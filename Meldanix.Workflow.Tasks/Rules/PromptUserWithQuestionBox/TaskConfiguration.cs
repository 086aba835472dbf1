/*
 * Holds the settings of a question-box prompt: the question text, three button captions, a
 * hide-cancel flag, an abort-task-list-only flag and a keyword type for the answer. In the stored
 * rule record, the texts and the keyword type each have their own column, and the two flags are
 * packed as bits into the FLAGS column. The studio conversion methods map the same settings to
 * named keys and represent the keyword type as an item ID, where 0 corresponds to the None item
 * ID.
 */
using System.Runtime.CompilerServices;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.PromptUserWithQuestionBox {
  public class TaskConfiguration : TaskConfigurationBase {
    public TaskConfiguration() {
    }

    public string QuestionText {
      get {
        return this._questionText;
      }
      set {
        this.SetField<string>(ref this._questionText, value, nameof (QuestionText));
      }
    }

    public string YesButtonCaption {
      get {
        return this._yesButtonCaption;
      }
      set {
        this.SetField<string>(ref this._yesButtonCaption, value, nameof (YesButtonCaption));
      }
    }

    public string NoButtonCaption {
      get {
        return this._noButtonCaption;
      }
      set {
        this.SetField<string>(ref this._noButtonCaption, value, nameof (NoButtonCaption));
      }
    }

    public string CancelButtonCaption {
      get {
        return this._cancelButtonCaption;
      }
      set {
        this.SetField<string>(ref this._cancelButtonCaption, value, nameof (CancelButtonCaption));
      }
    }

    public bool HideCancelButton {
      get {
        return this._hideCancelButton;
      }
      set {
        this.SetField<bool>(ref this._hideCancelButton, value, nameof (HideCancelButton));
      }
    }

    public bool AbortTaskListOnly {
      get {
        return this._abortTaskListOnly;
      }
      set {
        this.SetField<bool>(ref this._abortTaskListOnly, value, nameof (AbortTaskListOnly));
      }
    }

    public long AnswerKeywordTypeID {
      get {
        return this._answerKeywordTypeID;
      }
      set {
        this.SetField<long>(ref this._answerKeywordTypeID, value, nameof (AnswerKeywordTypeID));
      }
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
      ITaskTypeConfigurationInternalReader configurationAs = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
      // FLAGS is read once, and both boolean settings below are derived from its bits.
      long valueOrDefault = configurationAs.ReadColumn<long>(ruletable.Columns.FLAGS);
      this.QuestionText = configurationAs.ReadColumn<string>(ruletable.Columns.QUESTIONTEXT);
      this.YesButtonCaption = configurationAs.ReadColumn<string>(ruletable.Columns.BUTTON1TEXT);
      this.NoButtonCaption = configurationAs.ReadColumn<string>(ruletable.Columns.BUTTON2TEXT);
      this.CancelButtonCaption = configurationAs.ReadColumn<string>(ruletable.Columns.BUTTON3TEXT);
      this.HideCancelButton = FlagUtility.IsFlagSet<RuleTableFlags>(valueOrDefault, RuleTableFlags.HideCancel);
      this.AbortTaskListOnly = FlagUtility.IsFlagSet<RuleTableFlags>(valueOrDefault, RuleTableFlags.AbortTaskListOnly);
      // A stored value of 0 or below is ignored, so AnswerKeywordTypeID keeps its current value,
      // which is 0 on a new instance.
      long valueOrDefault1 = configurationAs.ReadColumn<long>(ruletable.Columns.ANSWERKEYTYPE);
      if (valueOrDefault1 <= 0L)
        return;
      this.AnswerKeywordTypeID = valueOrDefault1;
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
      ITaskTypeConfigurationInternalWriter configurationAs = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
      // Null texts are skipped, so their columns are not written. Because the fields start as
      // empty strings, they are null only if a caller set them to null.
      if (this.QuestionText != null)
        configurationAs.WriteColumn<string>(ruletable.Columns.QUESTIONTEXT, this.QuestionText);
      if (this.YesButtonCaption != null)
        configurationAs.WriteColumn<string>(ruletable.Columns.BUTTON1TEXT, this.YesButtonCaption);
      if (this.NoButtonCaption != null)
        configurationAs.WriteColumn<string>(ruletable.Columns.BUTTON2TEXT, this.NoButtonCaption);
      if (this.CancelButtonCaption != null)
        configurationAs.WriteColumn<string>(ruletable.Columns.BUTTON3TEXT, this.CancelButtonCaption);
      long value = 0;
      // Built from 0, so only these two bits are set. For example, HideCancelButton true and
      // AbortTaskListOnly false give a FLAGS value with only the HideCancel bit set, and any other
      // stored bits are cleared.
      long flags = FlagUtility.SetFlag<RuleTableFlags>(FlagUtility.SetFlag<RuleTableFlags>(value, RuleTableFlags.HideCancel, this.HideCancelButton), RuleTableFlags.AbortTaskListOnly, this.AbortTaskListOnly);
      configurationAs.WriteColumn<long>(ruletable.Columns.FLAGS, flags);
      // Always written, including 0, which ReadOverride then treats as unset.
      configurationAs.WriteColumn<long>(ruletable.Columns.ANSWERKEYTYPE, this.AnswerKeywordTypeID);
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      // As in WriteOverride, null texts are left out, so the studio configuration has no key for
      // them.
      if (this.QuestionText != null)
        configuration.Set("QuestionText", this.QuestionText);
      if (this.YesButtonCaption != null)
        configuration.Set("YesButtonCaption", this.YesButtonCaption);
      if (this.NoButtonCaption != null)
        configuration.Set("NoButtonCaption", this.NoButtonCaption);
      if (this.CancelButtonCaption != null)
        configuration.Set("CancelButtonCaption", this.CancelButtonCaption);
      configuration.Set("HideCancelButton", this.HideCancelButton);
      configuration.Set("AbortTaskListOnly", this.AbortTaskListOnly);
      // A value of 0 becomes ctx.ItemID.None; any other value becomes a KeywordType item ID.
      configuration.Set("AnswerKeywordTypeID", this.AnswerKeywordTypeID == 0L ? ctx.ItemID.None : ctx.ItemID.Create(IDType.KeywordType, this.AnswerKeywordTypeID));
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      string questionText;
      // Each key that is absent leaves its property unchanged.
      if (configuration.TryGetValue<string>("QuestionText", out questionText))
        this.QuestionText = questionText;
      string yesButtonCaption;
      if (configuration.TryGetValue<string>("YesButtonCaption", out yesButtonCaption))
        this.YesButtonCaption = yesButtonCaption;
      string noButtonCaption;
      if (configuration.TryGetValue<string>("NoButtonCaption", out noButtonCaption))
        this.NoButtonCaption = noButtonCaption;
      string cancelButtonCaption;
      if (configuration.TryGetValue<string>("CancelButtonCaption", out cancelButtonCaption))
        this.CancelButtonCaption = cancelButtonCaption;
      bool hideCancelButton;
      if (configuration.TryGetValue<bool>("HideCancelButton", out hideCancelButton))
        this.HideCancelButton = hideCancelButton;
      bool abortTaskListOnly;
      if (configuration.TryGetValue<bool>("AbortTaskListOnly", out abortTaskListOnly))
        this.AbortTaskListOnly = abortTaskListOnly;
      IItemID answerKeywordType;
      if (!configuration.TryGetValue<IItemID>("AnswerKeywordTypeID", out answerKeywordType))
        return;
      // This is the inverse of the mapping in ConvertToStudioTaskConfigurationOverride: a None
      // item ID gives 0, and any other item ID gives its ID.
      this.AnswerKeywordTypeID = answerKeywordType.IsNone ? 0L : answerKeywordType.ID;
    }

    private bool _hideCancelButton;
    private bool _abortTaskListOnly;
    /// <summary>
    /// The texts start empty rather than null, so on a new instance WriteOverride and the studio
    /// conversion write them as empty strings.
    /// </summary>
    private string _questionText = string.Empty;
    private string _yesButtonCaption = string.Empty;
    private string _noButtonCaption = string.Empty;
    private string _cancelButtonCaption = string.Empty;
    private long _answerKeywordTypeID;

    /// <summary>
    /// These key names match the literal strings used by the two studio conversion methods.
    /// </summary>
    private static class TaskConfigurationConstants {
      public const string QuestionText = "QuestionText";
      public const string YesButtonCaption = "YesButtonCaption";
      public const string NoButtonCaption = "NoButtonCaption";
      public const string CancelButtonCaption = "CancelButtonCaption";
      public const string HideCancelButton = "HideCancelButton";
      public const string AbortTaskListOnly = "AbortTaskListOnly";
      public const string AnswerKeywordTypeID = "AnswerKeywordTypeID";
    }
  }
}
