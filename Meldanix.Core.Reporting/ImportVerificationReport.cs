/*
 * Renders the outcome of an import as a text report built from a ProcessReport, version data and a
 * file name given to the constructor. Generation runs from the PreviewStoreReport event. It writes
 * a header whose status comes from the value set through SetProcessingStatus, one section each for
 * non-empty information, error and warning messages, then one section group per object type with a
 * table per import action. Sections are then reordered so the header and message sections sit
 * ahead of the type groups, and a flag keeps the work from running twice.
 */
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.Utility;
using Meldanix.Core.Reporting.Sections;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Reporting
{
    /// <summary>
    /// A report for displaying the results of an import
    /// </summary>
    public class ImportVerificationReport : SectionReport
    {
        #region Fields (2) 
        /// <summary>
        /// Log messages are rendered with this fixed culture, whatever culture the session uses.
        /// </summary>
        private static readonly CultureInfo _culture = CultureUtility.GetCulture("en-US");

        private readonly ProcessReport _report;
        private readonly VersionInformation _version;
        /// <summary>
        /// Set at the end of GenerateReport, so later raises of the event return at once instead of
        /// adding duplicate sections.
        /// </summary>
        private bool _reportGenerated;
        private readonly string _fileName;
        /// <summary>
        /// Stays ImportResultUnknown until SetProcessingStatus is called; the status is read only
        /// when the header is built, so it must be set before the event fires.
        /// </summary>
        private ImportReturnValue _result = ImportReturnValue.ImportResultUnknown;
        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Constructor for Import Verification report
        /// </summary>
        /// <param name="session"></param>
        /// <param name="report"></param>
        public ImportVerificationReport(Session session, ProcessReport report, VersionInformation version, string fileName)
            : base(session, ReportFormat.Text)
        {
            _report = report;
            _version = version;
            _fileName = fileName;
            DescriptionValue = "Import Verification Report";
            // Nothing is rendered here; the report is built lazily when the base class raises the
            // event.
            PreviewStoreReport += (sender, e) => this.GenerateReport();
        }
        #endregion Constructors 

        #region Public Methods (1) 
        /// <summary>
        /// Sets the <see cref="ImportReturnValue"/> of the imported package.
        /// </summary>
        /// <param name="result"></param>
        public void SetProcessingStatus(ImportReturnValue result)
        {
            _result = result;
        }
        #endregion Public Methods 
        #region Private Methods (8) 

        private void GenerateReport()
        {
            if (_reportGenerated) { return; }
            GenerateHeader();
            if (_report.Information.Any())
            {
                GenerateNotificationSection(ReportConstants.InfoLabel, _report.Information);
            }
            if (_report.Errors.Any())
            {
                GenerateNotificationSection(ReportConstants.ErrorLabel, _report.Errors);
            }
            if (_report.Warnings.Any())
            {
                GenerateNotificationSection(ReportConstants.WarningLabel, _report.Warnings);
            }
            // Type groups are created after the message sections, and the moves below lift the
            // fixed sections ahead of them.
            GenerateAllTypeSections();
            // These calls run in reverse of the wanted order: if each call puts its section first,
            // the result is header, errors, warnings, information, then the type groups.
            MoveSectionToBeginning(ReportConstants.InfoLabel);
            MoveSectionToBeginning(ReportConstants.WarningLabel);
            MoveSectionToBeginning(ReportConstants.ErrorLabel);
            MoveSectionToBeginning(ReportConstants.HeaderLabel);
            _reportGenerated = true;
        }

        private HeaderSection GenerateHeader()
        {
            var header = CreateSection<HeaderSection>(ReportConstants.HeaderLabel, DescriptionValue);
            header.Label = DescriptionValue;
            header.UserName = Session.User.Name;
            header.DataSource = Session.DataSourceName;
            header.SetVersionInformation(_version);
            header.DateStarted = this.StartDate;
            // Elapsed time is at least one second once a start time was marked, and if the stop
            // time is unset, GetElapsedTime marks it now.
            header.ElapsedTime = GetElapsedTime();
            header.ProcessingStatus = GenerateStatus();
            header.FileName = _fileName;
            return header;
        }

        private SimpleSection GenerateNotificationSection(string label, IEnumerable<ILogEvent> notifications)
        {
            // The label serves as both name and caption; GenerateReport later moves the section by
            // this same constant.
            var section = CreateSection<SimpleSection>(label, label);
            foreach (var notification in notifications)
            {
                section.AddLine(notification.GetMessage(_culture));
            }
            return section;
        }

        private void GenerateAllTypeSections()
        {
            // Hidden modifications are dropped before grouping, and the remaining ones are grouped
            // by TypeID in the order each type first appears.
            var modificationsGroupedByType =
                    from modification in _report.Modifications
                    where modification.IsVisible
                    group modification by modification.TypeID into typeGroup
                    select typeGroup;
            foreach (var typeGroup in modificationsGroupedByType)
            {
                GenerateTypeSection(typeGroup);
            }
        }

        private void GenerateTypeSection(IEnumerable<ImportedInstanceMetadata> modifications)
        {
            // A LINQ group is never empty, so First() always has an element; the first item's
            // TypeName names the group even if other items with the same TypeID carry different
            // names.
            SectionGroup group = CreateSection<SectionGroup>(modifications.First().TypeName, modifications.First().TypeName);
            var modificationsGroupedByAction =
                from modification in modifications
                group modification by modification.Action into actionGroup
                select actionGroup;
            foreach (var actionGroup in modificationsGroupedByAction)
            {
                // Each action gets its own table whose columns are set by CreateTableSection, and
                // AddRowToTable must supply the same number of cells for that action.
                TableSection table = CreateTableSection(actionGroup.Key);
                group.Add(table);
                foreach (var item in actionGroup)
                {
                    AddRowToTable(table, actionGroup.Key, item);
                }
            }
        }

        private string GenerateStatus()
        {
            string status = "Unknown";
            // Partial success counts as failure, so ImportResultPartiallySuccessful becomes
            // "Failure (ImportResultPartiallySuccessful)". Unknown and success print the bare enum
            // name, and any other value keeps the default "Unknown".
            switch (_result)
            {
                case ImportReturnValue.ImportResultPartiallySuccessful:
                case ImportReturnValue.ImportResultFail:
                    status = string.Format("Failure ({0})", _result.ToString());
                    break;
                case ImportReturnValue.ImportResultUnknown:
                case ImportReturnValue.ImportResultSuccess:
                    status = _result.ToString();
                    break;
            }
            return status;
        }

        private void AddRowToTable(TableSection table, ImportAction action, ImportedInstanceMetadata modification)
        {
            // Create rows hold the new item's ID and name, Replace rows add the column changes and
            // deleted child rows, and Map rows pair the package's ID and name with the target
            // item's. Any other action adds no row.
            switch (action)
            {
                case ImportAction.Create:
                    table.AddRow(modification.MappedItem.ID.ToString(), modification.MappedItem.Name.Display);
                    break;
                case ImportAction.Replace:
                    table.AddRow(modification.MappedItem.ID.ToString(), modification.MappedItem.Name.Display, GetModifiedColumnText(modification), GetReplacedChildrenText(modification));
                    break;
                case ImportAction.Map:
                    table.AddRow(modification.PackageID.ToString(), modification.InstanceName.Display, modification.MappedItem.ID.ToString(), modification.MappedItem.Name.Display);
                    break;
            }
        }

        private TableSection CreateTableSection(ImportAction action)
        {
            TableSection table = new TableSection();
            // The enum name becomes the table's name and GetActionText supplies its caption; an
            // action outside the three cases gets no columns and the caption "No Action Taken".
            table.Name = action.ToString();
            table.Label = GetActionText(action);
            switch (action)
            {
                case ImportAction.Create:
                    table.AddColumn("ID");
                    table.AddColumn("Name");
                    break;
                case ImportAction.Replace:
                    table.AddColumn("ID");
                    table.AddColumn("Name");
                    table.AddColumn("Changes");
                    table.AddColumn("Deleted Children");
                    break;
                case ImportAction.Map:
                    table.AddColumn("Source ID");
                    table.AddColumn("Source Name");
                    table.AddColumn("Destination ID");
                    table.AddColumn("Destination Name");
                    break;
                default:
                    break;
            }
            return table;
        }

        private string GetActionText(ImportAction action)
        {
            string actionText = string.Empty;
            switch (action)
            {
                case ImportAction.Create:
                    actionText = "Created Objects";
                    break;
                case ImportAction.Replace:
                    actionText = "Replaced Objects";
                    break;
                case ImportAction.Map:
                    actionText = "Mapped Objects";
                    break;
                default:
                    actionText = "No Action Taken";
                    break;
            }
            return actionText;
        }

        private string GetReplacedChildrenText(ImportedInstanceMetadata modification)
        {
            StringBuilder sb = new StringBuilder();
            // The leading newline starts the child rows below the first line of the cell, so with
            // no replaced children the text is just that newline.
            sb.AppendLine();
            foreach (DatabaseRow row in modification.ReplacedChildren)
            {
                sb.AppendFormat("\tRow in '{0}' with values: ", row.TableName);
                foreach (var column in row.ColumnValues)
                {
                    // Each column is written as name = 'value' followed by a comma and space, the
                    // last one included; for example, a row in table T with A=1 gives \tRow in 'T'
                    // with values: A = '1', .
                    sb.AppendFormat("{0} = '{1}', ", column.ColumnName, column.Value);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        private string GetModifiedColumnText(ImportedInstanceMetadata modification)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ModifiedColumn column in modification.ModifiedColumns)
            {
                // Each change is written as Name: 'old' -> 'new', with the trailing comma kept,
                // and no modified columns give an empty string.
                sb.AppendFormat("{0}: '{1}' -> '{2}', ", column.ColumnName, column.ColumnValueOld, column.ColumnValueNew);
            }
            return sb.ToString();
        }
        #endregion Private Methods 
        #region Nested Classes (1) 

        private static class ReportConstants
        {
            /// <summary>
            /// These names are shared between section creation and the reordering calls, so both
            /// refer to the same sections.
            /// </summary>
            public const string ErrorLabel = "Errors";
            public const string WarningLabel = "Warnings";
            public const string InfoLabel = "Information";
            public const string HeaderLabel = "Header";
        }
        #endregion Nested Classes 
    }
}
