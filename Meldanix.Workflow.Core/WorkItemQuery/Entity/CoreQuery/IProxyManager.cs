#region Using

using System.Data;

using Meldanix.Entity;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Common.Canvas;
#endregion

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
    /// <summary>
    /// Allow for a dynamic set of fields to be allocated for queue queries.
    /// This interface defines a convenient abstraction for managing data. Much
    /// like a DataAdapter.
    /// </summary>
    public interface IProxyManager : ITableInfo
    {
        /// <summary>
        /// Populate the supplied <see cref="RoutableEntityItem"/> with the values
        /// in the supplied <see cref="IDataReader"/>. 
        /// </summary>
        /// <param name="item">The <see cref="RoutableEntityItem"/> in to which items should be read.</param>
        /// <param name="reader">The initial <see cref="IDataReader"/> should be in to which to read the row.</param>
        void PopulateValues(
            RoutableEntityItem item,
            IDataReader reader);

        /// <summary>
        /// Copy the underlying data to the element.
        /// </summary>
        void CopyProxyValuesToElement(IPropertyContainer proxy, Element element);
    }
}
