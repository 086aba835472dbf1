/*
 * Bundles an ExternalSOAContract with an object callback, both as public fields.
 */
using System;
using Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders;

namespace Meldanix.Controls.Web.GenericViewer.Models.DataModels
{
	public class ExternalServiceContract
	{
		public ExternalSOAContract viewerServiceContract;
		public Action<object> OnModelPopulated;
	}
}
