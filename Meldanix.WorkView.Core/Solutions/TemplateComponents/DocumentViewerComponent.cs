/*
 * Wraps a stored component record as a document viewer, exposing its data source type, ID and data
 * address read from the property bag on each access.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class DocumentViewerComponent : ComponentBase, IDocumentViewer
	{
		public DocumentViewerComponent(IV3Component component, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
		}

		ComponentDataSourceType IDataSourceContainer.DataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);
		/// <summary>
		/// A value of 0 keeps this viewer out of the security data source list.
		/// </summary>
		long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);
		string IDataAddress.DataAddress => _component.GetPropertyValueAsString(ComponentProperty.DataAddress);
	}
}
