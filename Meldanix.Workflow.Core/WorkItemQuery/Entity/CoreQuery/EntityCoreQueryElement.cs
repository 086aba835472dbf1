using System.Collections.Generic;
using System.Data;
using Meldanix.Common.Canvas;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	/// <summary>
	/// A core query element version of an Entity.View object.
	/// </summary>
	internal abstract class EntityCoreQueryElement : QueryElementBase, IProxyManager, ITableInfo
	{
		#region Members

		/// <summary>
		/// Sets the internal session that the query is running under.  Used primarily to retrieve information
		/// from the database that might be needed at some point during building the query.
		/// </summary>
		public abstract Session Session { set; }

		#endregion

		#region Public members

		#region IProxyManager Members

		/// <summary>
		/// Row values are written straight into the item through its property container, with no
		/// separate proxy object.
		/// </summary>
		public virtual void PopulateValues(RoutableEntityItem item, IDataReader reader)
		{
			Guard.DoNotVerify(item);
			Guard.DoNotVerify(reader);
			IPropertyContainer propertyContainer = item;
			InflateProxy(propertyContainer, reader);
		}

		protected abstract void InflateProxy(IPropertyContainer proxy, IDataReader reader);

		/// <summary>
		/// Must add only properties whose values InflateProxy stored for the same item.
		/// </summary>
		public abstract void CopyProxyValuesToElement(IPropertyContainer proxy, Element element);

		#endregion

		#region ITableInfo Members

		public abstract IDictionary<string, DisplayColumn> ColumnNamesToDisplayColumns { get; }

		#endregion

		#endregion
	}
}
