/*
 * Echoes every posted form field back as a JSON object mapping name to value, with HTML-sensitive
 * characters escaped in the output.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.SessionState;

namespace Meldanix.Applications.Web.Handlers
{
    public class DocCompFormProc : MeldanixBaseHandler
    {
        protected override void ProcessHandlerRequest(HttpContext context)
        {
            HttpRequest req = context.Request;
            var postParams = req.Form;
            // A repeated field name arrives as one key whose value is the comma-joined list; for
            // example a=1&a=2 gives "1,2".
            Dictionary<string, string> returnValue = postParams.AllKeys.ToDictionary(k => k, kp => postParams[kp]);
            var settings = new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml };
            context.Response.Write(JsonConvert.SerializeObject(returnValue, settings));
        }
    }
}
