/*
 * Writes a begin entry and a matching end entry for each ASP.NET request through a ProfileWriter.
 * Each entry records the direction, URL, client IP and host name taken from OnBaseContext.Current,
 * which must be set before Start or End runs. Start keeps the instance in HttpContext.Items so
 * that End finishes the same writer.
 */
using System.Web;

using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Server.Diagnostics
{
    /// <summary>
    /// Logs the start and completion of a request, independent of any tracing.
    /// Nothing is logged unless the minimum log level is Debug or lower.
    /// </summary>
    public class RequestLog
    {
        private const string PROFILE_KEY = "profile-requestlog";
        private readonly ProfileWriter _writer = new ProfileWriter("asp.net", LogLevel.Debug);

        public static void Start(HttpContext context)
        {
            if (Logger.MinimumLevel <= LogLevel.Debug)
            {
                var profile = new RequestLog();
                profile.StartRequest();
                context.Items[PROFILE_KEY] = profile;
            }
        }

        public static void End(HttpContext context)
        {
            // A missing entry casts to null, so the null-conditional call skips requests that
            // Start did not record.
            var profile = (RequestLog)context.Items[PROFILE_KEY];
            profile?.EndRequest();
        }

        private void StartRequest()
        {
            var message = this.BuildDiagInfoMessage("In");
            _writer.Begin(message);
        }

        private void EndRequest()
        {
            var message = BuildDiagInfoMessage("Out");
            _writer.End(message);
        }

        private IMessage BuildDiagInfoMessage(string direction)
        {
            var message = _writer.CreateBasicMessage(string.Empty, LogLevel.None);
            message["Direction"] = direction;
            var context = OnBaseContext.Current;
            message["URL"] = context.URL;
            message.SourceIP = context.UserIPAddress;
            message["MachineName"] = context.UserHostName;
            return message;
        }


    }
}
