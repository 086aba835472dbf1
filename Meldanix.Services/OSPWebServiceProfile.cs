using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Services
{
    /// <summary>
    /// Writes trace profiles of the web service requests and responses.
    /// </summary>
    public class OSPWebServiceProfile
    {
        /// <summary>
        /// Begin and End calls on this writer are paired, one for the request and one for its
        /// response.
        /// </summary>
        private readonly ProfileWriter _writer = new ProfileWriter("web.service", LogLevel.Information);

        public OSPWebServiceProfile()
        {
            
        }

        /// <summary>
        /// Logs an incoming request list.
        /// </summary>
        /// <param name="requestList">The received request list</param>
        public void RequestReceived(RequestList requestList)
        {
            // Serializing the request to XML is costly, so it runs only when trace logging is on.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                string xmlMessage = Utility.ServiceObjectToXml(requestList, SerializationContext._serverDefault);
                var messageObject = new MessageObject(LogLevel.Trace, "web.service", xmlMessage);
                messageObject["Direction"] = "In";

                this._writer.Begin(messageObject);
            }
        }

        /// <summary>
        /// Logs an outgoing response list.
        /// </summary>
        /// <param name="responseList">The sent response list</param>
        public void ResponseSent(ResponseList responseList)
        {
            // Logging level can change between request and response, so a Begin may have no
            // matching End.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                string xmlMessage = Utility.ServiceObjectToXml(responseList, SerializationContext._serverDefault);
                var messageObject = new MessageObject(LogLevel.Trace, "web.service", xmlMessage);
                messageObject["Direction"] = "Out";

                this._writer.End(messageObject);
            }
        }

        /// <summary>
        /// Method for logging incoming request XML messages from the web client. Not intended for general use.
        /// </summary>
        /// <param name="xmlMessage">XML that the Web client sends to the WebServices</param>
        public void RequestReceived(string xmlMessage)
        {
            // The raw XML is logged as it is, without serializing.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                var messageObject = new MessageObject(LogLevel.Trace, "web.service", xmlMessage);
                messageObject["Direction"] = "In";

                _writer.Begin(messageObject);
            }
        }

        /// <summary>
        /// Method for logging outgoing response XML messages to the web client. Not intended for general use.
        /// </summary>
        /// <param name="xmlMessage">XML that the WebServices send to the Web client</param>
        public void ResponseSent(string xmlMessage)
        {
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                var messageObject = new MessageObject(LogLevel.Trace, "web.service", xmlMessage);
                messageObject["Direction"] = "Out";

                _writer.End(messageObject);
            }
        }
    }
}
