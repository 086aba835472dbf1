/*
 * Maps the print settings of a batch print task between persisted storage and the studio's
 * ITaskConfiguration. The settings are a print queue, a print format, a folder type, whether the
 * current document is included, and two booleans packed into a flags value. Storage keeps the
 * queue and flags in table columns and the rest as named values. IsPrintDialogShowed is stored
 * inverted, as the HidePrintDialog flag, in both storage and the studio. A print format ID of 0
 * corresponds to the studio's ItemID.None.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;

namespace Meldanix.Workflow.Tasks.Actions.PrintBatch
{
  public class TaskConfiguration : TaskConfigurationBase
  {
    private long _printQueueID;
    private long _printFormatID;
    private bool _isPrintDlgShowed;
    private bool _isFirstRevPrinted;
    private long _folderTypeID;
    private bool _isThisDocumentIncluded;

    public TaskConfiguration()
    {
    }

    public long PrintQueueID
    {
      get { return _printQueueID; }
      set { SetField(ref _printQueueID, value); }
    }

    public long PrintFormatID
    {
      get { return _printFormatID; }
      set { SetField(ref _printFormatID, value); }
    }

    public long FolderTypeID
    {
      get { return _folderTypeID; }
      set { SetField(ref _folderTypeID, value); }
    }

    public bool IsPrintDialogShowed
    {
      get { return _isPrintDlgShowed; }
      set { SetField(ref _isPrintDlgShowed, value); }
    }

    public bool IsFirstRevisionPrinted
    {
      get { return _isFirstRevPrinted; }
      set { SetField(ref _isFirstRevPrinted, value); }
    }

    public bool IsThisDocumentIncluded
    {
      get { return _isThisDocumentIncluded; }
      set { SetField(ref _isThisDocumentIncluded, value); }
    }

    /// <summary>
    /// The studio keys. The stored names used in ReadOverride and WriteOverride are separate
    /// literals such as "Folder Type" and "Include Current Document".
    /// </summary>
    internal static class TaskConfigurationConstants
    {
      public const string Flags = "Flags";
      public const string PrintQueue = "PrintQueue";
      public const string PrintFormat = "PrintFormat";
      public const string FolderType = "FolderType";
      public const string IncludeThisDocument = "IncludeThisDocument";
    }

    protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
    {
      Guard.VerifyArgumentNotNull(reader, nameof(reader));

      var readerInternal = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

      // A stored folder type of zero or less is ignored, and WriteOverride likewise writes it only
      // when positive.
      if (reader.TryGetValue("Folder Type", out long folderTypeId))
      {
        if (folderTypeId > 0)
          FolderTypeID = folderTypeId;
      }
      
      PrintQueueID = readerInternal.ReadColumn<long>(action.Columns.PQUEUENUM);

      if (reader.TryGetValue("PrintFormatID", out long printFormat))
        PrintFormatID = printFormat;

      // The inclusion setting is stored as a long. Only 1 means true, so a value such as 2 reads
      // as false.
      if (reader.TryGetValue("Include Current Document", out long includeThisDocument))
        IsThisDocumentIncluded = includeThisDocument == 1 ? true : false;

      var flags = readerInternal.ReadColumn<long>(action.Columns.FLAGS);

      // The dialog is shown unless HidePrintDialog is set. A flags value of 0 therefore gives
      // IsPrintDialogShowed = true and IsFirstRevisionPrinted = false.
      IsPrintDialogShowed = !FlagUtility.IsFlagSet<ActionFlags>(flags, ActionFlags.HidePrintDialog);
      IsFirstRevisionPrinted = FlagUtility.IsFlagSet<ActionFlags>(flags, ActionFlags.UseActiveKeywords);
    }

    protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
    {
      Guard.VerifyArgumentNotNull(writer, nameof(writer));
      var writerInternal = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

      if (FolderTypeID > 0)
        writer.Set("Folder Type", FolderTypeID);

      writerInternal.WriteColumn(action.Columns.PQUEUENUM, PrintQueueID);
      writer.Set("PrintFormatID", PrintFormatID);
      writer.Set("Include Current Document", IsThisDocumentIncluded ? 1L : 0L);

      // The flags are built from zero, so any other bits previously in the FLAGS column are
      // cleared on save.
      long flags = 0;
      flags = FlagUtility.SetFlag(flags, ActionFlags.HidePrintDialog, !IsPrintDialogShowed);
      flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, IsFirstRevisionPrinted);

      writerInternal.WriteColumn(action.Columns.FLAGS, flags);
    }

    protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      // A null item ID leaves the current value unchanged. For the print format, an item marked
      // IsNone maps to 0.
      if (configuration.TryGetValue(TaskConfigurationConstants.PrintQueue, out IItemID printQueue))
      {
        if (printQueue != null)
          PrintQueueID = printQueue.ID;
      }

      if (configuration.TryGetValue(TaskConfigurationConstants.PrintFormat, out IItemID printFormat))
      {
        if (printFormat != null)
          PrintFormatID = printFormat.IsNone ? 0 : printFormat.ID;
      }

      if (configuration.TryGetValue(TaskConfigurationConstants.FolderType, out IItemID folderType))
      {
        if (folderType != null)
          FolderTypeID = folderType.ID;
      }

      if (configuration.TryGetValue(TaskConfigurationConstants.IncludeThisDocument, out bool includeThisDocument))
        IsThisDocumentIncluded = includeThisDocument;

      // The return value is ignored, so the flags value left by a failed lookup is decoded as if
      // it were present.
      configuration.TryGetValue(TaskConfigurationConstants.Flags, out long flags);
      IsPrintDialogShowed = !FlagUtility.IsFlagSet<ActionFlags>(flags, ActionFlags.HidePrintDialog);
      IsFirstRevisionPrinted = FlagUtility.IsFlagSet<ActionFlags>(flags, ActionFlags.UseActiveKeywords);
    }

    protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
    {
      Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

      configuration.Set(TaskConfigurationConstants.PrintQueue, ctx.ItemID.Create(IDType.PrintQueue, PrintQueueID));
      // An ID of 0 is sent as ItemID.None, the reverse of the IsNone-to-0 mapping in
      // ConvertFromStudioTaskConfigurationOverride. The queue and folder type are always sent as
      // created item IDs, even when they are 0.
      if (PrintFormatID == 0)
        configuration.Set(TaskConfigurationConstants.PrintFormat, ctx.ItemID.None);
      else
        configuration.Set(TaskConfigurationConstants.PrintFormat, ctx.ItemID.Create(IDType.PrintFormat, PrintFormatID));
      configuration.Set(TaskConfigurationConstants.FolderType, ctx.ItemID.Create(IDType.FolderType, FolderTypeID));
      configuration.Set(TaskConfigurationConstants.IncludeThisDocument, IsThisDocumentIncluded);

      long flags = 0;
      flags = FlagUtility.SetFlag(flags, ActionFlags.HidePrintDialog, !IsPrintDialogShowed);
      flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, IsFirstRevisionPrinted);
      configuration.Set(TaskConfigurationConstants.Flags, flags);
    }
  }
}
