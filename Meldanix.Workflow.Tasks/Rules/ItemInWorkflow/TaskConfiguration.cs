/*
 * Holds the settings of a rule that can match either anywhere in the workflow or only in a chosen
 * list of queues, along with an exclude-current-queue option and a related-documents option. Read
 * and Write move these settings to and from a stored rule record: some live as bits in its FLAGS
 * column and the rest as named values. The two studio conversion methods map the same settings to
 * a separate set of keys. In every path, the queue list is only used when AnywhereInWF is false,
 * and ExcludeCurrentQueue only keeps a true value when AnywhereInWF is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.ItemInWorkflow {
  public class TaskConfiguration : TaskConfigurationBase {
    public TaskConfiguration() {
    }

    public bool AnywhereInWF {
      get {
        return this._anywhereInWF;
      }
      set {
        this.SetField<bool>(ref this._anywhereInWF, value, nameof (AnywhereInWF));
      }
    }

    public IEnumerable<long> QueueIDs {
      get {
        return this._queueIds;
      }
      set {
        this.SetField<IEnumerable<long>>(ref this._queueIds, value, nameof (QueueIDs));
      }
    }

    public bool UseRelatedDocuments {
      get {
        return this._useRelatedDocuments;
      }
      set {
        this.SetField<bool>(ref this._useRelatedDocuments, value, nameof (UseRelatedDocuments));
      }
    }

    public bool ExcludeCurrentQueue {
      get {
        return this._excludeCurrentQueue;
      }
      set {
        this.SetField<bool>(ref this._excludeCurrentQueue, value, nameof (ExcludeCurrentQueue));
      }
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationReader>(reader, nameof (reader));
      // AnywhereInWF comes from the HasDocumentRelatedConfiguration bit of the FLAGS column. The
      // same long value is reused below for the UseRelatedForTasks bit.
      long valueOrDefault = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader).ReadColumn<long>(ruletable.Columns.FLAGS);
      this.AnywhereInWF = FlagUtility.IsFlagSet<RuleTableFlags>(valueOrDefault, RuleTableFlags.HasDocumentRelatedConfiguration);
      // Cleared first so that a queue-list record never keeps an ExcludeCurrentQueue value left
      // over from earlier. When AnywhereInWF is true, QueueIDs is not touched and keeps its
      // current value.
      this.ExcludeCurrentQueue = false;
      if (!this.AnywhereInWF) {
        List<long> longList = new List<long>();
        long queueCount = reader.Get("QueueCount", 0L);
        // Queue keys are 1-based and bounded by QueueCount. For example, QueueCount 2 reads Queue1
        // and Queue2. A missing key yields the default 0, and zero IDs are skipped.
        for (int index = 1; (long) index <= queueCount; ++index) {
          long queueId = reader.Get(string.Format("Queue{0}", index), 0L);
          if (queueId != 0L)
            longList.Add(queueId);
        }
        this.QueueIDs = (IEnumerable<long>) longList;
      }
      else
        this.ExcludeCurrentQueue = reader.Get("ExcludeCurrentQueue", false);
      // The related-documents bit is only honoured when RelatedConfiguration is set. Otherwise the
      // option is forced off.
      if (this.RelatedConfiguration != null)
        this.UseRelatedDocuments = FlagUtility.IsFlagSet<RuleTableFlags>(valueOrDefault, RuleTableFlags.UseRelatedForTasks);
      else
        this.UseRelatedDocuments = false;
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
      Guard.VerifyArgumentNotNull<ITaskTypeConfigurationWriter>(writer, nameof (writer));
      ITaskTypeConfigurationInternalWriter configurationAs = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
      long value = 0;
      // Building from 0 means only the bits set here survive, so any other bits already in the
      // stored FLAGS column are cleared on write.
      long flags = FlagUtility.SetFlag<RuleTableFlags>(value, RuleTableFlags.HasDocumentRelatedConfiguration, this.AnywhereInWF);
      if (!this.AnywhereInWF) {
        // The IDs are materialised once, so the written QueueCount always equals the number of
        // QueueN keys. For example, three IDs write Queue1, Queue2, Queue3 and then QueueCount 3.
        long[] array = this.QueueIDs.ToArray<long>();
        for (int index = 0; index < array.Length; ++index) {
          long queueId = array[index];
          writer.Set(string.Format("Queue{0}", (index + 1)), queueId);
        }
        writer.Set("QueueCount", (long) array.Length);
      }
      if (this.RelatedConfiguration != null) {
        flags = FlagUtility.SetFlag<RuleTableFlags>(flags, RuleTableFlags.UseRelatedForTasks, this.UseRelatedDocuments);
        // Only when RelatedConfiguration is set is the task type switched to the related-item
        // variant; otherwise the task type is left unchanged.
        configurationAs.SetTaskType(RuleType.Doc_RelatedItemInWorkflow);
      }
      configurationAs.WriteColumn<long>(ruletable.Columns.FLAGS, flags);
      // Always written, but it is false unless AnywhereInWF is true, which matches the reset in
      // ReadOverride.
      writer.Set("ExcludeCurrentQueue", (this.ExcludeCurrentQueue && this.AnywhereInWF));
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      bool anywhereInWF;
      // A key that is absent leaves the current property value unchanged.
      if (configuration.TryGetValue<bool>("AnywhereInWF", out anywhereInWF))
        this.AnywhereInWF = anywhereInWF;
      IItemID[] queueIds;
      if (configuration.TryGetValue<IItemID[]>("QueueIds", out queueIds))
        this.QueueIDs = ((IEnumerable<IItemID>) queueIds).Select<IItemID, long>((Func<IItemID, long>) (i => i.ID));
      bool useRelatedDocuments;
      if (configuration.TryGetValue<bool>("UseRelDocsForTasks", out useRelatedDocuments))
        this.UseRelatedDocuments = useRelatedDocuments;
      bool excludeCurrentQueue;
      // This reads the AnywhereInWF value that may have just been updated above, so the
      // AnywhereInWF step must run before this one.
      if (!this.AnywhereInWF || !configuration.TryGetValue<bool>("ExcludeCurrentQueue", out excludeCurrentQueue))
        this.ExcludeCurrentQueue = false;
      else
        this.ExcludeCurrentQueue = excludeCurrentQueue;
    }

    protected override void ConvertToStudioTaskConfigurationOverride(
      ITaskConfigurationSerializationContext ctx,
      ITaskConfiguration configuration) {
      Guard.VerifyArgumentNotNull<ITaskConfigurationSerializationContext>(ctx, nameof (ctx));
      Guard.VerifyArgumentNotNull<ITaskConfiguration>(configuration, nameof (configuration));
      configuration.Set("AnywhereInWF", this.AnywhereInWF);
      // A null QueueIDs is sent as an empty list of queue item IDs.
      configuration.Set("QueueIds", ctx.ItemID.Create(IDType.WFQueue, this.QueueIDs ?? Enumerable.Empty<long>()));
      configuration.Set("UseRelDocsForTasks", this.UseRelatedDocuments);
      // Mirrors WriteOverride: ExcludeCurrentQueue is reported only when AnywhereInWF is true.
      configuration.Set("ExcludeCurrentQueue", (this.AnywhereInWF ? this.ExcludeCurrentQueue : false));
    }

    private bool _anywhereInWF;
    private bool _useRelatedDocuments;
    private bool _excludeCurrentQueue;
    /// <summary>
    /// Starts empty, so WriteOverride and the studio conversion can enumerate QueueIDs on a new
    /// instance.
    /// </summary>
    private IEnumerable<long> _queueIds = Enumerable.Empty<long>();

    /// <summary>
    /// These key names match the literal strings used by the studio conversion methods.
    /// </summary>
    private static class TaskConfigurationConstants {
      public const string AnywhereInWF = "AnywhereInWF";
      public const string QueueIds = "QueueIds";
      public const string UseRelDocsForTasks = "UseRelDocsForTasks";
      public const string ExcludeCurrentQueue = "ExcludeCurrentQueue";
    }
  }
}
