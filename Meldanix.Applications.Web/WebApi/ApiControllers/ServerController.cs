/*
 * Answers a health-check GET at api/Server/IsAlive. It finds a data source name, sends a utility
 * request through the service accessor, and returns the text the service reports, or "False".
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Http;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Applications.Web.SOA;
using Meldanix.Logging;
using Meldanix.Public;
using Microsoft.Extensions.Logging;

namespace Meldanix.Applications.Web.WebApi.ApiControllers
{
    [AntiForgery(overrideType: IgnoreVerb.SessionLess, reason: "Controller does not change data")]
    public class ServerController : ApiController
    {
        [HttpGet]
        [Route("api/Server/IsAlive")]
        public String IsAlive()
        {
            // This default is returned unchanged on the early exit when no data source name can be
            // found.
            string isAlive = "False";

            string datasourceName;
            // The lookup order is fixed: the dmsDataSource app setting wins, and the
            // application-state value "datasource" is used only when that setting is null or
            // empty.
            if (StringUtils.IsNotNullOrEmpty(WebConfigurationManager.AppSettings.Get("dmsDataSource")))
            {
                //We need to keep this check for wib 12.1 b/c it passes dmsDatasource
                datasourceName = WebConfigurationManager.AppSettings.Get("dmsDataSource");
            }
            else if (StringUtils.IsNotNullOrEmpty(HttpContext.Current.ApplicationInstance.Application.Get("datasource") as String))
            {
                datasourceName = HttpContext.Current.ApplicationInstance.Application.Get("datasource") as String;
            }
            else
            {
                // With neither value present, the message is logged and "False" is returned
                // without contacting the service.
                ErrorViewerWriter.WriteMessage("Unable to use IsAlive endpoint because the application's datasource is not specified. Please specify this value per application setup instructions.");
                return isAlive;
            }

            try
            {
                // The service provider and request name pick the utility call, and the resolved
                // data source name travels as its only parameter.
                IRequest req = (IRequest)Factory.CreateObject(typeof(IRequest));
                req.ServiceProvider = "OnBase\\Client";
                req.Name = "Utility\\IsAlive";
                req.AddParameter("datasource", datasourceName);

                isAlive =  Convert.ToString(Accessor.ExecuteRequestWithoutValidation(req).Parameters.Values["IsAlive"]);
            }
            catch (Exception ex)
            {
                // Any failure while creating or executing the request is logged at error level and
                // reported as "False", so no exception reaches the caller.
                isAlive = "False";
                ErrorViewerWriter.Write(ex, level: LogLevel.Error);
            }

            return isAlive;
        }
    }
}
