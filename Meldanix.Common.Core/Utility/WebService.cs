using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// A cloud service as its web integration settings describe it: hands out the parts its caller
    /// loaded (sign-in, mail) for the service type, and sends their requests.
    /// </summary>
    public class WebService
    {
        private readonly WebServiceSettings settings;
        private readonly WebServiceLoadOptions loadOptions;
        private readonly ILogger<WebService> logger;

        public WebService(WebServiceSettings settings, WebServiceLoadOptions loadOptions, ILogger<WebService> logger)
        {
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.loadOptions = loadOptions;
            this.logger = logger;
        }

        /// <summary>
        /// The part of type <typeparamref name="T"/> (<see cref="IWebAuthentication"/> or
        /// <see cref="IWebMail"/>) for the service; it must have been loaded.
        /// </summary>
        public T Resolve<T>(WebServiceType serviceType) where T : class
        {
            if (serviceType == WebServiceType.Office365)
            {
                if (typeof(T) == typeof(IWebAuthentication) && (loadOptions & WebServiceLoadOptions.WebAuth) != 0)
                {
                    return (T)(object)new Office365Authentication(this, settings);
                }
                if (typeof(T) == typeof(IWebMail) && (loadOptions & WebServiceLoadOptions.WebMail) != 0)
                {
                    return (T)(object)new Office365Mail(this, settings);
                }
            }
            throw new NotSupportedException($"No {typeof(T).Name} is loaded for the web service {serviceType}.");
        }

        /// <summary>
        /// Sends a request and reads the JSON answer as <typeparamref name="T"/>. An error answer
        /// throws an <see cref="HttpException"/> with its status and the service's message.
        /// </summary>
        internal T Send<T>(string url, string contentType, string body, string accessToken)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Accept = "application/json";
            request.ContentType = contentType;
            if (!string.IsNullOrEmpty(accessToken))
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + accessToken;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                }
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                string answer;
                using (response)
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    answer = reader.ReadToEnd();
                }
                string message = ErrorMessage(answer) ?? response.StatusDescription;
                logger?.LogError("{Url} answered {Status}: {Answer}", url, (int)response.StatusCode, answer);
                throw new HttpException((int)response.StatusCode, message, ex);
            }
        }

        /// <summary>
        /// The message of an OAuth error (error_description) or a mail API error (error.message).
        /// </summary>
        private static string ErrorMessage(string answer)
        {
            try
            {
                JToken error = JObject.Parse(answer);
                return (string)error["error_description"] ?? (string)error.SelectToken("error.message") ?? (string)error["error"];
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
