/*
 * Internal contract for managing four kinds of Outlook task pane records: sections, subsections,
 * section constraints and per-user section overrides. Each kind follows the same pattern. A
 * Create...Instance method takes only a data source name and returns a new instance. Insert,
 * Update and Delete methods take a session and an instance of that type.
 */
namespace Meldanix.WorkView.Services
{
    internal interface IOutlookService
    {
        /// <summary>
        /// Takes no session; a session is supplied only when the instance is written through
        /// InsertSection, UpdateSection or DeleteSection.
        /// </summary>
        IOutlookTaskPaneSection CreateTaskPaneSectionInstance(
            string dataSourceName);

        void DeleteSection(
            ISession session,
            IOutlookTaskPaneSection section);

        void InsertSection(
            ISession session,
            IOutlookTaskPaneSection section);

        void UpdateSection(
            ISession session,
            IOutlookTaskPaneSection section);

        IOutlookTaskPaneSubSection CreateTaskPaneSubSectionInstance(
            string dataSourceName);

        void InsertSubSection(
            ISession session,
            IOutlookTaskPaneSubSection subSection);

        void UpdateSubSection(
            ISession session,
            IOutlookTaskPaneSubSection subSection);

        void DeleteSubSection(
            ISession session,
            IOutlookTaskPaneSubSection subSection);

        IOutlookTaskPaneSectionConstraint CreateSectionConstraintInstance(
            string dataSourceName);

        void InsertSectionConstraint(
            ISession session,
            IOutlookTaskPaneSectionConstraint sectionConstraint);

        void UpdateSectionConstraint(
            ISession session,
            IOutlookTaskPaneSectionConstraint sectionConstraint);

        void DeleteSectionConstraint(
            ISession session,
            IOutlookTaskPaneSectionConstraint sectionConstraint);

        /// <summary>
        /// The element type here is ITaskPaneSectionUserOverride, without the Outlook prefix that
        /// the other three record kinds carry.
        /// </summary>
        ITaskPaneSectionUserOverride CreateTaskPaneSectionOverrideInstance(
            string dataSourceName);

        void InsertSectionOverride(
            ISession session,
            ITaskPaneSectionUserOverride sectionOverride);

        void UpdateSectionOverride(
            ISession session,
            ITaskPaneSectionUserOverride sectionOverride);

        void DeleteSectionOverride(
            ISession session,
            ITaskPaneSectionUserOverride sectionOverride);
    }
}
