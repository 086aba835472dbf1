/*
 * Bridges Web API tracing to an OWIN logger. Each trace call builds a TraceRecord, lets the caller
 * fill it in, flattens its fields into one comma-separated string, and writes that string at an
 * event type mapped from the trace level.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Web.Http.Tracing;
using Microsoft.Owin.Logging;
using TraceLevel = System.Web.Http.Tracing.TraceLevel;

namespace Meldanix.OWIN.Core.Common
{
    public class TraceWriter : ITraceWriter
    {
        private readonly ILogger _logger;

        public TraceWriter(ILoggerFactory loggerFactory)
        {
            if (loggerFactory == null)
            {
                throw new System.ArgumentNullException("loggerFactory");
            }

            this._logger = loggerFactory.Create("Meldanix.OWIN.Core.Common.TraceWriter");
        }

        public void Trace(HttpRequestMessage request, string category, TraceLevel level, Action<TraceRecord> traceAction)
        {
            // Off is dropped before any record is built, so the trace action never runs for it.
            if (level == TraceLevel.Off)
            {
                return;
            }

            var traceRecord = new TraceRecord(request, category, level);
            // The action fills in Message, Operation and the other fields. Without it, only the
            // category, request id and kind are reported.
            if (traceAction != null) traceAction(traceRecord);

            var eventDetailList = new List<string>();

            if (!string.IsNullOrWhiteSpace(traceRecord.Message))
            {
                eventDetailList.Add("Message: " + traceRecord.Message);
            }

            if (!string.IsNullOrWhiteSpace(traceRecord.Category))
            {
                eventDetailList.Add("Category: " + traceRecord.Category);
            }

            if (!string.IsNullOrWhiteSpace(traceRecord.Operation))
            {
                eventDetailList.Add("Operation: " + traceRecord.Operation);
            }

            if (!string.IsNullOrWhiteSpace(traceRecord.Operator))
            {
                eventDetailList.Add("Operator: " + traceRecord.Operator);
            }

            // RequestId and Kind are always appended. With Message "Done", category "c" and Kind
            // End, the text reads "Message: Done, Category: c, RequestId: <id>, Kind: End".
            eventDetailList.Add("RequestId: " + traceRecord.RequestId.ToString());

            eventDetailList.Add("Kind: " + traceRecord.Kind.ToString());

            var logLevel = mapLogLevel(traceRecord.Level);

            // The joined string is passed as the state and the formatter just calls ToString on
            // it; the event id is always 0.
            _logger.WriteCore(logLevel, 0, string.Join(", ", eventDetailList), traceRecord.Exception, (o, exception) => { return o.ToString(); });
        }


        /// <summary>
        /// Debug maps to Verbose, which DefaultServices.TraceEventMap turns into LogLevel.Trace
        /// when OwinLogger receives it. Any level not listed falls back to Information.
        /// </summary>
        private static TraceEventType mapLogLevel(TraceLevel traceLevel)
        {
            switch (traceLevel)
            {
                case TraceLevel.Debug:
                    return TraceEventType.Verbose;
                case TraceLevel.Info:
                    return TraceEventType.Information;
                case TraceLevel.Warn:
                    return TraceEventType.Warning;
                case TraceLevel.Error:
                    return TraceEventType.Error;
                case TraceLevel.Fatal:
                    return TraceEventType.Critical;
                default:
                    return TraceEventType.Information;
            }
        }
    }
}
