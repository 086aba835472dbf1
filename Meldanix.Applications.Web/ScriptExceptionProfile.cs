/*
 * Records a script error reported from a browser as an Information-level "scriptexception" log
 * message. The message carries the module, user agent, method, URL, name, source line, machine and
 * user fields and the source IP. It returns true only when the message was passed to the logger
 * without an exception.
 */
using Meldanix.Logging;

namespace Meldanix.Applications.Web {
    /// <summary>
    /// Summary description for ScriptExceptionProfile.
    /// </summary>
    public class ScriptExceptionProfile {
        /// <summary>
        /// Write
        /// </summary>
        /// <param name="messageText"></param>
        /// <param name="module"></param>
        /// <param name="userAgent"></param>
        /// <param name="method"></param>
        /// <param name="url"></param>
        /// <param name="name"></param>
        /// <param name="sourceLine"></param>
        /// <param name="number"></param>
        /// <param name="machineName"></param>
        /// <param name="ipAddress"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static bool Write(string messageText, string module, string userAgent, string method, string url, string name, string sourceLine, string number, string machineName, string ipAddress, string user) {
            bool success = false;

            try {
                // When the logger's minimum level is above Information, nothing is built and false
                // is returned.
                if (Logger.MinimumLevel<=Microsoft.Extensions.Logging.LogLevel.Information) {
                    var msg = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "scriptexception", messageText);
                    msg["Module"] = module;
                    msg["UserAgent"] = userAgent;
                    msg["Method"] = method;
                    msg["URL"] = url;
                    msg["Name"] = name;
                    msg["SourceLine"] = sourceLine;
                    msg["MachineName"] = machineName;
                    msg.SourceIP = ipAddress;
                    msg["User"] = user;

                    Logger.ILogger.LogMessage(msg, null);
                    success = true;
                }
            }
            catch {
                success = false;
            }
            return success;
        }
    }
}
