using Meldanix.ADCU;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Configuration;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    internal abstract class ValidationServiceBase : ITaskTypeValidationService
    {
        /// <summary>
        /// Matches one character not allowed in a folder name; the one-second timeout bounds each
        /// match.
        /// </summary>
        protected static readonly Regex _regexInvalidFolderCharactersPattern = new Regex(@"(\/|\:|\*|\?|\<|\||>)",RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        private ConfigurationModule _module;

        public abstract System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation);

        public ValidationServiceBase(ConfigurationModule module)
        {
            _module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public T Create<T>() where T : class
        {
            // Object creation is delegated wholly to the owning module.
            return _module.Create<T>();
        }

        /// <summary>
        /// Default reports no suspended task types; derived validators override to add their own.
        /// </summary>
        public virtual System.Threading.Tasks.Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            return System.Threading.Tasks.Task.FromResult(Enumerable.Empty<SuspendedTaskType>());
        }

        /// <summary>
        /// Checks for a specific operator flag
        /// </summary>
        /// <param name="configuration">The configuration container.</param>
        /// <param name="flag"></param>
        /// <param name="configurationPropertyName">The property name</param>
        /// <returns></returns>
        protected bool IsFlagSet(ITaskConfiguration configuration, IConvertible flag, string configurationPropertyName = "Flags")
        {
            // ToInt64 with a null provider converts the enum or number using the current culture's
            // defaults.
            return IsFlagSet(configuration, flag.ToInt64(null), configurationPropertyName);
        }

        /// <summary>
        /// Checks for a specific operator flag
        /// </summary>
        /// <param name="configuration">The configuration container.</param>
        /// <param name="flag"></param>
        /// <param name="configurationPropertyName">The property name</param>
        /// <returns></returns>
        protected bool IsFlagSet(ITaskConfiguration configuration, long flag, string configurationPropertyName = "Flags")
        {
            // If the property is missing, TryGetValue's out value is used as is, so with the usual
            // zero default every flag reads as not set.
            long flags;
            configuration.TryGetValue(configurationPropertyName, out flags);
            // True when any bit of flag is set, not only when all of them are.
            return (flags & flag) != 0;
        }

        /// <summary>
        /// Check for required configuration value.  
        /// </summary>
        /// <param name="result"></param>
        /// <param name="args"></param>
        /// <param name="fieldName"></param>
        public void CheckForRequiredField(IValidationResult result, ValidationArgs args, string fieldName, out string opString)
        {
            // An all-whitespace value counts as present; only a missing, null or empty string is
            // reported.
            if (!args.Configuration.TryGetValue(fieldName, out opString) || Meldanix.StringUtils.IsNullOrEmpty(opString)) // do not trim
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    String.Format("{0}: {1}", Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"), fieldName),
                    ValidationIssueSeverity.Critical,
                    fieldName
                );
            }
        }

        /// <summary>
        /// Check for required configuration value.  
        /// </summary>
        /// <param name="result"></param>
        /// <param name="args"></param>
        /// <param name="fieldName"></param>
        public void CheckForRequiredField(IValidationResult result, ValidationArgs args, string fieldName, out long lvalue)
        {
            // Any stored value, zero included, satisfies the check; only a missing or
            // unconvertible value is reported.
            if (!args.Configuration.TryGetValue(fieldName, out lvalue))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    String.Format("{0}: {1}", Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"), fieldName),
                    ValidationIssueSeverity.Critical,
                    fieldName
                );
            }
        }

        /// <summary>
        /// Check for required configuration value.  
        /// </summary>
        /// <param name="result"></param>
        /// <param name="args"></param>
        /// <param name="fieldName"></param>
        public void CheckForRequiredField(IValidationResult result, ValidationArgs args, string fieldName, out bool lvalue)
        {
            if (!args.Configuration.TryGetValue(fieldName, out lvalue))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    String.Format("{0}: {1}", Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"), fieldName),
                    ValidationIssueSeverity.Critical,
                    fieldName
                );
            }
        }

        /// <summary>
        /// Check for required configuration value.  
        /// </summary>
        /// <param name="result"></param>
        /// <param name="args"></param>
        /// <param name="fieldName"></param>
        public void CheckForRequiredField(IValidationResult result, ValidationArgs args, string fieldName, out ItemID lvalue)
        {
            // ItemID.None is treated the same as a missing value.
            if (!args.Configuration.TryGetValue(fieldName, out lvalue) || lvalue == ItemID.None)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    String.Format("{0}: {1}", Strings.GetString("STR_RC_REQUIREDFIELDCANNOTBELEFTBLANK"), fieldName),
                    ValidationIssueSeverity.Critical,
                    fieldName
                );
            }
        }

        /// <summary>
        /// Gets the comparison operator stored in the task configuration.  At one time, the
        /// comparison operator used to be stored in the ComparisonOperator property as a string
        /// value.  Workview comparison operators became a flag enum, so we will now save the
        /// comparison operator in the Flags property; however, we need to check for the old
        /// ComparisonOperator property for configurations saved with older versions of the component.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="args">Validation args that contain the task configuration.</param>
        /// <param name="fieldName">The field name to get the operator from.</param>
        /// <returns></returns>
        public long GetComparisonOperator(IValidationResult result, ValidationArgs args, string fieldName)
        {
            // -2 marks an invalid operator; TryGetValue may overwrite it, so the fallback below
            // resets it on failure.
            long value = /* invalid comparison operator */ -2;
            // The numeric form is read first; the older string form is tried only if that fails.
            if (args.Configuration.TryGetValue(fieldName, out value))
            {
            }
            else
            {
                value = /* invalid comparison operator */ -2;
                string strOperator;
                if (args.Configuration.TryGetValue(fieldName, out strOperator))
                {
                    try
                    {
                        // The exception type thrown for an unrecognized string is not known here,
                        // so every exception maps to -2.
                        value = (long)Meldanix.Common.Core.WorkView.WorkViewUtilities.StringOperatorToWvOperator(strOperator);
                    }
                    catch
                    {
                        value = /* invalid comparison operator */ -2;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Determines that the repository item reference by the property name exists in teh
        /// repository.
        /// </summary>
        /// <param name="args"></param>
        /// <param name="propertyNameContainingId"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        protected async System.Threading.Tasks.Task<bool> DoesRepositoryItemExistAsync(ValidationArgs args, string propertyNameContainingId, System.Threading.CancellationToken cancellation)
        {
            ItemID id;
            if (!args.Configuration.TryGetValue(propertyNameContainingId, out id))
            {
                return false;
            }
            // The cast means this only works when args.Repository is the concrete Repository type;
            // otherwise InvalidCastException is thrown.
            return await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(id, cancellation).ConfigureAwait(false) != null;
        }

        protected async System.Threading.Tasks.Task<bool> DoesRepositoryItemExistAsync(ValidationArgs args, ItemID id, System.Threading.CancellationToken cancellation)
        {
            // Null or typeless IDs report false without going to the repository.
            if (id == null || id.Type == RepositoryItemType.None)
            {
                return false;
            }
            return await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(id, cancellation).ConfigureAwait(false) != null;
        }

        protected Task<T> TryGetRepositoryItemAsync<T>(ValidationArgs args, ItemID id, CancellationToken cancellation) where T : RepositoryItem
        {
            if (id == null || id.Type == RepositoryItemType.None)
            {
                // Returns a completed task whose result is null.
                return System.Threading.Tasks.Task.FromResult<T>(null);
            }
            return ((Repository)args.Repository).TryGetRepositoryItemAsync<T>(id, cancellation);
        }
        

        protected Task<RepositoryItem> TryGetRepositoryItemAsync(ValidationArgs args, ItemID id, CancellationToken cancellation)
        {
            // No guard here: the ID goes to the repository unchecked.
            return ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(id, cancellation);
        }

        public virtual System.Threading.Tasks.Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Public entry point; derived types override the Impl method, not this one.
            return GetSuspendedTaskTypesImplAsync(args, cancellation);
        }
    }
}
