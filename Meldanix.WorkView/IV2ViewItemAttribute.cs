using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface represents a WorkView v2 view item attribute
    /// </summary>
    public interface IV2ViewItemAttribute : IViewItemAttribute, IV2ViewItem, IDataObjectContainer<rmviewitem>
    {
        /// <summary>
        /// Reads one attribute option flag.
        /// </summary>
        bool GetFlag(AttributeOption option);
        ICoreObjectList<IDataSetValue> DataSet { get; }

        /// <summary>
        /// Returns the object this attribute points to from the given object.
        /// </summary>
        IObject GetRelatedObject(ISession session, IObject wvObject);
    }
}
