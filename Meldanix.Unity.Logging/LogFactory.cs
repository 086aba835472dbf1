/*
 * Creates one log for each MessageType value in its static constructor, gives each an HTTP sink
 * that uses a JSON formatter, and returns that shared log by type.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity.Logging.Messages;
using Meldanix.Unity.Logging.Sinks;

namespace Meldanix.Unity.Logging
{
    internal static class LogFactory
    {
        private static readonly IDictionary<MessageType, ILog> LogDictionary;

        static LogFactory()
        {

            LogDictionary = new Dictionary<MessageType, ILog>();

            foreach (var messageType in Enum.GetValues(typeof(MessageType)))
            {
                var log = new Log((MessageType)messageType);

                log.AddMessageSink(new HttpMessageSink(new DiagInfoJsonMessageFormatter()));

                LogDictionary.Add(log.MessageType, log);
            }

        }

        public static ILog GetLog(MessageType messageType)
        {
            // A value not defined in MessageType has no entry, so the indexer throws
            // KeyNotFoundException.
            return LogDictionary[messageType];
        }
    }
}
