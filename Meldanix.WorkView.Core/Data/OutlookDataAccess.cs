/*
 * Stores and removes Outlook task pane configuration: sections, subsections, section constraints
 * and per-user section overrides. Each public method checks its argument for null and then makes
 * exactly one Insert, Update or Delete call on the injected metadata list data access. All
 * persistence behaviour therefore lives in that dependency.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.WorkView.Core.Query;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
    internal class OutlookDataAccess : DataAccessBase, IOutlookDataAccess
    {
        private readonly IDataObjectHelper _dataObjectHelper;

        #region Variables

        /// <summary>
        /// Receives every insert, update and delete; this class adds no persistence logic of its
        /// own.
        /// </summary>
        private readonly IMetadataListDataAccess _metadataListDataAccess;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OutlookDataAccess class.
		/// </summary>
		/// <param name="dataObjectHelper">data object helper</param>
		/// <param name="metadataListDataAccess">metadata list data access</param>
		public OutlookDataAccess (IDataObjectHelper dataObjectHelper, IMetadataListDataAccess metadataListDataAccess)
		{
            // Both dependencies are checked for null up front, so a bad construction fails here
            // rather than on the first data call.
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            Guard.VerifyArgumentNotNull(metadataListDataAccess, "metadataListDataAccess");

            _dataObjectHelper = dataObjectHelper;
            _metadataListDataAccess = metadataListDataAccess;
		}
        #endregion

        #region Methods

        /// <summary>
        /// The section is passed through unchanged; any handling beyond the null check is left to
        /// the metadata list access.
        /// </summary>
        public void InsertSection(IOutlookTaskPaneSection isection)
        {
            Guard.VerifyArgumentNotNull(isection, "isection");

            _metadataListDataAccess.Insert(isection);
        }

        public void UpdateSection(IOutlookTaskPaneSection isection)
        {
            Guard.VerifyArgumentNotNull(isection, "isection");

            _metadataListDataAccess.Update(isection);
        }

        public void DeleteSection(IOutlookTaskPaneSection isection)
        {
            Guard.VerifyArgumentNotNull(isection, "isection");

            _metadataListDataAccess.Delete(isection);
        }

        /// <summary>
        /// Subsections follow the same null check and forward pattern as sections and use the same
        /// Insert, Update and Delete calls.
        /// </summary>
        public void InsertSubSection(IOutlookTaskPaneSubSection isubSection)
        {
            Guard.VerifyArgumentNotNull(isubSection, "isubSection");

            _metadataListDataAccess.Insert(isubSection);
        }

        public void UpdateSubSection(IOutlookTaskPaneSubSection isubSection)
        {
            Guard.VerifyArgumentNotNull(isubSection, "isubSection");

            _metadataListDataAccess.Update(isubSection);
        }

        public void DeleteSubSection(IOutlookTaskPaneSubSection isubSection)
        {
            Guard.VerifyArgumentNotNull(isubSection, "isubSection");

            _metadataListDataAccess.Delete(isubSection);
        }

        /// <summary>
        /// Constraints go through the same Insert, Update and Delete calls as sections, after the
        /// same null check.
        /// </summary>
        public void InsertSectionConstraint(IOutlookTaskPaneSectionConstraint isectionConstraint)
        {
            Guard.VerifyArgumentNotNull(isectionConstraint, "isectionConstraint");

            _metadataListDataAccess.Insert(isectionConstraint);
        }

        public void UpdateSectionConstraint(IOutlookTaskPaneSectionConstraint isectionConstraint)
        {
            Guard.VerifyArgumentNotNull(isectionConstraint, "isectionConstraint");

            _metadataListDataAccess.Update(isectionConstraint);
        }

        public void DeleteSectionConstraint(IOutlookTaskPaneSectionConstraint isectionConstraint)
        {
            Guard.VerifyArgumentNotNull(isectionConstraint, "isectionConstraint");

            _metadataListDataAccess.Delete(isectionConstraint);
        }

        /// <summary>
        /// User overrides take the same route; a null argument throws before the metadata list
        /// access is reached.
        /// </summary>
        public void InsertSectionOverride(ITaskPaneSectionUserOverride isectionOverride)
        {
            Guard.VerifyArgumentNotNull(isectionOverride, "isectionOverride");

            _metadataListDataAccess.Insert(isectionOverride);
        }

        public void UpdateSectionOverride(ITaskPaneSectionUserOverride isectionOverride)
        {
            Guard.VerifyArgumentNotNull(isectionOverride, "isectionOverride");

            _metadataListDataAccess.Update(isectionOverride);
        }

        public void DeleteSectionOverride(ITaskPaneSectionUserOverride isectionOverride)
        {
            Guard.VerifyArgumentNotNull(isectionOverride, "isectionOverride");

            _metadataListDataAccess.Delete(isectionOverride);
        }

        #endregion

    }
}
