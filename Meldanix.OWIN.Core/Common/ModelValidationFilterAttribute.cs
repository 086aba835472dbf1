/*
 * Short-circuits any action whose model binding failed, answering 400 with a map from field name
 * to error messages before the action runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;

namespace Meldanix.OWIN.Core.Common
{
    public class ModelValidationFilterAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(System.Web.Http.Controllers.HttpActionContext actionContext)
        {
            if (actionContext.ModelState.IsValid)
            {
                return;
            }

            var modelstateErrors = new Dictionary<string, IEnumerable<string>>();
            foreach (var modelState in actionContext.ModelState)
            {
                // Drops everything up to and including the first dot, so "order.Name" becomes
                // "Name". A key with no dot stays whole because IndexOf returns -1, and when keys
                // collide after trimming, the last one wins.
                var key = modelState.Key.Substring(modelState.Key.IndexOf('.') + 1);
                modelstateErrors[key] = modelState.Value.Errors.Select(e => e.ErrorMessage);
            }

            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.BadRequest, modelstateErrors);
        }
    }
}
