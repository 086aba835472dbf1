/*
 * Converts between component data source types and repository item types with two switches that
 * mirror each other over nine pairs. For those nine, converting one way and then back returns the
 * starting value. Every other value falls to the default case and gives None or Undefined.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.WorkView {
    /// <summary>
    /// Maps a component's data source type (stored with the component) to the repository item type
    /// of the item it names, and back. Undefined and a type with no data source are None/Undefined.
    /// </summary>
    public static class ComponentDataSourceTypeToRepositoryItemTypeConverter {
        /// <summary>
        /// An extension method, called as dataSourceType.ConvertToRepositoryItemType(). Undefined
        /// and any unlisted value, including a number cast to the enum that has no member, give
        /// RepositoryItemType.None.
        /// </summary>
        public static RepositoryItemType ConvertToRepositoryItemType(this ComponentDataSourceType dataSourceType) {
            switch (dataSourceType) {
                case ComponentDataSourceType.WVClass: return RepositoryItemType.WVClass;
                case ComponentDataSourceType.WVScreen: return RepositoryItemType.WVScreen;
                case ComponentDataSourceType.WVView: return RepositoryItemType.WVView;
                case ComponentDataSourceType.WVAttribute: return RepositoryItemType.WVAttribute;
                case ComponentDataSourceType.WVFilter: return RepositoryItemType.WVFilter;
                case ComponentDataSourceType.WVDocFolder: return RepositoryItemType.WVDocFolder;
                case ComponentDataSourceType.WVAction: return RepositoryItemType.WVAction;
                case ComponentDataSourceType.WVDataSet: return RepositoryItemType.WVDataSet;
                // This is the only pair whose names differ: WFTaskList becomes TaskList, and the
                // other method maps it back.
                case ComponentDataSourceType.WFTaskList: return RepositoryItemType.TaskList;
                default: return RepositoryItemType.None;
            }
        }

        /// <summary>
        /// Unlike the method above, this is not an extension and is called through the class name.
        /// None and any unlisted item type give ComponentDataSourceType.Undefined, which marks an
        /// item type that has no data source.
        /// </summary>
        public static ComponentDataSourceType ConvertToComponentDataSourceType(RepositoryItemType itemType) {
            switch (itemType) {
                case RepositoryItemType.WVClass: return ComponentDataSourceType.WVClass;
                case RepositoryItemType.WVScreen: return ComponentDataSourceType.WVScreen;
                case RepositoryItemType.WVView: return ComponentDataSourceType.WVView;
                case RepositoryItemType.WVAttribute: return ComponentDataSourceType.WVAttribute;
                case RepositoryItemType.WVFilter: return ComponentDataSourceType.WVFilter;
                case RepositoryItemType.WVDocFolder: return ComponentDataSourceType.WVDocFolder;
                case RepositoryItemType.WVAction: return ComponentDataSourceType.WVAction;
                case RepositoryItemType.WVDataSet: return ComponentDataSourceType.WVDataSet;
                case RepositoryItemType.TaskList: return ComponentDataSourceType.WFTaskList;
                default: return ComponentDataSourceType.Undefined;
            }
        }
    }
}
