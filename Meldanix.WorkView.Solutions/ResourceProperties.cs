/*
 * Exposes an rmresource data object through mutable and read-only resource property interfaces.
 * Every property except DataSourceName reads and writes a field of the wrapped object directly, so
 * changes land on that object at once. The one-argument constructor wraps a new, empty rmresource.
 */
using FenteLor;
using Meldanix.WorkView.Core;

using System;

namespace Meldanix.WorkView.Solutions
{
    internal class ResourceProperties : BasicDataObjectContainer<rmresource>, IMutableResourceProperties, IReadOnlyResourceProperties, Meldanix.ICoreObjectIndexedById
    {
        #region Constructors
        public ResourceProperties(string dataSourceName)
            : this(dataSourceName, new rmresource())
        {
        }

        public ResourceProperties(string dataSourceName, rmresource resource)
            : base(resource)
        {
            this.DataSourceName = dataSourceName;
        }
        #endregion Constructors

        #region IResourceProperties
        public string DataSourceName { get; private set; }
        public long ID { get { return this.DataObject.resourceid; } set { this.DataObject.resourceid = value; } }
        public string Name { get { return this.DataObject.resourcename; } set { this.DataObject.resourcename = value; } }
        public string ContentType { get { return this.DataObject.rmresourcecontenttype; } set { this.DataObject.rmresourcecontenttype = value; } }
        public string ResourceData { get { return this.DataObject.resourcedata; } set { this.DataObject.resourcedata = value; } }
        public DateTime LastModified { get { return this.DataObject.lastmodified; } set { this.DataObject.lastmodified = value; } }
        /// <summary>
        /// The data object stores flags as a long, which is cast to and from ResourceOption, so
        /// numeric values pass through unchanged.
        /// </summary>
        public ResourceOption Flags { get { return (ResourceOption)this.DataObject.flags; } set { this.DataObject.flags = (long)value; } }
        #endregion IResourceProperties
    }
}
