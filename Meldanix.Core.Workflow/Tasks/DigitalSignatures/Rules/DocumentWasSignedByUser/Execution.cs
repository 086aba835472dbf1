/*
 * Evaluates a workflow rule that is True when the latest revision of the document has been signed
 * by the party chosen in the task configuration. That party is a fixed user, a member of a user
 * group, any user named by a keyword of a given type, or a user read from a property bag. Settings
 * are read by name from TaskConfiguration, and a missing or zero ID for the chosen mode throws a
 * configuration exception. GetUserFromConfig resolves the property-bag user for the CurrentUser
 * mode.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    using Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads the user name or ID out of a property bag in GetUserFromConfig.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        #region Constructors

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(taskExecutionUtils),
              paramValue: taskExecutionUtils);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(propertyBagService),
              paramValue: propertyBagService);

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        #endregion Constructors

        #region Methods

        public override ExecutionResult Execute(
          ISession sessionIn,
          IWorkItem item,
          IQueue queue,
          Configuration configuration,
          ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(sessionIn),
              paramValue: sessionIn);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(item),
              paramValue: item);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(configuration),
              paramValue: configuration);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(args),
              paramValue: args);

            Session session = (Session)sessionIn;
            // False is returned unless one of the signature checks below succeeds; this also
            // covers a signer type that matches no case.
            var resultType = ExecutionResult.False;
            var document = (Document)_taskExecutionUtils.WorkItems
                .GetWorkItemAs<IDocument>(item);
            // Signature lookups go through workflow data access bound to the session's data
            // source.
            var wfDB = new WFDataAccess(session.DataSourceName);

            long revisionId = 0;
            // The latest revision ID is read while ViewDocument privilege checks are overridden;
            // every signature check below uses this revision.
            using (session.Security.OverrideDocumentTypePrivilegeChecks
              (DocumentPrivilege.ViewDocument))
            {
                revisionId = document.LatestRevision.ID;
            }
            var result = false;
            // The stored number is cast straight to SignedByType; a value that matches no case
            // falls to default and yields False.
            configuration.TaskConfiguration.TryGetValue("SignedByType",
              out long signatureByType);
            var signedByType = (SignedByType)signatureByType;
            switch (signedByType)
            {
                case SignedByType.User:
                        var signedByUser = 0L;
                        // A missing entry and an ItemID whose DatabaseID is 0 both end in the same
                        // exception.
                        if (configuration.TaskConfiguration.TryGetValue
                          ("SigningUser", out ItemID user))
                        {
                            signedByUser = user.DatabaseID;
                        }
                        if (signedByUser == 0L)
                        {
                            throw new TaskTypeConfigurationException("No User configured");
                        }
                        result = wfDB.IsDocumentSignedByUser(document.ID,
                          revisionId, signedByUser);

                        break;

                    case SignedByType.UserGroup:
                        var signingUG = 0L;
                        if (configuration.TaskConfiguration.TryGetValue
                          ("SigningUG", out ItemID userGroup))
                        {
                            signingUG = userGroup.DatabaseID;
                        }
                        if (signingUG == 0L)
                        {
                            throw new TaskTypeConfigurationException
                              ("No User Group configured");
                        }
                        // The signing group is passed as the group ID. If SigningUG is not
                        // set, the zero check above throws before this point.
                        result = wfDB.IsDocumentSignedByMemberOfGroup(document.ID,
                          revisionId, signingUG);

                        break;

                    case SignedByType.KeywordType:
                        var keywordTypeId = 0L;
                        if (configuration.TaskConfiguration.TryGetValue
                          ("KeywordType", out ItemID keywordType))
                        {
                            keywordTypeId = keywordType.DatabaseID;
                        }
                        if (keywordTypeId == 0L)
                        {
                            throw new TaskTypeConfigurationException
                              ("No Keyword Type configured");
                        }
                        // Each keyword's text, read with the security mask forced, is treated as a
                        // user name and looked up in the cached user list. Keywords that name no
                        // known user are skipped.
                        var cachedUserInfo = CachedUserInfoProvider
                          .GetCachedUserInfo(session.DataSourceName);
                        foreach (var keyword in document
                          .GetKeywordsOfType(KeywordType.FromID
                          (session.DataSourceName, keywordTypeId)))
                        {
                            var userKeyword = cachedUserInfo.Find(
                              keyword.GetLocalizedString(Meldanix.Keywords.ForceSecurityMask.Value));
                            if (userKeyword != null)
                            {
                                // The first matching signer ends the search. This break leaves
                                // only the foreach; the break after the loop leaves the switch.
                                if (wfDB.IsDocumentSignedByUser(document.ID, revisionId, userKeyword.ID))
                                {
                                    result = true;
                                    break;
                                }
                            }
                        }

                        break;

                    case SignedByType.CurrentUser:
                        long currentUserId = 0L;
                        // The user comes from a property bag, not from the session.
                        // GetUserFromConfig returns null when it cannot resolve one, and that null
                        // becomes a configuration exception here.
                        var currentUser = GetUserFromConfig(session, configuration, args, item);
                        if (currentUser == null)
                        {
                            throw new TaskTypeConfigurationException
                              ("User has not been configured");
                        }
                        currentUserId = currentUser.DatabaseID;
                        result = wfDB.IsDocumentSignedByUser(document.ID, revisionId, currentUserId);
                        break;

                    default:
                        break;
                }
            if (result)
            {
                resultType = ExecutionResult.True;
            }

            return resultType;
        }

        /// <summary>
        /// Reads the property named by UserPropertyName from the configured property bag and
        /// resolves it first as a user name, then as a numeric user ID. For example, "42" that
        /// matches no name is looked up as ID 42. A match is returned as a User ItemID.
        /// </summary>
        private ItemID GetUserFromConfig(Session session,
          Configuration configuration, ITaskExecutionArgs args, IWorkItem content)
        {
            ItemID userId = null;
            var userPropertyName =
              (string)configuration.TaskConfiguration["UserPropertyName"];
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
              args.Session, configuration.PropertyBagType, content, args);
            if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace,
              propertyName: userPropertyName, out string userName))
            {
                var user = User.GetUsers(session.DataSourceName).Find(userName);
                if (user == null && long.TryParse(userName, out long userID))
                {
                    user = User.GetUsers(session.DataSourceName).Find(userID);
                }
                if (user != null)
                {
                    userId = new ItemID(
                    Meldanix.Common.Core.Repository.RepositoryItemType.User, user.ID);
                }
            }
            // Any failure, including a missing property, is logged to both the error viewer and
            // the workflow trace, and null is returned to the caller.
            if (userId == null)
            {
                var message = string.Format(
                  "The value '{0}' of property {1} does not contain a valid " +
                  "document name/id", userName, userPropertyName);
                Meldanix.Logging.ErrorViewerWriter.Write(
                  0, message,
                  Microsoft.Extensions.Logging.LogLevel.Error);
                args.WorkflowTrace.Write(message);
            }
            return userId;
        }

        #endregion Methods
    }

}
