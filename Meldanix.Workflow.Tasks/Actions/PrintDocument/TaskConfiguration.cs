/*
 * Holds the settings of a print action and moves them between two forms. The stored action record
 * is read and written through column access plus one named value. The Studio configuration is read
 * and written as keyed values and item IDs. ReadOverride and WriteOverride handle the stored form,
 * and the two Convert overrides handle the Studio form. In both forms three booleans share one
 * flags word, each mapped to its own ActionFlags bit, and the print dialog bit is kept inverted.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using System;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.PrintDocument {
    public class TaskConfiguration : TaskConfigurationBase {
        private long _printQueueID;
        private long _printFormatID;
        /// <summary>
        /// Kept in the positive sense here, while both the stored and the Studio flags hold the
        /// opposite bit, HidePrintDialog.
        /// </summary>
        private bool _isPrintDlgShowed;
        private bool _isFirstRevPrinted;
        private bool _areSpecificPagesPrinted;
        /// <summary>
        /// StartPage and EndPage matter in the stored form only while AreSpecificPagesPrinted is
        /// true, because WriteOverride skips their columns otherwise.
        /// </summary>
        private long _startPage;
        private long _endPage;

        public TaskConfiguration() {
            //// Defaults
        }

        /* External Properties */
        public long PrintQueueID {
            get { return _printQueueID; }
            set { SetField(ref _printQueueID, value); }
        }

        public long PrintFormatID {
            get { return _printFormatID; }
            set { SetField(ref _printFormatID, value); }
        }

        public bool IsPrintDialogShowed {
            get { return _isPrintDlgShowed; }
            set { SetField(ref _isPrintDlgShowed, value); }
        }

        public bool IsFirstRevisionPrinted {
            get { return _isFirstRevPrinted; }
            set { SetField(ref _isFirstRevPrinted, value); }
        }

        public bool AreSpecificPagesPrinted {
            get { return _areSpecificPagesPrinted; }
            set { SetField(ref _areSpecificPagesPrinted, value); }
        }

        public long StartPage {
            get { return _startPage; }
            set { SetField(ref _startPage, value); }
        }

        public long EndPage {
            get { return _endPage; }
            set { SetField(ref _endPage, value); }
        }

        //// Read/Write section
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Both page columns are read every time, even when the page-range flag below is clear,
            // so the properties take whatever those columns hold.
            this.StartPage = internalReader.ReadColumn<long>(Schema.action.Columns.STATENUMFROM);
            this.EndPage = internalReader.ReadColumn<long>(Schema.action.Columns.STATENUMTO);

            this.PrintQueueID = internalReader.ReadColumn<long>(Schema.action.Columns.PQUEUENUM);
            long printFormat;
            // The print format lives in a named value rather than a column, and WriteOverride
            // writes it only when it is non-zero, so a missing key leaves PrintFormatID at its
            // current value, which is 0 on a new instance.
            if (reader.TryGetValue(TaskConfigurationConstants.PrintFormatID, out printFormat)) {
                this.PrintFormatID = printFormat;
            }

            var flags = internalReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
            // Negated: a set HidePrintDialog bit means the dialog is not shown. The first-revision
            // setting is carried by the UseActiveKeywords bit.
            this.IsPrintDialogShowed = !FlagUtility.IsFlagSet(flags, ActionFlags.HidePrintDialog);
            this.IsFirstRevisionPrinted = FlagUtility.IsFlagSet(flags, ActionFlags.UseActiveKeywords);
            this.AreSpecificPagesPrinted = FlagUtility.IsFlagSet(flags, ActionFlags.UsePageRangeForPrinting);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, "writer");

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Example: with AreSpecificPagesPrinted false and pages 3 to 7, neither page column is
            // written, and ReadOverride later reads back whatever those columns then hold.
            if (this.AreSpecificPagesPrinted) {
                internalWriter.WriteColumn(Schema.action.Columns.STATENUMFROM, this.StartPage);
                internalWriter.WriteColumn(Schema.action.Columns.STATENUMTO, this.EndPage);
            }

            internalWriter.WriteColumn(Schema.action.Columns.PQUEUENUM, this.PrintQueueID);
            // Zero means no format and is left out, which matches the TryGetValue check in
            // ReadOverride.
            if (PrintFormatID != 0) {
                writer.Set(TaskConfigurationConstants.PrintFormatID, this.PrintFormatID);
            }

            // Because the word starts from 0, the written FLAGS column carries only these three
            // bits, and any other bit it held before is not kept.
            long flags = 0;
            // Example: IsPrintDialogShowed true passes false for HidePrintDialog, so that bit
            // stays clear.
            flags = FlagUtility.SetFlag(flags, ActionFlags.HidePrintDialog, !this.IsPrintDialogShowed);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, this.IsFirstRevisionPrinted);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UsePageRangeForPrinting, this.AreSpecificPagesPrinted);
            internalWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);
        }
        
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID printQueue;
            // A null item ID is treated like a missing key and leaves PrintQueueID unchanged.
            if (configuration.TryGetValue(TaskConfigurationConstants.PrintQueue, out printQueue) && printQueue != null) {
                PrintQueueID = printQueue.ID;
            }

            IItemID printFormat;
            if (configuration.TryGetValue(TaskConfigurationConstants.PrintFormat, out printFormat) && printFormat != null) {
                // A None item maps to 0, the same value ConvertToStudio turns back into None, so
                // the no-format case survives a round trip.
                PrintFormatID = printFormat.IsNone ? 0 : printFormat.ID;
            }

            long pageStart;
            // The return value is ignored, so the page numbers and flags below take whatever
            // TryGetValue leaves in its out argument, whether or not the key was found.
            configuration.TryGetValue(TaskConfigurationConstants.PageRangeStart, out pageStart);
            StartPage = pageStart;

            long pageEnd;
            configuration.TryGetValue(TaskConfigurationConstants.PageRangeEnd, out pageEnd);
            EndPage = pageEnd;

            long flags;
            configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags);
            // Uses the same bit mapping as ReadOverride, including the inverted dialog bit, so
            // both forms agree on the flags word.
            IsPrintDialogShowed = !FlagUtility.IsFlagSet(flags, ActionFlags.HidePrintDialog);
            IsFirstRevisionPrinted = FlagUtility.IsFlagSet(flags, ActionFlags.UseActiveKeywords);
            AreSpecificPagesPrinted = FlagUtility.IsFlagSet(flags, ActionFlags.UsePageRangeForPrinting);
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The queue is always sent as an item ID, even when PrintQueueID is 0; only the format
            // has a None case.
            configuration.Set(TaskConfigurationConstants.PrintQueue, ctx.ItemID.Create(IDType.PrintQueue, PrintQueueID));
            if (PrintFormatID == 0) {
                configuration.Set(TaskConfigurationConstants.PrintFormat, ctx.ItemID.None);
            } else {
                configuration.Set(TaskConfigurationConstants.PrintFormat, ctx.ItemID.Create(IDType.PrintFormat, PrintFormatID));
            }
            // Unlike WriteOverride, the Studio form always carries the page range, whatever
            // AreSpecificPagesPrinted holds.
            configuration.Set(TaskConfigurationConstants.PageRangeStart, StartPage);
            configuration.Set(TaskConfigurationConstants.PageRangeEnd, EndPage);

            long flags = 0;
            flags = FlagUtility.SetFlag(flags, ActionFlags.HidePrintDialog, !IsPrintDialogShowed);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UseActiveKeywords, IsFirstRevisionPrinted);
            flags = FlagUtility.SetFlag(flags, ActionFlags.UsePageRangeForPrinting, AreSpecificPagesPrinted);
            configuration.Set(TaskConfigurationConstants.Flags, flags);
        }

        /// <summary>
        /// PrintFormatID names the stored named value, while PrintFormat, PrintQueue, the page
        /// range keys and Flags name Studio values.
        /// </summary>
        internal static class TaskConfigurationConstants {
            public const string Flags = "Flags";
            public const string PrintQueue = "PrintQueue";
            public const string PrintFormat = "PrintFormat";
            public const string PrintFormatID = "PrintFormatID";
            public const string PageRangeStart = "PageRangeStart";
            public const string PageRangeEnd = "PageRangeEnd";
        }
    }
}
