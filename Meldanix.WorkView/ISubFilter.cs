/*
 * Describes a sub-filter of a filter, holding its constraints, sequence position and localized
 * name.
 */
namespace Meldanix.WorkView
{
    using FenteLor;

    public interface ISubFilter : ICoreObjectIndexedById, IDataObjectContainer<rmsubfilter>
    {
        long ID { get; set; }
        long FilterID { get; set; }
        long ParentID { get; set; }
        /// <summary>
        /// Read together with ParentID, which identifies a parent of this type.
        /// </summary>
        SubFilterParentType ParentType { get; set; }
        long SequenceID { get; set; }
        string SubFilterName { get; set; }
        string SubFilterNameLocalized { get; }

        ICoreObjectList<ISubFilterConstraint> Constraints { get; }
        IFilter Filter { get; }
    }
}
