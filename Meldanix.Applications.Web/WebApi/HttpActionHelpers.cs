using System.Net.Http;
using Meldanix.Applications.Web.WebApi.ApiControllers;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace Meldanix.Applications.Web.WebApi
{
    /// <summary>
    /// Sends requests for unknown controllers to ErrorController.HandleNotFound instead of
    /// throwing.
    /// </summary>
    public class HttpNotFoundAwareControllerSelector : DefaultHttpControllerSelector
    {
        public HttpNotFoundAwareControllerSelector(HttpConfiguration configuration)
            : base(configuration) { }

        public override HttpControllerDescriptor SelectController(HttpRequestMessage request)
        {
            HttpControllerDescriptor controllerDescriptor = null;

            try
            {
                // Find a matching controller.  Note that this can throw.
                controllerDescriptor = base.SelectController(request);
            }
            catch (HttpResponseException ex)
            {
                // If the response was not due to a missing controller, rethrow the exception.
                if (ex.Response.StatusCode != System.Net.HttpStatusCode.NotFound)
                {
                    // Failures other than 404 keep their original response.
                    throw;
                }

                // For missing controllers, route the request to the Error controller
                var routeData = request.GetRouteData();
                var routeValues = routeData.Values;
                // The route values are changed in place, so the request itself now names
                // Error/HandleNotFound; the second SelectController call relies on this.
                routeValues["controller"] = "Error";
                routeValues["action"] = "HandleNotFound";

                // Re-attempt with the new controller name
                controllerDescriptor = base.SelectController(request);
            }

            return controllerDescriptor;
        }
    }

    /// <summary>
    /// Sends requests for unknown actions on a known controller to ErrorController.HandleNotFound.
    /// </summary>
    public class HttpNotFoundAwareActionSelector : ApiControllerActionSelector
    {
        public HttpNotFoundAwareActionSelector() : base() { }

        public override HttpActionDescriptor SelectAction(HttpControllerContext controllerContext)
        {
            HttpActionDescriptor actionDescriptor = null;

            try
            {
                // Find a matching action.  Note that this can throw.
                actionDescriptor = base.SelectAction(controllerContext);
            }
            catch (HttpResponseException ex)
            {
                // If the response was not due to a missing action, rethrow the exception.
                if (ex.Response.StatusCode != System.Net.HttpStatusCode.NotFound)
                {
                    throw;
                }

                // For missing actions, route the request to the Error/HandleNotFound endpoint.
                var routeValues = controllerContext.RouteData.Values;
                routeValues["action"] = "HandleNotFound";

                // Load the error controller and resolve the action descriptor
                var errorController = new ErrorController();
                controllerContext.Controller = errorController;
                // The controller and its descriptor are both replaced, so the base selector looks
                // up HandleNotFound on ErrorController, not on the original controller.
                controllerContext.ControllerDescriptor = new HttpControllerDescriptor(controllerContext.Configuration, "Error", errorController.GetType());

                // Re-attempt with the new action name
                actionDescriptor = base.SelectAction(controllerContext);
            }

            return actionDescriptor;
        }
    }
}
