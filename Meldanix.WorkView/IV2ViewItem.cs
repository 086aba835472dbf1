/*
 * Describes a v2 view item that exposes one typed sub-item per kind, such as attribute, button,
 * filter or label.
 */
using System;

using FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView
{
    /// <summary>
    /// This interface represents a WorkView v2 view item
    /// </summary>
    public interface IV2ViewItem : IViewItem, ICoreObjectIndexedById, IDataObjectContainer<rmviewitem>, IDataAddress
    {
        IV2ViewItemAttribute Attribute { get; }
        IViewItemButton Button { get; }
        IViewItemDocument Document { get; }
        IV2ViewItemFilter Filter { get; }
        IViewItemFolder Folder { get; }
        IViewItemHyperlink Hyperlink { get; }
        IViewItemIFrame IFrame { get; }
        IV2ViewItemLabel Label { get; }
       
        /// <summary>
        /// Takes a data source name, so ID generation is run against that source.
        /// </summary>
        void GenerateID(string dataSourceName);
    }
}
