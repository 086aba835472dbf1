/*
 * Runs a set of viewer services as one batched SOA call. Each service builds its request, which is
 * added to a shared request list. The list then executes once, and each response is looked up by
 * the id returned when its request was added and handed back to the same service to parse.
 */
using System;
using System.Collections.Generic;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using static Meldanix.Applications.Web.MeldanixWebUtility;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders
{
	public class SoaDataProvider : IServiceDataProvider
	{
		static SoaAccessor _soa = SoaAccessor.Instance;

		public IEnumerable<ServiceResponse> PopulateServiceModel(IEnumerable<IViewerServiceModel> viewerModelServices, DocumentRequest documentInfo)
		{
			var requestList = _soa.CreateRequestList();
			var responses = new HashSet<ServiceResponse>();
			// Keeps each request id with its service so that the right response can be matched to
			// it after the batch runs.
			var serviceRequest = new HashSet<Tuple<int, IViewerServiceModel>>();

			// Call each service
			foreach (var modelService in viewerModelServices)
			{
				var requestId = requestList.Add(modelService.CreateRequest(documentInfo));
				serviceRequest.Add(Tuple.Create<int, IViewerServiceModel>(requestId, modelService));
			}
			var requestListResponse = _soa.ExecuteRequestList(requestList);
			// Get and parse the responses
			foreach (var completedServiceRequest in serviceRequest)
			{
				var parsedServiceResponse = completedServiceRequest.Item2.ParseResponse(requestListResponse[completedServiceRequest.Item1]);
				responses.Add(new ServiceResponse() { ResponseModel = parsedServiceResponse, Service = completedServiceRequest.Item2 });
			}
			// A HashSet does not guarantee order, so callers must find results by Service rather
			// than by position.
			return responses;
		}
	}
}
