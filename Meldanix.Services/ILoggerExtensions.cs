/*
 * Logs a message tagged with the current app domain ID and the site name, virtual path and app
 * pool name from ServerInfo, optionally with an exception.
 */
using System;
using System.Web;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;
using Meldanix.Server;

namespace Meldanix.Services
{
    internal static class ILoggerExtensions
    {
        /// <summary>
        /// Passes a null exception, so calls without an exception still get the same server fields
        /// added.
        /// </summary>
        internal static void LogWithServerInfo(this ILogger log, LogLevel level, string profile, string message, params object[] args) =>
            LogWithServerInfo(log, null, level, profile, message, args);

        internal static void LogWithServerInfo(this ILogger log, Exception e, LogLevel level, string profile, string message, params object[] args)
        {
            var messageObject = new MessageObject(level, profile, message, args);
            messageObject["AppDomainId"] = AppDomain.CurrentDomain.Id;
            messageObject["WebSite"] = ServerInfo.SiteName;
            messageObject["VirtualDirectory"] = ServerInfo.VirtualPath;
            messageObject["AppPool"] = ServerInfo.AppPoolName;
            log.LogMessage(messageObject, e);
        }
    }
}
