/*
 * Stamps a version onto a document work item, either right away or through a suspended message-box
 * task that the client answers later. Execute checks that keywords are writable, that versioning
 * is allowed and that the latest revision is not already versioned. It then either returns a
 * StampVersionSuspendedTask carrying the proposed numbers, or builds a version name with
 * GetVersionName and stamps the document. Resume finishes the suspended path: a Yes answer stamps
 * the stored revision, and any other answer records an error. Both paths set LastExecutionStatus
 * to Normal only when the document's highest version actually increased.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StampVersion;
using System;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.StampVersion
{
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Both services are required, and Guard rejects null before either field is assigned.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService), null);
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session), null);
            Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Guard.VerifyArgumentNotNull(args, nameof(args), null);

            ExecutionResult result = ExecutionResult.None;
            // Status starts as Error, so every exit that does not reach a successful stamp or
            // suspension reports Error. That covers read-only keywords, versioning not allowed, an
            // already stamped revision, an unsupported client and a stamp that leaves the version
            // unchanged.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            // Returns None before the document is loaded when the keywords are read-only.
            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                return result;
            }

            Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);
            if (document.DocumentType.Options.AllowVersioning)
            {
                long highestVersion = document.HighestVersion;
                // -1 stands for "no revision carries a version yet", and the check below treats
                // any negative value as needing a stamp.
                long versionRevisionID = -1;
                Revision versionedRevision = document.RevisionOfHighestVersion;
                if (versionedRevision != null)
                {
                    versionRevisionID = versionedRevision.ID;
                }

                // This outer override for CreateVersion spans the whole branch, including the
                // building of the suspended task.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CreateVersion))
                {
                    // Proceeds when the versioned revision is older than the latest one or none
                    // exists. For example, versioned revision 3 with latest revision 5 is stamped,
                    // while 5 against 5 only writes the trace message.
                    if (versionRevisionID < document.LatestRevision.ID || versionRevisionID < 0)
                    {
                        if (configuration.StampSource is TaskConfiguration.StampVersionSources.Messagebox)
                        {
                            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.StampVersion))
                            {
                                // The proposed numbers are one past the current ones: latest
                                // revision 5 and highest version 2 give RevisionNumber 6 and
                                // VersionNumber 3. The release date comes from the data source
                                // clock.
                                result = new ExecutionResult(new StampVersionSuspendedTask(item)
                                {
                                    RevisionNumber = document.LatestRevision.ID + 1,
                                    VersionNumber = document.HighestVersion + 1,
                                    FileTypeID = document.DefaultFileType.ID,
                                    FileTypeName = document.DefaultFileType.Name,
                                    UserID = session.User.ID,
                                    UserName = session.User.DisplayName,
                                    ReleaseDate = _taskExecutionUtils.GetDataSourceTime(session)
                                });
                                // Only reached when the client can show the suspended task;
                                // otherwise the result stays None and the status stays Error.
                                args.LastExecutionStatus = LastExecutionStatus.Suspended;
                            }
                        }
                        else
                        {
                            var versionName = GetVersionName(session, item, configuration, args);
                            // Widens the override to both CreateVersion and StampVersion for the
                            // duration of the stamp call.
                            using (session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege> { DocumentPrivilege.CreateVersion, DocumentPrivilege.StampVersion }))
                            {
                                document.StampVersion(
                                    rendition: document.DefaultRenditionOfLatestRevision,
                                    overridePrivileges: true,
                                    releaseName: versionName,
                                    releaseDate: _taskExecutionUtils.GetDataSourceTime(session),
                                    userID: session.User.ID);
                            }

                            // Success is judged by comparing HighestVersion before and after the
                            // stamp, not by anything StampVersion returns.
                            if (document.HighestVersion > highestVersion)
                            {
                                args.LastExecutionStatus = LastExecutionStatus.Normal;
                            }
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write($"The latest revision of document [{document.ID}] {document.Name} is already version stamped");
                    }
                }
            }

            return result;
        }

        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session), null);
            Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Guard.VerifyArgumentNotNull(args, nameof(args), null);
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn), null);

            // The cast throws InvalidCastException if the resumed task is not a
            // StampVersionSuspendedTask.
            StampVersionSuspendedTask resumedTask = (StampVersionSuspendedTask)resumedTaskIn;

            ExecutionResult result = ExecutionResult.None;
            Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);
            // On Yes, the status is not reset first, so a stamp that fails to raise the version
            // leaves LastExecutionStatus as it was on entry.
            if (resumedTask.Result == SuspendedTaskResult.Yes)
            {
                // RevisionNumber is read as 1-based and indexes Revisions at revisionNumber - 1,
                // so revision 6 maps to index 5. The long value is narrowed to int.
                int revisionNumber = (int)resumedTask.RevisionNumber;
                DateTime releaseDate = resumedTask.ReleaseDate;

                long highestVersion = document.HighestVersion;

                using (session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege> { DocumentPrivilege.CreateVersion, DocumentPrivilege.StampVersion }))
                {
                    document.StampVersion(
                        rendition: document.Revisions[revisionNumber - 1].DefaultRendition,
                        overridePrivileges: true,
                        releaseName: resumedTask.VersionName,
                        releaseDate: releaseDate,
                        userID: session.User.ID);
                }

                if (document.HighestVersion > highestVersion)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Normal;
                }
            }
            else
            {
                // Any answer other than Yes is an error, and it stops the whole workflow unless
                // DoNotBreak is set.
                args.LastExecutionStatus = LastExecutionStatus.Error;
                if (!configuration.DoNotBreak)
                {
                    result = ExecutionResult.BreakAll;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns an empty string for a source that no case handles, such as Messagebox, or when
        /// no keyword is found.
        /// </summary>
        private string GetVersionName(ISession session, IWorkItem item, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session), null);
            Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Guard.VerifyArgumentNotNull(config, nameof(config), null);
            Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);
            string name = string.Empty;

            switch(config.StampSource)
            {
                case TaskConfiguration.StampVersionSources.Constant:
                    // Replaces every "%V" with the next version number, so "Release %V" with
                    // highest version 2 becomes "Release 3".
                    name = config.ConstantValue.Replace("%V", (document.HighestVersion + 1).ToString());
                    break;
                case TaskConfiguration.StampVersionSources.Keyword:
                    // Resolves the keyword type by ID within the session's data source and uses
                    // only the first keyword value.
                    if(document.TryGetFirstKeyword(KeywordType.FromID(session.DataSourceName, config.KeywordTypeID), out var keyword))
                    {
                        name = keyword.GetLocalizedString();
                    }
                    break;
                case TaskConfiguration.StampVersionSources.Property:
#pragma warning disable 612, 618
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
#pragma warning restore 612, 618
                    // The out argument overwrites the empty default with whatever TryGetProperty
                    // assigns, even when the lookup does not succeed.
                    _propertyBagService.TryGetProperty<string>(propertyBag, args.WorkflowTrace, config.PropertyName, out name);
                    break;
            }

            return name;
        }
    }
}
