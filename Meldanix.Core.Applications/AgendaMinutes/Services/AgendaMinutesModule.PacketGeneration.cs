/*
 * Provides the logging helpers that the partial Module class uses while building packets. Trace
 * messages go to the application logger, tagged with the calling member's name and the class's
 * full name, and also to the workflow trace when one is attached. Exception errors go to the error
 * viewer, while text errors go to both the error viewer and the workflow trace.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Applications.AgendaMinutes.Common.Model;
using Meldanix.Core.Applications.AgendaMinutes.Data;
using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
using Meldanix.Core.Applications.AgendaMinutes.MeetingTree;
using Meldanix.Logging;
using Meldanix.PDF;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
    partial class Module
    {
        #region Packet Generation

        /// <summary>
        /// The caller's member name is filled in by the compiler. It becomes the "Tag" value, and
        /// "Context" holds the runtime type's full name.
        /// </summary>
        private void WriteTraceMessage(string message, LogLevel traceLevel = LogLevel.Information, [CallerMemberName]string methodName = "")
        {
            Logger.ILogger.LogWithExtraValues(traceLevel, "trace", message, new Dictionary<string, object>
            {
                { "Tag", methodName },
                { "Context", GetType()?.FullName }
            });
            // The workflow trace is optional and skipped when null. The cast maps the logging
            // level to a workflow level by its numeric value.
            this._workflowTrace?.Write((WorkflowTraceLevel)traceLevel, message);
        }

        private void WriteErrorMessage(Exception ex)
        {
            ErrorViewerWriter.Write(ex,level: LogLevel.Error);
        }

        /// <summary>
        /// Builds the error entry from the assembly name, the type name and the calling member,
        /// then repeats the text to the workflow trace at error level.
        /// </summary>
        private void WriteErrorMessage(string message, [CallerMemberName] string methodName = "")
        {
            ErrorViewerWriter.Write(0, this.GetType().Assembly.GetName().Name, this.GetType().FullName, methodName, message, LogLevel.Error);
            this._workflowTrace?.Write((WorkflowTraceLevel)WorkflowTraceLevel.Error, message);
        }
        #endregion Packet Generation  
    }
}
