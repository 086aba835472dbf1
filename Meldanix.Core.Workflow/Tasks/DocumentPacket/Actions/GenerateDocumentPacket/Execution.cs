/*
 * Builds a document packet from a configured packet template for the current work item, either by
 * handing the work to the client or by generating it on the server. Execute reads the task
 * settings into ExecutionProps and loads the template while template security is overridden. When
 * client configuration is requested or the template asks to show the final packet, it returns a
 * suspended task that carries a template model, an access token and, for overridden document
 * types, keyword records. Otherwise it generates the packet directly and sets the status. Resume
 * runs once the client returns: it deletes the token, optionally stores the packet document ID in
 * a property bag, and sets the status.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.DocumentPackets;
using Meldanix.Core.Security;
using Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.DocumentPacket.Actions.GenerateDocumentPacket
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.DocumentPacket.Actions.GenerateDocumentPacket.Configuration;

    /// <summary>
    /// Task execution for packet generation; the two injected services are used only to write the
    /// resulting packet document ID into a property bag.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        #region Fields

        /// <summary>
        /// Supplies the property bag lookup used by both the server path in Execute and by Resume.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Writes the packet document ID into the named property of the bag found through
        /// _taskExecutionUtils.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Constructor with the <paramref name="taskExecutionUtils"/> and <paramref name="propertyBagService" />.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utilities</param>
        /// <param name="propertyBagService">The property bag service</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            // Both dependencies are checked here, so the methods below use the fields without null
            // checks.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        #endregion Constructor

        #region Functions

        /// <summary>
        /// Executes Generate Document Package
        /// </summary>
        /// <param name="sessionIn">The Meldanix.Session object</param>
        /// <param name="item">The current item</param>
        /// <param name="queue">The current queue</param>
        /// <param name="configuration">The task configuration</param>
        /// <param name="args">The Execution Arguments</param>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The concrete Session is needed for its Security member and the static lookups below;
            // an ISession of another type makes this cast throw.
            Session session = (Session)sessionIn;
            // Stays None on the server path; only the client path replaces it with a suspend
            // result.
            ExecutionResult ret = ExecutionResult.None;

            // Status starts as Failure, so it stays Failure if an exception leaves the method
            // early or if the client path suspends; only the server path can set Success.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Every later decision reads these parsed settings, except Resume, which reads
            // DocHandleProp from the configuration again.
            var props = new ExecutionProps(configuration.TaskConfiguration);

            // The override covers the template load and everything that reads it, and the using
            // block ends it even when an exception is thrown inside.
            using (session.Security.OverrideDocumentPackagingTemplateSecurity())
            {
                DocPacketTemplate template = DocPacketTemplate.FromID(session, (long)props.TemplateID.DatabaseID);

                // A missing template is a configuration error, so it throws instead of returning a
                // failure status.
                if (template == null)
                {
                    throw new TaskTypeConfigurationException("Packet Template ID {0} does not exist", props.TemplateID.DatabaseID);
                }

                List<KeyValuePair<long, string>> keywordValues = null;

                // With a document type override, the keyword pairs come from the task settings;
                // otherwise the template's own keyword templates are used.
                if (props.DocTypeOverride)
                {
                    keywordValues = this.getDocPacketKeywordTemplates(props);
                }
                else
                {
                    keywordValues = template.DocPacketKeywordTemplates;
                }

                // Either the task setting or the template flag sends the work to the client; both
                // false means server-side generation.
                if (props.DisplayClientConfig || template.DisplayFinalPacketAfterGeneration)
                {
                    // The client must say it can handle this suspended task type before one is
                    // built, or the workflow could not resume.
                    if (!args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.GenerateDocumentPacket))
                    {
                        throw new InvalidOperationException(string.Format("Client does not support the 'Generate Document Packet' suspended task."));
                    }

                    // Copies the template fields the client needs; the document type and file type
                    // are filled in below because they may come from task overrides.
                    Meldanix.Common.Core.Model.DocumentPacket.PacketTemplateModel templateModel = new Meldanix.Common.Core.Model.DocumentPacket.PacketTemplateModel
                    {
                        TemplateName = template.Name,
                        TemplateId = template.ID,
                        HeaderText = template.HeaderText,
                        FooterText = template.FooterText,
                        Privileges = template.Privileges,
                        Flags = template.Flags
                    };

                    //force manual mode
                    templateModel.Privileges = FlagUtility.SetFlag(templateModel.Privileges, PrivilegesFlags.ClientConfigurable, props.DisplayClientConfig);

                    // For example, with DocTypeOverride true and configured DocTypeID 42, 42 is
                    // used even if the template names another type; a result of 0 or less throws
                    // below.
                    templateModel.DocumentTypeId = props.DocTypeOverride ? props.DocTypeID.DatabaseID : template.DocTypeID;
                    if (templateModel.DocumentTypeId <= 0)
                    {
                        throw new TaskTypeConfigurationException("Document Type ID {0} is not valid", templateModel.DocumentTypeId);
                    }

                    // The override value is a raw long from the settings, so it is checked against
                    // the enum values before the client gets it.
                    templateModel.FileType = props.FileTypeOverride ? props.FileType : (long)template.FileType;
                    if (!Enum.IsDefined(typeof(DocPacketFileType), templateModel.FileType))
                    {
                        throw new TaskTypeConfigurationException("File Type ID {0} is not valid", templateModel.FileType);
                    }

                    // Creates a catalog-access token whose lifetime is the data source's
                    // configured default and which allows reading packet templates and their
                    // keywords; Resume deletes it with the same product, type and override data.
                    string accessToken = CoreAccessTokenManager.CreateToken(session,
                                                                            CoreAccessTokenConfiguration.GetConfiguration(session.DataSourceName).DefaultLifetime,
                                                                            Meldanix.Common.Core.CoreAccessTokenProduct.DocumentPackager,
                                                                            Meldanix.Common.Core.CoreAccessTokenType.CatalogAccess,
                                                                            Meldanix.Common.Core.CoreAccessTokenFlags.None,
                                                                            new SecurityOverrideContextData(null) { CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.AllowDocumentPackagingTemplateAndDocPacketKeywordRead }
                     );

                    // The suspended task carries the work item's ID and localized name so the
                    // client can treat it as the primary document.
                    GenerateDocumentPacketSuspendedTask suspendTask = new GenerateDocumentPacketSuspendedTask(item)
                    {
                        TemplateModel = templateModel,
                        PrimaryDocumentName = item.NameLocalized,
                        OverrideKeywords = props.DocTypeOverride,
                        PrimaryDocumentID = item.ID,
                        AccessToken = accessToken
                    };

                    // Keyword records are resolved on the server only for the override case; the
                    // cache key goes with them so the client side can find the cached set.
                    if (props.DocTypeOverride)
                    {
                        string cacheKey;
                        IEnumerable<Meldanix.Common.Core.Keywords.KeywordRecord> records = DocumentPackageKeywordServiceProvider.Retrieve.GetKeywordRecords(session, props.DocTypeID.DatabaseID, item.ID, keywordValues, template, out cacheKey);
                        suspendTask.KeywordValues = Meldanix.Common.Core.DocumentPackets.KeywordSerializer.KeywordTypeSerializer.ToElementList(records);
                        suspendTask.KeywordValuesCacheGuid = cacheKey;
                    }

                    // Returning a suspended task ends this run; the workflow calls Resume when the
                    // client finishes.
                    ret = new ExecutionResult(suspendTask);
                }
                else
                {
                    // Same override rules as the client path, but here the file type is cast
                    // straight to the enum without the IsDefined check.
                    long documentTypeId = props.DocTypeOverride ? props.DocTypeID.DatabaseID : template.DocTypeID;
                    DocPacketFileType fileType = props.FileTypeOverride ? (DocPacketFileType)props.FileType : template.FileType;

                    // The archive document type must exist before keywords can be built against
                    // it.
                    DocumentType docType = DocumentType.FromID(session, documentTypeId);
                    if (docType == null)
                    {
                        throw new InvalidOperationException(string.Format("Invalid archive document type {0}", documentTypeId));
                    }

                    // Keyword records are created from the chosen pairs and the template name,
                    // with the item ID passed alongside.
                    var keywordRecords = DocumentPackageKeywordServiceProvider.Create.GetKeywordRecordsAutoGenerate(session, docType, item.ID, keywordValues, template.Name);
                    // The null-conditional chain turns a null result or a missing packet document
                    // into ID 0, which marks failure below.
                    long templateDocumentID = Utility.GeneratePacket(session, template, item, documentTypeId, keywordRecords, fileType, DateTime.Now)?.PacketDocument?.ID ?? 0;

                    // The property is written even when the ID is 0, so a failed generation is
                    // visible to later tasks as 0.
                    if (StringUtils.IsNotNullOrEmpty(props.DocHandlePropName))
                    {
                        var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session,
                        configuration.PropertyBagType,
                        item,
                        args);

                        _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, props.DocHandlePropName, templateDocumentID);
                    }

                    // Only a nonzero packet document ID counts as success on the server path.
                    if (templateDocumentID == 0)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Failure;
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }

            // None on the server path, or the suspend result on the client path.
            return ret;
        }

        /// <summary>
        /// Resume the task after a suspended task.
        /// </summary>
        /// <param name="sessionIn">The session</param>
        /// <param name="item">The current item</param>
        /// <param name="queue">The current queue</param>
        /// <param name="configuration">The task configuration</param>
        /// <param name="args">The Execution Arguments</param>
        /// <param name="resumedTaskIn">The suspended task results</param>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            Session session = (Session)sessionIn;

            // The client fills PacketDocumentHandle; a resumed task of another type makes this
            // cast throw.
            long templateDocumentID = ((GenerateDocumentPacketSuspendedTask)resumedTaskIn).PacketDocumentHandle;

            // Removes the token created in Execute for this data source and user, matched by
            // product, token type and the same collection override.
            CoreAccessTokenManager.DeleteAccessToken(sessionIn.DataSourceName,
                                                     sessionIn.User.ID,
                                                     Meldanix.Common.Core.CoreAccessTokenProduct.DocumentPackager,
                                                     Meldanix.Common.Core.CoreAccessTokenType.CatalogAccess,
                                                     new SecurityOverrideContextData(null) { CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.AllowDocumentPackagingTemplateAndDocPacketKeywordRead });


            // Reads DocHandleProp directly; a missing key or an empty value skips the property bag
            // write.
            if (configuration.TaskConfiguration.TryGetValue("DocHandleProp", out string docHandlePropName)
                && StringUtils.IsNotNullOrEmpty(docHandlePropName))
            {
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                        args.Session,
                        configuration.PropertyBagType,
                        item,
                        args);

                // The handle is stored as the client returned it, including 0 or a negative value.
                _propertyBagService.SetProperty(propertyBag, args.WorkflowTrace, docHandlePropName, templateDocumentID);
            }

            // Unlike the server path, which only treats 0 as failure, any value of 0 or less is a
            // failure here.
            if (templateDocumentID <= 0)
            {
                args.LastExecutionStatus = LastExecutionStatus.Failure;
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            // Resuming never suspends again, so the task finishes here.
            return ExecutionResult.None;
        }

        /// <summary>
        /// Pairs each configured keyword type ID with the keyword value at the same index, for
        /// example IDs with database IDs 5 and 9 and values "A" and "B" give (5, "A") and (9, "B").
        /// </summary>
        private List<KeyValuePair<long, string>> getDocPacketKeywordTemplates(ExecutionProps props)
        {
            // A document type override without keyword type IDs is a configuration error; an empty
            // array gives an empty list instead.
            if (props.KeywordTypeIDs == null)
            {
                throw new TaskTypeConfigurationException("Keyword overrides not configured for the package generation");
            }

            List<KeyValuePair<long, string>> values = new List<KeyValuePair<long, string>>();

            // The loop runs over KeywordTypeIDs, so KeywordValues must hold at least that many
            // entries; extra values are ignored.
            for (int i = 0; i < props.KeywordTypeIDs.Length; i++)
            {
                values.Add(new KeyValuePair<long, string>(props.KeywordTypeIDs[i].DatabaseID, props.KeywordValues[i]));
            }

            return values;
        }

        #endregion Functions

        #region Internal Classes

        /// <summary>
        /// Typed view of the task configuration; each property keeps its default (null, false or 0)
        /// when its key is missing or cannot be read as the expected type.
        /// </summary>
        internal class ExecutionProps
        {
            public ItemID TemplateID { get; private set; }
            public ItemID DocTypeID { get; private set; }
            public bool DocTypeOverride { get; private set; }
            public bool FileTypeOverride { get; private set; }
            /// <summary>
            /// A raw numeric file type, used only when FileTypeOverride is true.
            /// </summary>
            public long FileType { get; private set; }
            public bool DisplayClientConfig { get; private set; }
            /// <summary>
            /// Parallel to KeywordValues: entry i of each forms one keyword pair in
            /// getDocPacketKeywordTemplates.
            /// </summary>
            public ItemID[] KeywordTypeIDs { get; private set; }

            public string[] KeywordValues { get; private set; }

            /// <summary>
            /// Name of the property bag property that gets the packet document ID; empty or null
            /// means nothing is written.
            /// </summary>
            public string DocHandlePropName { get; private set; }

            /// <summary>
            /// Each key is read independently, so one missing setting does not stop the others from
            /// loading.
            /// </summary>
            public ExecutionProps(ITaskConfiguration config)
            {
                // Execute reads TemplateID.DatabaseID without a null check, so this key is
                // expected to be present.
                if (config.TryGetValue("Template", out ItemID templateID))
                {
                    this.TemplateID = templateID;
                }

                if (config.TryGetValue("DocTypeID", out ItemID docTypeID))
                {
                    this.DocTypeID = docTypeID;
                }

                if (config.TryGetValue("DisplayClientConfig", out bool clientConfig))
                {
                    this.DisplayClientConfig = clientConfig;
                }

                if (config.TryGetValue("FileType", out long filetype))
                {
                    FileType = filetype;
                }

                if (config.TryGetValue("DocTypeOverride", out bool docOverride))
                {
                    this.DocTypeOverride = docOverride;
                }
                if (config.TryGetValue("FileTypeOverride", out bool ftOverride))
                {
                    this.FileTypeOverride = ftOverride;
                }
                if (config.TryGetValue("KeywordTypeIDs", out ItemID[] keywordIDs))
                {
                    KeywordTypeIDs = keywordIDs;
                }
                if (config.TryGetValue("KeywordValues", out string[] keywordvalues))
                {
                    KeywordValues = keywordvalues;
                }

                if (config.TryGetValue("DocHandleProp", out string docHandleProp))
                {
                    DocHandlePropName = docHandleProp;
                }
            }
        }

        #endregion
    }
}
