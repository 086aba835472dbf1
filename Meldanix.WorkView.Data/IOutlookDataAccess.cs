/*
 * Declares insert, update and delete for four Outlook task pane pieces: sections, subsections,
 * section constraints and per-user section overrides.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IOutlookDataAccess
    {
        /// <summary>
        /// Each call takes only the object itself, with no data source name, unlike most accessors
        /// here.
        /// </summary>
        void DeleteSection(IOutlookTaskPaneSection section);
        void InsertSection(IOutlookTaskPaneSection section);
        void UpdateSection(IOutlookTaskPaneSection section);
        void InsertSubSection(IOutlookTaskPaneSubSection subSection);
        void UpdateSubSection(IOutlookTaskPaneSubSection subSection);
        void DeleteSubSection(IOutlookTaskPaneSubSection subSection);
        void InsertSectionConstraint(IOutlookTaskPaneSectionConstraint sectionConstraint);
        void UpdateSectionConstraint(IOutlookTaskPaneSectionConstraint sectionConstraint);
        void DeleteSectionConstraint(IOutlookTaskPaneSectionConstraint sectionConstraint);
        /// <summary>
        /// Override calls work on ITaskPaneSectionUserOverride rather than an IOutlookTaskPane
        /// type.
        /// </summary>
        void InsertSectionOverride(ITaskPaneSectionUserOverride sectionOverride);
        void UpdateSectionOverride(ITaskPaneSectionUserOverride sectionOverride);
        void DeleteSectionOverride(ITaskPaneSectionUserOverride sectionOverride);
    }
}
