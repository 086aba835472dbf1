/*
 * Turns a stored V3 component into the legacy V2 IViewItem adapter that matches it.
 * GetViewItemForV3Component first builds the live component through the component factory. It then
 * branches on the component type, and for data presenters and fields also on their data source
 * type. Along the way it fetches filter or attribute metadata from the providers, using the data
 * source name and the component's data source ID. Any combination without an adapter ends in
 * NotSupportedException instead of a null result, and the templated component ID becomes each
 * adapter's view ID.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Solutions.LegacyV2UIComponents.V3Adapters
{
    internal class V3ViewItemFactory : IV3ViewItemFactory
    {
        /// <summary>
        /// Builds the typed component (button, data presenter, field or datagrid column) from each
        /// stored V3 row, both for the adapted component and for its grid columns.
        /// </summary>
        private readonly IComponentFactory _componentFactory;
        private readonly IAttributeProvider _attributeProvider;
        private readonly IFilterProvider _filterProvider;

        public V3ViewItemFactory(IComponentFactory componentFactory, IAttributeProvider attributeProvider, IFilterProvider filterProvider)
        {
            _componentFactory = componentFactory;
            _attributeProvider = attributeProvider;
            _filterProvider = filterProvider;
        }

        public IViewItem GetViewItemForV3Component(string dataSourceName, IV3Component dbComponent, IEnumerable<IV3Component> dbComponentList, long templatedComponentID)
        {
            Guard.VerifyArgumentNotNull(dbComponent, "Component");
            // dbComponentList is the flat set of stored components that the child lookups below
            // search by parent ID, and it must be non-null even for components that never reach
            // those lookups.
            Guard.VerifyArgumentNotNull(dbComponentList, "ComponentList");

            // Branching uses the type of the built component, not the type recorded on the stored
            // row.
            var componentToAdapt = _componentFactory.GetComponent(dbComponent);
            switch (componentToAdapt.ComponentType)
            {
                case ComponentType.Button:
                    return new ViewItemButtonAdapter(componentToAdapt as IButton, templatedComponentID);
                case ComponentType.DataPresenter:
                    var dataPresenterComponentToAdapt = componentToAdapt as IDataPresenter;
                    switch (dataPresenterComponentToAdapt.DataSourceType)
                    {
                        case ComponentDataSourceType.WVFilter:
                            // The filter is resolved before the DisplayAsFilter check, so the
                            // provider is queried even when the presenter later fails with
                            // NotSupportedException.
                            var filter = _filterProvider.FromID(dataSourceName, dataPresenterComponentToAdapt.DataSourceID);
                            var filterColumns = new CoreObjectList<IViewItemFilterColumn>();
                            // Filter columns are grandchildren: first the presenter's first
                            // Datagrid child, then that grid's own children. With no children, or
                            // no Datagrid among them, filterColumns stays empty and the adapter is
                            // still built.
                            if (dbComponentList.TryFindChildrenOfComponent(dbComponent.ID, out var dbPresenterChildren))
                            {
                                var dbDatagridChildren = dbPresenterChildren.FirstOrDefault(x => x.ComponentType == ComponentType.Datagrid);
                                if (dbDatagridChildren != null && dbComponentList.TryFindChildrenOfComponent(dbDatagridChildren.ID, out var dbColumnList))
                                {
                                    foreach (var dbColumn in dbColumnList)
                                    {
                                        // This is an explicit cast, so a grid child that does not
                                        // build as an IDatagridColumnComponent throws
                                        // InvalidCastException and aborts the whole adaptation.
                                        var datagridColumnComponent = (IDatagridColumnComponent)_componentFactory.GetComponent(dbColumn);
                                        filterColumns.Add(new ViewItemFilterColumnAdapter(datagridColumnComponent, dataPresenterComponentToAdapt));
                                    }
                                }
                            }
                            // Only presenters flagged DisplayAsFilter adapt, and any other
                            // WVFilter presenter throws after its columns have already been
                            // gathered.
                            if (FlagUtility.IsFlagSet(dataPresenterComponentToAdapt.BehaviorFlags, ComponentDataPresenterBehaviors.DisplayAsFilter))
                            {
                                return new ViewItemFilterAdapter(dataPresenterComponentToAdapt, filter, templatedComponentID, filterColumns);
                            }
                            throw new NotSupportedException(string.Format("Cannot adapt IDataPresenter with behavior flags {0}.", dataPresenterComponentToAdapt.BehaviorFlags));
                        case ComponentDataSourceType.WVDocFolder:
                            return new ViewItemFolderAdapter(dataPresenterComponentToAdapt, templatedComponentID);
                        default:
                            throw new NotSupportedException(string.Format("Cannot adapt IDataPresenter with datasoure type {0} to V2 ViewItem", dataPresenterComponentToAdapt.DataSourceType));
                    }
                case ComponentType.Field:
                    var fieldComponentToAdapt = componentToAdapt as IField;
                    // A field bound to anything other than an attribute falls through the break to
                    // the final NotSupportedException.
                    if (fieldComponentToAdapt.DataSourceType == ComponentDataSourceType.Attribute)
                    {
                        var attribute = _attributeProvider.FromID(dataSourceName, fieldComponentToAdapt.DataSourceID);
                        if (attribute != null)
                        {
                            // Link attributes become document items, and every other attribute
                            // type becomes a plain attribute item.
                            if (attribute.Type == AttributeType.Link)
                            {
                                return new ViewItemDocumentAdapter(fieldComponentToAdapt, attribute, templatedComponentID);
                            }
                            return new ViewItemAttributeAdapter(fieldComponentToAdapt, attribute, templatedComponentID);
                        }
                        throw new NotSupportedException(string.Format("Cannot adapt component {0} to V2 ViewItem when attribute {1} is not found.", componentToAdapt.ComponentType, fieldComponentToAdapt.DataSourceID));
                    }
                    break;
                case ComponentType.Hyperlink:
                    return new ViewItemHyperLinkAdapter(componentToAdapt as IHyperlink, templatedComponentID);
                case ComponentType.Label:
                    return new ViewItemLabelAdapter(componentToAdapt as ILabel, templatedComponentID);
                default:
                    break;
            }
            // Reached both from the default case and from fields that are not bound to an
            // attribute.
            throw new NotSupportedException(string.Format("Cannot adapt component {0} to V2 ViewItem", componentToAdapt.ComponentType));
        }
    }
}
