/*
 * Adapts the plugin logging interface to the core ILogger. Every message is written under the
 * Federated File profile together with the context entries supplied at construction. Levels map
 * one to one, with verbose going to Trace and fatal going to Critical.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using Meldanix.Logging;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl
{
	/// <summary>
	/// An <see cref="ITPCFLogger"/> that writes logs to the Core logging infrastructure.
	/// </summary>
	internal class CoreTPCFLogger : ITPCFLogger
	{
		private readonly ILogger _logger;
		/// <summary>
		/// Held by reference, not copied, so entries the caller adds or changes later appear in
		/// subsequent log calls.
		/// </summary>
		private readonly Dictionary<string, object> _loggerContext;
		private readonly String ProfileName = "Federated File";

		internal CoreTPCFLogger(ILogger logger, Dictionary<string, object> loggerContext)
		{
			_logger = logger;
			_loggerContext = loggerContext;
		}

		public void LogVerbose(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Trace, ProfileName, message, _loggerContext, propertyValues);
		}

		public void LogDebug(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Debug, ProfileName, message, _loggerContext, propertyValues);
		}

		public void LogInformation(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Information, ProfileName, message, _loggerContext, propertyValues);
		}

		public void LogWarning(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Warning, ProfileName, message, _loggerContext, propertyValues);
		}

		public void LogError(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Error, ProfileName, message, _loggerContext, propertyValues);
		}

		public void LogError(Exception ex)
		{
			// The exception overload has no template or property values, so it builds the message
			// object directly with no text and copies each context entry onto it before passing
			// the exception along.
			MessageObject msg = new MessageObject(LogLevel.Error, ProfileName, null);
			foreach (KeyValuePair<string, object> item in _loggerContext)
			{
				msg[item.Key] = item.Value;
			}
			_logger.LogMessage(msg, ex);
		}

		public void LogFatal(string message, params object[] propertyValues)
		{
			_logger.LogWithExtraValues(LogLevel.Critical, ProfileName, message, _loggerContext, propertyValues);
		}
	}
}
