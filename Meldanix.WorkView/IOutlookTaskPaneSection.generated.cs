/*
 * Mutable configuration for a task pane section over rmotpsection, tied to an application, a
 * filter and a user number, with title, flags, changed flags, sequence, enablement, sync-check
 * switch, and last sync and update times plus their Lit string forms. Its methods return
 * constraint and subsection lists, resolve the filter for a session, and build a per-user clone of
 * a global section from a session.
 */
namespace Meldanix.WorkView
{
    public interface IOutlookTaskPaneSection : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmotpsection>
    {
        Meldanix.WorkView.IApplication Application { get; }
        long ApplicationID { get; set; }
        long ChangedFlags { get; set; }
        long CreatedFromID { get; set; }
        bool Enabled { get; set; }
        long FilterID { get; set; }
        long Flags { get; set; }
        long ID { get; set; }
        System.DateTime LastSynch { get; set; }
        string LastSynchLit { get; }
        System.DateTime LastUpdated { get; set; }
        string LastUpdatedLit { get; }
        bool NoSynchChecks { get; set; }
        Meldanix.WorkView.OutlookTaskPaneSectionType SectionType { get; set; }
        long Sequence { get; set; }
        string Title { get; set; }
        string TitleLocalized { get; }
        long Usernum { get; set; }

        Meldanix.WorkView.IOutlookTaskPaneSection CreateUserCloneOfGlobalSection(Meldanix.ISession session);
        ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetConstraints();
        Meldanix.WorkView.IFilter GetFilter(Meldanix.ISession session);
        ICoreObjectList<IOutlookTaskPaneSubSection> GetSubSections();
    }
}
