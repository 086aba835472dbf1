/*
 * Fetches an application's actions, classes, default full-text catalog and filters, and a
 * catalog's full-text classes, from the UnityWorkView service. Each method builds a request for an
 * Application\ operation, adds one ID parameter, runs it through the shared ServiceClient, takes a
 * named list or element from the response parameters and passes it to a deserializer built with
 * the Unity application. GetClasses alone goes through the base class's GetCachedList, giving it a
 * loader that performs the request. Every member is an explicit interface implementation, so
 * callers reach it only through IApplicationServiceAccess.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Types;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.WorkView.Services.MeldanixServices
{
	internal class ApplicationServiceAccess : WorkViewServiceAccessBase, IApplicationServiceAccess
	{
		public ApplicationServiceAccess(Meldanix.Unity.Application application, UnityServiceClient serviceClient)
			: base(application, serviceClient)
		{ }

		/// <summary>
		/// The parameter named Application is the WorkView application whose ID is sent, while
		/// this.Application is the Unity application handed to the deserializer.
		/// </summary>
		ActionList IApplicationServiceAccess.GetActions(Application Application)
		{
			// Each call sends one request with no caching, unlike GetClasses.
			var request = this.ServiceClient.CreateRequest("UnityWorkView", @"Application\GetActions");
			request.AddParameter("ApplicationID", Application.ID);

			var response = this.ServiceClient.Execute(request);
			var actionList = response.Parameters.AccessList("Actions") as ElementList;

			return new ActionDeserializer(this.Application).DeserializeList(actionList);
		}

		ClassList IApplicationServiceAccess.GetClasses(Application Application)
		{
			// The cache key is the ApplicationClasses prefix joined with the application ID, so
			// each application gets its own cached class list.
			return this.GetCachedList(string.Format("{0}{1}", WorkViewServiceAccessBase.CacheKey.ApplicationClasses, Application.ID),
				() =>
				{
					var request = this.ServiceClient.CreateRequest("UnityWorkView", @"Application\GetClasses");
					request.AddParameter("ApplicationID", Application.ID);
					var response = this.ServiceClient.Execute(request);
					return response.Parameters.AccessList("Classes") as ElementList;
				},
				new ClassDeserializer(this.Application, Application));
		}

		FullTextCatalog IApplicationServiceAccess.GetDefaultCatalog(Application Application)
		{
			var request = this.ServiceClient.CreateRequest("UnityWorkView", @"Application\GetDefaultCatalog");
			request.AddParameter("ApplicationID", Application.ID);

			var response = this.ServiceClient.Execute(request);
			// The service may leave out "Catalog"; in that case null is returned instead of an
			// error.
			if (response.Parameters.Values.ContainsKey("Catalog"))
			{
				var catalogElement = response.Parameters.AccessElement("Catalog") as Element;

				return new FullTextCatalogDeserializer(this.Application).Deserialize(catalogElement);
			}

			return null;
		}

		FilterList IApplicationServiceAccess.GetFilters(Application Application)
		{
			var request = this.ServiceClient.CreateRequest("UnityWorkView", @"Application\GetFilters");
			request.AddParameter("ApplicationID", Application.ID);

			var response = this.ServiceClient.Execute(request);
			// Filters come back under "FilterList", not under "Filters" as the action and class
			// lists do.
			var filterElementList = response.Parameters.AccessList("FilterList") as ElementList;

			return new FilterDeserializer(this.Application).DeserializeList(filterElementList);
		}

		ClassList IApplicationServiceAccess.GetFullTextClasses(FullTextCatalog Catalog)
		{
			var request = this.ServiceClient.CreateRequest("UnityWorkView", @"Application\GetFullTextClasses");
			// Keyed by catalog ID, not application ID, and not cached.
			request.AddParameter("CatalogID", Catalog.ID);

			var response = this.ServiceClient.Execute(request);
			var classElementList = response.Parameters.AccessList("Classes") as ElementList;

			// Unlike GetClasses, this ClassDeserializer is given only the Unity application and no
			// WorkView application.
			return new ClassDeserializer(this.Application).DeserializeList(classElementList);
		}
	}
}
