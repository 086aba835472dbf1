/*
 * Wraps two caller-supplied delegates as an IViewerServiceModel, so an ad hoc request can join the
 * same batch and parsing path as the built-in services.
 */
using System;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders
{
	/// <summary>
	/// External SOA provider for API requests
	/// </summary>
	public class ExternalSOAContract : IViewerServiceModel
	{
		private Func<IRequest> _createRequest;
		private Func<IResponse, object> _parseRequest;

		public ExternalSOAContract(Func<IRequest> createRequest, Func<IResponse, object> parseRequest)
		{
			_createRequest = createRequest;
			_parseRequest = parseRequest; 
		}
		
		/// <summary>
		/// documentInfo is ignored, so any document values the request needs must already be
		/// captured inside the createRequest delegate.
		/// </summary>
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			return _createRequest();
		}
		
		public object ParseResponse(IResponse p)
		{
			return _parseRequest(p);
		}
	}
}
