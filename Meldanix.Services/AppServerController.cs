using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web.Configuration;
using System.Web.Http;
using Meldanix.Core;
using Meldanix.Services.Interfaces;

namespace Meldanix.Services
{
	public class AppServerController : ApiController
	{
		/// <summary>
		/// The AppServer IsAlive API endpoint needs to meet the following requirements for Lasso health checks:
		/// - Include a valid JSON response with a value of True or False
		/// - Have the Content-Type be application/json.
		/// Because of this, the response code will always be a 200, and the response accurately reflects whether or not the service is ready to serve request
		/// </summary>
		/// <param name="dsn"></param>
		/// <returns></returns>
		[HttpGet, Route("api/AppServer/IsAlive/{dsn?}")]
		public HttpResponseMessage IsAlive(string dsn = null)
		{
			bool isAlive = false;
			IServiceMonitorHeartbeat monitor = LocalServiceMonitorHeartbeatFactory.Instance;
			// A non-empty dsn from the route has priority; otherwise a single configured data
			// source is used, then the dmsDataSource app setting.
			if (dsn?.IsNotNullOrEmpty() ?? false)
			{
				isAlive = monitor.IsAlive(dsn);
			} else if (DataSource.DataSources.Length == 1)
			{
				isAlive = monitor.IsAlive(DataSource.DataSources[0]);
			}
			else
			{
				isAlive = monitor.IsAlive(WebConfigurationManager.AppSettings.Get("dmsDataSource"));
			}

			// AppServer IsAlive API: Return value as JSON text
			JsonMediaTypeFormatter formatter = new JsonMediaTypeFormatter();
			// Health checks may send Accept: text/html; this formatter still writes JSON but
			// answers that media type.
			formatter.SupportedMediaTypes.Clear();
			formatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("text/html"));

			MediaTypeFormatterCollection formatters = new MediaTypeFormatterCollection(Configuration.Formatters);
			// Inserting at index 0 gives this formatter first place during negotiation among the
			// configured formatters.
			formatters.Insert(0, formatter);

			ContentNegotiationResult negotiationResult =
				Configuration.Services.GetContentNegotiator().Negotiate(typeof(string), Request, formatters);
			if (negotiationResult == null)
			{
				throw new HttpResponseException(new HttpResponseMessage(System.Net.HttpStatusCode.NotAcceptable));
			}
			return new HttpResponseMessage()
			{
				Content = new ObjectContent<string>(System.Convert.ToString(isAlive), 
					formatter, 
					"application/json") 
			};
		}
	}
}
