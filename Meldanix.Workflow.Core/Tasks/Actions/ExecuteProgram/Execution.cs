/*
 * Runs an external program as a workflow action. Execute expands placeholders in the configured
 * command line through a text formatter and splits the result into a file path and arguments. It
 * then starts the process with no shell and the temp folder as its working directory. Failures
 * never propagate: they are written to the workflow trace and the error viewer. The outcome is
 * reported only through args.LastExecutionStatus, because the result is always None.
 */
using System;
using System.Diagnostics;
using System.IO;
using Meldanix.Logging;
using Meldanix.Workflow.CLI.Services;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ExecuteProgram;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.ExecuteProgram
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public Execution(ITaskExecutionUtils taskExecutionUtils, IProcessService processService, IPathService pathService, ITextFormatterProvider textFormatterProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(processService, nameof(processService));
            Guard.VerifyArgumentNotNull(pathService, nameof(pathService));
            Guard.VerifyArgumentNotNull(textFormatterProvider, nameof(textFormatterProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _processService = processService;
            _pathService = pathService;
            _textFormatterProvider = textFormatterProvider;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Set to Failed before any work, so an exception anywhere below leaves it Failed. It
            // becomes Success only once Start returns.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // These stay empty until SplitCommandLine succeeds. If formatting or splitting fails,
            // the error message therefore falls back to the unexpanded configured command line.
            var filePath = string.Empty;
            var arguments = string.Empty;
            try
            {
                var props = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

                // Formatted command line - commandLine being the full file path & name to execute as well as any command line args
                var formattedCommandLine = FormatCommandLine(configuration.CommandLine, session, item, args, props);

                // We separate the file path and the arguments because the ProcessStartInfo class expects those
                // individually.
                SplitCommandLine(formattedCommandLine, out filePath, out arguments);

                var psi = new ProcessStartInfo(filePath, arguments);

                #region Properties

                // With UseShellExecute false, the file is started directly as an executable rather
                // than through shell file associations. ErrorDialog false keeps a failure from
                // showing a dialog.
                psi.ErrorDialog = false;
                psi.UseShellExecute = false;

                // Set the working directory to a well known temporary directory rather than letting it be
                // something less predictable.
                psi.WorkingDirectory = _pathService.GetTempPath();

                #endregion

                // Nothing here waits for the program or reads its exit code, so Success means only
                // that starting did not throw.
                _processService.Start(psi);

                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            catch (Exception e)
            {
                string errMsg;
                if (filePath.Length > 0)
                {
                    if (arguments.Length > 0)
                    {
                        errMsg = string.Format("Failed to start program {0} with arguments {1}:\n{2}", filePath, arguments, e);
                    }
                    else
                    {
                        errMsg = string.Format("Failed to start program {0}:\n{1}", filePath, e);
                    }
                }
                else
                {
                    errMsg = string.Format("Failed to start program {0}:\n{1}", configuration.CommandLine, e);
                }

                args.WorkflowTrace.Write(errMsg);
                ErrorViewerWriter.Write(0, errMsg, LogLevel.Error);
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Expands the command line through a formatter bound to the session, item and property
        /// bag. When the args carry a queue, the formatter also gets that queue and its life cycle;
        /// without a queue, both are passed as null.
        /// </summary>
        private string FormatCommandLine(string commandLine, Meldanix.ISession session, IWorkItem item, ITaskExecutionArgs args, IPropertyBag propertyBag)
        {
            Guard.VerifyArgumentNotNull(commandLine, nameof(commandLine));
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(propertyBag, nameof(propertyBag));

            ILifeCycle lifeCycle = null;
            if (args.Queue != null)
                lifeCycle = args.Queue.LifeCycle;

            var formatter = _textFormatterProvider.Create(session, item, lifeCycle, args.Queue, propertyBag, true);
            return formatter.ExpandText(commandLine);
        }

        /// <summary>
        /// Splits a command line into the program path and its argument string; an empty or
        /// all-whitespace line yields two empty strings. A leading quote marks a quoted path, and a
        /// missing closing quote throws.
        /// </summary>
        private void SplitCommandLine(string commandLine, out string filePath, out string arguments)
        {
            Guard.VerifyArgumentNotNull(commandLine, nameof(commandLine));

            commandLine = commandLine.Trim(); // strip any whitespace
            filePath = string.Empty;
            arguments = string.Empty;
            var folderPath = string.Empty;

            if (commandLine.Length == 0)
                return;

            int endIndex;

            // Keep in mind the first character is a quote here
            if (commandLine.StartsWith("\""))
            {
                // if the path and file name contains spaces, it will be bounded by quote characters, find the closing quote
                endIndex = commandLine.IndexOf("\"", 1);

                // For "C:\Program Files\app.exe" -x, the path is C:\Program Files\app.exe and the
                // arguments are -x.
                if (endIndex != -1)
                {
                    // get the file, (substring just returns the string from index of until index specified, this expects a starting and ending index),
                    // trim any trailing white space (at the end)
                    filePath = commandLine.Substring(1 /* start after the quote */, endIndex - 1).TrimEnd();
                    // get the args, trim any beginning white space.
                    arguments = commandLine.Substring(endIndex + 1).TrimStart();
                    folderPath = Path.GetDirectoryName(filePath);
                }
                else
                {
                    throw new Exception("Invalid command line: no closing \" character");
                }
            }
            else
            {
                // Without a leading quote, any quote characters are dropped and spaces decide the
                // split.
                if (commandLine.Contains("\""))
                {
                    // remove the quote characters
                    commandLine = commandLine.Replace("\"", "");
                }

                folderPath = Path.GetDirectoryName(commandLine);

                var firstDotIndex = commandLine.IndexOf('.');
                var spaceAfterDotIndex = firstDotIndex == -1 ? -1 : commandLine.IndexOf(' ', firstDotIndex);

                // The path ends at the first space after the first dot in either of two cases. The
                // first is when the whole line has an extension. The second is when the text up to
                // that space has one and no space follows the directory part. With Windows paths,
                // C:\tools\app.exe -x gives C:\tools\app.exe and -x. In C:\tools\app.exe -p C:\x,
                // the whole line has no extension, so the second test applies and the arguments
                // are -p C:\x.
                if (Path.GetExtension(commandLine).TrimStart().Length > 0
                    || (spaceAfterDotIndex != -1
                        && commandLine.Substring(folderPath.Length).IndexOf(' ') == -1
                        && Path.GetExtension(commandLine.Substring(0, spaceAfterDotIndex)).TrimStart().Length > 0))
                {
                    endIndex = commandLine.IndexOf('.');

                    endIndex = commandLine.IndexOf(' ', endIndex);
                    if (endIndex != -1)
                    {
                        filePath = commandLine.Substring(0, endIndex);
                        arguments = commandLine.Substring(endIndex + 1);
                    }
                    else
                    {
                        filePath = commandLine;
                    }
                }
                else
                {
                    // With no extension, the split falls at the first space after the directory
                    // part. With Windows paths, C:\tools\app -x gives C:\tools\app and -x.
                    var remainderFileName = commandLine.Substring(folderPath.Length);
                    endIndex = remainderFileName.IndexOf(' ');
                    if (endIndex != -1)
                    {
                        filePath = folderPath + remainderFileName.Substring(0, endIndex);
                        arguments = remainderFileName.Substring(endIndex + 1);
                    }
                    else
                    {
                        // With no space, the whole line is the path and the arguments stay empty.
                        filePath = commandLine;
                    }
                }
            }
        }

        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IProcessService _processService;
        private readonly IPathService _pathService;
        private readonly ITextFormatterProvider _textFormatterProvider;
    }
}
