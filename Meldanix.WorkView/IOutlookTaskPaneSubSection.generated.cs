namespace Meldanix.WorkView
{
    /// <summary>
    /// Mutable subsection row under a section with key ID, sequence, type and title; SubSectionID
    /// and TitleLocalized are read-only.
    /// </summary>
    public interface IOutlookTaskPaneSubSection : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmotpsubsection>
    {
        long ID { get; set; }
        long KeyID { get; set; }
        long SectionID { get; set; }
        long SequenceID { get; set; }
        long SubSectionID { get; }
        Meldanix.WorkView.OutlookTaskPaneSubSectionType SubSectionType { get; set; }
        string Title { get; set; }
        string TitleLocalized { get; }
    }
}
