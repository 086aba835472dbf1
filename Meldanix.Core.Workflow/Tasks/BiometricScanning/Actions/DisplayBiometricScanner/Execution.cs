/*
 * Runs the Display Biometric Scanner workflow action in two phases. Execute checks the data
 * capture license and reads the scanner settings from the task configuration. If the client
 * supports this suspended task type, Execute returns a suspended task that carries the scanner
 * type, location, template type and whether the user may change the location. Resume later
 * receives a suspended task of this type with a result. It clears the two configured property bag
 * entries, and on a continue result it writes the scan location and the captured bytes into them.
 * The two methods share only the configuration keys that both of them read.
 */
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.BiometricScanning.Actions.DisplayBiometricScanner
{
    using Meldanix.Core.Workflow.Tasks.Configuration.BiometricScanning.Actions.DisplayBiometricScanner;

    /// <summary>
    /// Implementation of the Execution component of task Display Biometric Scanner.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Gives Resume the property bag that belongs to the work item.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Writes and clears property bag values in Resume. Like the field above, it is set once by
        /// the constructor and cannot be null.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Constructor used by Unity.
        /// </summary>
        /// <param name="taskExecutionUtils"></param>
        /// <param name="propertyBagService"></param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService)
        {
            // A null dependency fails here, at construction, instead of later inside Resume.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// See <see cref="IBatchTask.Execute"/> for details.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The license is looked up by the session's data source name, so the session must be a
            // concrete Session; the cast throws InvalidCastException for any other ISession.
            // Without the license the action traces an error and throws before it reads any
            // configuration.
            if (!LicenseManager.GetLicenseManager(((Session)sessionIn).DataSourceName).IsProductLicensed(ProductType.TherapySigningBiometricDataCapture))
            {
                string exceptionMessage = $"Action {args.TaskID} '{args.TaskName}' Execution Failed: no license for Product {ProductType.TherapySigningBiometricDataCapture}";
                args.WorkflowTrace.Write(WorkflowTraceLevel.ERROR, exceptionMessage);
                throw new
                    LicenseNotAssignedException(exceptionMessage);
            }

            var retVal = ExecutionResult.None;

            // Status starts as Failed, so every throw below leaves Failed recorded, and so does
            // the path where the client cannot show the scanner. Only the suspended-task branch
            // changes it to Success.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            // Scanner type and location are required long values. A missing key throws, but any
            // number that is present is accepted with no range check here.
            if (!configuration.TaskConfiguration.TryGetValue("BioScannerType", out long bioScannerTypeLong))
            {
                throw new
                    InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Execution Failed: no Biometric Scanner Type Configured");
            }
            if (!configuration.TaskConfiguration.TryGetValue("BioScanLocation", out long bioScanLocationLong))
            {
                throw new
                    InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Execution Failed: no Biometric Scan Location Configured");
            }
            // Both property names must be present and not blank, because Resume writes into the
            // property bag under these names.
            if (!configuration.TaskConfiguration.TryGetValue("BioScanLocationPropertyName", out string scanLocPropertyName) || string.IsNullOrWhiteSpace(scanLocPropertyName))
            {
                throw new
                    InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Execution Failed: invalid Biometric Scan Location Property Name");
            }
            if (!configuration.TaskConfiguration.TryGetValue("BioScanDataPropertyName", out string scanDataPropertyName) || string.IsNullOrWhiteSpace(scanDataPropertyName))
            {
                throw new
                    InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Execution Failed: invalid Biometric Scan Data Property Name");
            }
            // An absent flag means the user may not change the location. Resume reads the same key
            // with the same default.
            if (!configuration.TaskConfiguration.TryGetValue("BioCanUserChangeLocation", out bool bioCanUserChangeLocation))
            {
                bioCanUserChangeLocation = false;
            }

            // If the client does not support this suspended task type, nothing is shown, and the
            // method returns None with status Failed.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayBiometricScanner))
            {
                DisplayBiometricScannerSuspendedTask suspendedExecution = new DisplayBiometricScannerSuspendedTask(item);

                suspendedExecution.ScannerType = bioScannerTypeLong;
                suspendedExecution.Location = bioScanLocationLong;
                // Only scanner type 4 selects the ISO template, and every other value, such as 1
                // or 5, selects ANSI. The long is cast to int before the comparison.
                FbFTemplateTypes bioTemplateType = (int)bioScannerTypeLong == 4 ? FbFTemplateTypes.ISO : FbFTemplateTypes.ANSI;
                suspendedExecution.TemplateType = (long)bioTemplateType;
                suspendedExecution.CanUserChangeLocation = bioCanUserChangeLocation;

                // The suspended task goes back inside the result. The scan outcome arrives later
                // through Resume, not here.
                retVal = new ExecutionResult(suspendedExecution);
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return retVal;
        }

        /// <summary>
        /// See <see cref="IBatchTask.Resume"/> for details.
        /// </summary>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));
            _ = (Session)sessionIn;
            // This cast throws InvalidCastException when the resumed task is not a
            // DisplayBiometricScannerSuspendedTask, and it runs before the type check below.
            DisplayBiometricScannerSuspendedTask suspendedTask = (DisplayBiometricScannerSuspendedTask)resumedTaskIn;

            ExecutionResult retVal = ExecutionResult.None;

            // The Type value is checked as well as the cast, so an object of this class that
            // carries another suspended task type is refused.
            if (suspendedTask.Type != SuspendedTaskType.DisplayBiometricScanner)
            {
                throw new
                    InvalidOperationException($"Unexpected suspended task type: Expected {SuspendedTaskType.DisplayBiometricScanner} Actual {suspendedTask.Type}");
            }

            args.WorkflowTrace.Write(
                WorkflowTraceLevel.DEBUG,
                "Resumed Task {0} '{1}' Type '{2}' Result {3}",
                args.TaskID,
                args.TaskName,
                suspendedTask.Type,
                suspendedTask.Result);

            // The bag is chosen by the configured bag type for this work item, and every property
            // write below goes into it.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

            // Here the two names only have to exist. Unlike Execute, this method does not refuse a
            // blank name.
            if (!configuration.TaskConfiguration.TryGetValue("BioScanLocationPropertyName", out string scanLocationPropertyName))
            {
                throw new
                     InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Resume Failed: no Biometric Scan Location Property Configured");
            }
            if (!configuration.TaskConfiguration.TryGetValue("BioScanDataPropertyName", out string scanDataPropertyName))
            {
                throw new
                     InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Resume Failed: no Biometric Scan Data Property Configured");
            }
            // clear these now, to ensure no values are left behind
            _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, scanLocationPropertyName, null);
            _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, scanDataPropertyName, null);

            // The entries were cleared before this switch, so the False and Cancel branches leave
            // both of them null. Only a ContinueTask result that has both data and a location
            // writes them back.
            switch (suspendedTask.Result)
            {
                case SuspendedTaskResult.ContinueTask:
                    {
                        // Two flags record whether bytes and a location were obtained. Both must
                        // end true for the scan to be stored.
                        long storedLocation = default;
                        byte[] storedData = default;
                        byte[] biometricData = null;
                        bool gotBiometricData = false;
                        AllBiometricScanLocations actualScanLocation = 0;
                        bool gotActualScanLocation = false;
                        // Missing bytes only log a warning, and the location is then never
                        // examined. The check after this block turns the result into False.
                        if (suspendedTask.BiometricData == null)
                        {
                            args.WorkflowTrace.Write(
                                WorkflowTraceLevel.WARNING,
                                "Resumed Task {0} '{1}' Type '{2}': no 'BiometricData' Property",
                                args.TaskID,
                                args.TaskName,
                                suspendedTask.Type);
                        }
                        else
                        {
                            biometricData = suspendedTask.BiometricData;
                            args.WorkflowTrace.Write(
                                 WorkflowTraceLevel.DEBUG,
                                 "Resumed Task {0} '{1}' Type '{2}': 'BiometricData' Property Length '{3}'",
                                 args.TaskID,
                                 args.TaskName,
                                 suspendedTask.Type,
                                 biometricData.Length);

                            gotBiometricData = true;

                            // This flag decides where the location comes from. If users may not
                            // change it, the configured location is used; otherwise the location
                            // the client sent back is used.
                            if (!configuration.TaskConfiguration.TryGetValue("BioCanUserChangeLocation", out bool canUserChangeLocation))
                            {
                                canUserChangeLocation = false;
                            }

                            if (!canUserChangeLocation)
                            {
                                // The configured location is required again here even though
                                // Execute already checked it, and its absence now throws.
                                if (!configuration.TaskConfiguration.TryGetValue("BioScanLocation", out long bioScanLocationLong))
                                {
                                    throw new
                                        InvalidConfigurationException($"Action {args.TaskID} '{args.TaskName}' Resume Failed: no Biometric Scan Location Configured");
                                }
                                gotActualScanLocation = true;
                                // The long is cast straight to the enum without checking that it
                                // names a defined member.
                                actualScanLocation = (AllBiometricScanLocations)bioScanLocationLong;
                            }
                            else
                            {
                                // When the user was allowed to change the location but the client
                                // returned none, a warning is logged and the scan counts as
                                // incomplete.
                                if (!suspendedTask.ActualLocation.HasValue)
                                {
                                    args.WorkflowTrace.Write(
                                        WorkflowTraceLevel.WARNING,
                                        "Resumed Task {0} '{1}' Type '{2}': no 'ActualLocation' Property",
                                        args.TaskID,
                                        args.TaskName,
                                        suspendedTask.Type);
                                }
                                else
                                {
                                    actualScanLocation = (AllBiometricScanLocations)suspendedTask.ActualLocation.Value;
                                    gotActualScanLocation = true;
                                }
                            }
                        }
                        // Example: bytes are present, changes are allowed, and ActualLocation is
                        // empty. The result is False with status Failed, and both property entries
                        // stay null.
                        if (!gotBiometricData || !gotActualScanLocation)
                        {
                            retVal = ExecutionResult.False;
                            args.LastExecutionStatus = LastExecutionStatus.Failed;
                        }
                        else
                        {
                            // The location is stored through the service, while the bytes are set
                            // directly on the bag. Each value is read back only so that the stored
                            // value can be traced.
                            _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, scanLocationPropertyName, actualScanLocation);
                            if (propertyBag.TryGetValue(scanLocationPropertyName, out storedLocation))
                            {
                                args.WorkflowTrace.Write(
                                    WorkflowTraceLevel.DEBUG,
                                    "Resumed Task {0} '{1}' Type '{2}': Property Name '{3}' Value '{4}'",
                                    args.TaskID,
                                    args.TaskName,
                                    suspendedTask.Type,
                                    scanLocationPropertyName,
                                    (AllBiometricScanLocations)storedLocation);
                            }

                            propertyBag.Set(scanDataPropertyName, biometricData);
                            if (propertyBag.TryGetValue(scanDataPropertyName, out storedData))
                            {
                                args.WorkflowTrace.Write(
                                    WorkflowTraceLevel.DEBUG,
                                    "Resumed Task {0} '{1}' Type '{2}': Property Name '{3}' Byte Length '{4}'",
                                    args.TaskID,
                                    args.TaskName,
                                    suspendedTask.Type,
                                    scanDataPropertyName,
                                    storedData.Length);
                            }
                            // On success the result stays None, and the status is Success.
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                        }
                    }
                    break;
                case SuspendedTaskResult.False:
                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.DEBUG,
                        "Resumed Task {0} '{1}' Type '{2}' Result FALSE",
                        args.TaskID,
                        args.TaskName,
                        suspendedTask.Type);
                    retVal = ExecutionResult.False;
                    args.LastExecutionStatus = LastExecutionStatus.Failed;
                    break;
                // Cancel and any result value not listed above end with BreakAll. The status is
                // not changed on this path, so it keeps whatever value it had when Resume was
                // entered.
                case SuspendedTaskResult.Cancel:
                default:
                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.DEBUG,
                        "Task {0} '{1}' Cancelled",
                        args.TaskID,
                        args.TaskName);
                    retVal = ExecutionResult.BreakAll;
                    break;
            }
            if (suspendedTask.Result == SuspendedTaskResult.Cancel)
            {
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.DEBUG,
                    "Task {0} '{1}' Cancelled",
                    args.TaskID,
                    args.TaskName);

                retVal = ExecutionResult.BreakAll;
            }
            // Only a stored scan reaches here with None. It then gets the same
            // status it was already given above.
            if (retVal == ExecutionResult.None)
            {
                if (suspendedTask.Result == SuspendedTaskResult.ContinueTask)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                else
                {
                    args.LastExecutionStatus = LastExecutionStatus.Failed;
                }
            }

            // The possible returns are None after a stored scan, False after a refused or
            // incomplete scan, and BreakAll after a cancel or an unlisted result.
            return retVal;
        }
    }
}
