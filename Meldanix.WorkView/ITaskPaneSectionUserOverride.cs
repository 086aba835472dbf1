/*
 * Records a per-user override of a task pane section, keyed by Usernum and SectionID, with an
 * enabled flag and a sequence.
 */
namespace Meldanix.WorkView
{
    using FenteLor;

    public interface ITaskPaneSectionUserOverride : ICoreObjectIndexedById, IDataObjectContainer<rmotpsectionuseroverrides>
    {
        bool Enabled { get; set; }
        long ID { get; set; }
        long SectionID { get; set; }         
        string SectionName { get; set; }                                
        long Sequence { get; set; }  
        long Usernum { get; set; }
    }
}
