/*
 * Turns Unity forms, integrations, projects and scripts stored in the database into repository
 * item data lists. For integrations, it also validates and runs create and update commands. Each
 * handler is tied by its RepositoryItem attribute to an item type, a group and a data type. Its
 * Serialize override loads rows through RepositoryDataAccess, wraps each one in a
 * ServerRepositoryItemData and adds it to a RepositoryItemDataList. Integration commands pass from
 * UnityIntegrationHandler into the static UnityIntegrationRepositoryModule, which stamps,
 * sanitizes and checks each row before writing it, then writes a configuration log entry.
 * Serialization failures for forms, integrations and projects are logged with the failing item's
 * ID and rethrown, so one bad row ends the whole pass.
 */
using static Meldanix.Scanning.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Forms;
using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Forms;
using Meldanix.Core.License;
using Meldanix.Data;
using FenteLor;
using Meldanix;
using Meldanix.Types;
using Meldanix.Core.Unity;
using Meldanix.Data.Legacy;
using Meldanix.Unity;
using Meldanix.Unity.EnterpriseIntegrationServer;
using Meldanix.Unity.WorkView;
using Meldanix.Unity.Workflow;
using Meldanix.WorkView;
using WorkViewEventType = Meldanix.WorkView.EventType;

namespace Meldanix.Core.Configuration.Repository.Items
{
    #region RepositoryItemHandlers

    /// <summary>
    /// Serializes each form row together with its field rows and its attachment document type rows.
    /// The attribute registers the ufform type and passes the column names ufformnum and formname
    /// to the base class.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Forms, RepositoryItemType.UnityForm, typeof(ufform), "ufformnum", "formname")]
    class UnityFormHandler : RepositoryItemBase
    {
        public UnityFormHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// The field and attachment lookups are loaded once, before the loop, so each form costs
        /// two dictionary lookups rather than its own queries.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList repositoryItemDataList = new RepositoryItemDataList(this.ItemType);

            // Both dictionaries are keyed by form ID. A form with no entry simply gets no field or
            // attachment objects; this is not an error.
            Dictionary<long, List<uffield>> ufFieldsByFormId = dataAccess.GetUnityFormFields();
            Dictionary<long, List<ufattachxdoctype>> ufAttachmentDocTypesByFormId = dataAccess.GetUnityFormAttachmentDocTypes();
            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);
            // These are the templates returned for this session. They are used only to set the
            // hasRightsToUser flag on each form.
            List<Common.Forms.UnityForm> activeUserForms = new FormTemplateRepository(session).GetAllFormTemplates().ToList();

            DataObjectList<ufform> dataObjectList = dataAccess.LoadAll2<ufform>(whereClause);

            foreach (ufform dbObject in dataObjectList)
            {
                try
                {
                    var serverRepositoryItemData = new ServerRepositoryItemData(dbObject.ufformnum);
                    serverRepositoryItemData.AddDataObject(dbObject);
                    // The flag is true when a template with the same ID as this form row is among
                    // the session's templates. For example, if forms 3 and 5 are loaded but only
                    // template 3 is returned, form 3 gets true and form 5 gets false. Find is a
                    // linear scan, so the cost grows with forms times templates.
                    serverRepositoryItemData.SetProperty("hasRightsToUser", activeUserForms
                        .Find(uf => uf.ID == dbObject.ufformnum) != null);

                    List<uffield> fieldsForForm;
                    if (ufFieldsByFormId.TryGetValue(dbObject.ufformnum, out fieldsForForm))
                    {
                        serverRepositoryItemData.AddDataObjects(fieldsForForm);
                    }

                    List<ufattachxdoctype> attachDocTypesForForm;
                    if (ufAttachmentDocTypesByFormId.TryGetValue(dbObject.ufformnum, out attachDocTypesForForm))
                    {
                        serverRepositoryItemData.AddDataObjects(attachDocTypesForForm);
                    }

                    repositoryItemDataList.AddItem(serverRepositoryItemData);
                }
                catch (Exception ex)
                {
                    // The form's ID is logged before the exception details. The bare throw then
                    // rethrows with the original stack trace, so serialization stops at the first
                    // failing form.
                    Meldanix.Core.Configuration.ConfigurationLog.Write("An error occurred while serializing " + ItemType + " with ID: " + dbObject.ufformnum, (object[])new string[0]);
                    Meldanix.Core.Configuration.ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return repositoryItemDataList;
        }
    }

    /// <summary>
    /// Handles integration rows (unityappinfo). It serializes them, validates create and update
    /// commands and runs those commands; all reads and writes go through
    /// UnityIntegrationRepositoryModule.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Integrations, RepositoryItemType.UnityIntegration, typeof(unityappinfo), "unityappnum", "unityappname")]
    class UnityIntegrationHandler : RepositoryItemBase
    {
        public UnityIntegrationHandler(RepositoryItemAttribute attr) : base(attr)
        {
        }

        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList serializedItems = new RepositoryItemDataList(this.ItemType);

            // The timestamp map is fetched once. Each item then gets its created and last modified
            // times from the map, looked up by its unityappnum.
            RepositoryItemTimestampMap timestampLookup = this.GetTimestampMap(context, dataAccess);
            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);
            // GetIntegrations may insert a default row before loading, so serializing can write to
            // the database.
            IEnumerable<unityappinfo> integrations = UnityIntegrationRepositoryModule.GetIntegrations(dataAccess, whereClause);
            foreach (unityappinfo dbObject in integrations)
            {
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData(dbObject.unityappnum);
                    item.AddDataObject(dbObject);
                    AddItemCreatedAndLastModifiedTimestamps(timestampLookup, dbObject.unityappnum, item);

                    serializedItems.AddItem(item);
                }
                catch (Exception serializationException)
                {
                    // Logs the failing integration's ID and then rethrows, so one bad row stops
                    // the whole pass.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + dbObject.unityappnum);
                    ConfigurationLog.Write(serializationException);
                    throw;
                }
            }
            return serializedItems;
        }

        /// <summary>
        /// Only create and update requests get the unique name check. Every other command, and any
        /// request that passes, returns null, meaning no validation error. The module repeats a
        /// name check when the command runs and adds an identity name check there.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            validateItemType(commandItemType);
            if (command == RepositoryCommandType.CreateItemRequest || command == RepositoryCommandType.UpdateItemRequest)
            {
                CommandValidationError nameValidationError;
                if (this.IsUniqueNameViolation<unityappinfo>(context, commandData, out nameValidationError))
                    return nameValidationError;
            }

            return null;
        }

        public override bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException)
        {
            bool flag = true;
            var licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
            // Both the UnityApplicationStudio product license and the IntegrationStudio privilege
            // are required. The non-short-circuit & evaluates both checks even when the first one
            // fails.
            flag = flag & licenseManager.IsProductLicensePresent(ProductType.UnityApplicationStudio) & User.AccessPermissionsWithOverrides(session, ClientPrivilege.IntegrationStudio);
            // When throwException is false, a missing license or privilege is reported only
            // through the false return value.
            if (!flag && throwException)
            {
                throw new NotEnoughPermissionException();
            }
            return flag;
        }

        /// <summary>
        /// Assigns the row's ID and then performs a create or an update. Each successful branch
        /// records a change entry in the results.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            validateItemType(commandItemType);

            // Cancellation is checked once, before any ID allocation or write; after this point
            // the command runs to completion.
            cancellation.ThrowIfCancellationRequested();

            unityappinfo unityAppInfo = commandData.GetDataObject<unityappinfo>();
            if (unityAppInfo != null)
            {
                // The ID returned by the save context replaces the row's ID before it is written.
                // The insert or update, the config log and the change record therefore all use the
                // same value.
                unityAppInfo.unityappnum = context.AllocateIDIfRequired(this.ItemType, 0, unityAppInfo.unityappnum);
            }

            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();

            ExecuteCommandResults results = new ExecuteCommandResults();
            switch (command)
            {
                case RepositoryCommandType.CreateItemRequest:
                    UnityIntegrationRepositoryModule.CreateItem(context, unityAppInfo);
                    // The change is recorded only after CreateItem returns, so a failed validation
                    // or insert leaves the results empty.
                    this.LogRepositoryItemChange(context, unityAppInfo.unityappnum, results, RepositoryItemChangeType.Created);
                    break;
                case RepositoryCommandType.UpdateItemRequest:
                    UnityIntegrationRepositoryModule.UpdateItem(context, unityAppInfo);
                    this.LogRepositoryItemChange(context, unityAppInfo.unityappnum, results, RepositoryItemChangeType.Modified);
                    break;
                default:
                    // Any command other than create or update throws NotSupportedException, even
                    // though the ID step above has already run.
                    throw new NotSupportedException(string.Format( "Command type {0} is not supported for Unity Integrations.", command.ToString()));
            }
            return results;
        }

        /// <summary>
        /// Guards the entry points that take an item type. A command routed for another type fails
        /// with InvalidOperationException before any data is touched.
        /// </summary>
        private static void validateItemType(RepositoryItemType commandItemType)
        {
            if (commandItemType != RepositoryItemType.UnityIntegration)
            {
                throw new InvalidOperationException(string.Format("Invalid item type: {0}.", commandItemType.ToString()));
            }
        }
    }

    /// <summary>
    /// Holds the shared data steps for integrations: loading with a default row, creating and
    /// updating with sanitizing and uniqueness checks, and writing config logs. The static censor
    /// field is shared state used by every sanitize call.
    /// </summary>
    internal static class UnityIntegrationRepositoryModule
    {
        public static IEnumerable<unityappinfo> GetIntegrations(RepositoryDataAccess dataAccess, WhereClause serializeWhereClause)
        {
            // Looks up the row with ID 1. When it is absent, a default integration is inserted
            // first, so the following load can include it if the where clause matches.
            unityappinfo defaultIntegration = dataAccess.GetDataObjectByID<unityappinfo>(unityappinfo.Columns.UNITYAPPNUM, 1);
            if (defaultIntegration == null)
            {
                createDefaultIntegration(dataAccess);
            }
            DataObjectList<unityappinfo> unityappinfoList = dataAccess.LoadAll2<unityappinfo>(serializeWhereClause);
            // Loaded rows are sanitized in place before they are returned to the serializer.
            sanitizeRows(unityappinfoList);
            return unityappinfoList;
        }

        /// <summary>
        /// Order matters here. The timestamp is set and the row sanitized before the uniqueness
        /// checks, so the checks see the values that will be stored. The creation is logged only
        /// after the insert succeeds.
        /// </summary>
        public static void CreateItem(SaveContext context, unityappinfo integration)
        {
            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            integration.lastmodified = Meldanix.Core.Unity.Integrations.IntegrationFactory.GetCurrentModificationTime();
            // AsEnumerable wraps the single row as a sequence so it can go through the same
            // sanitizer as loaded lists.
            sanitizeRows(integration.AsEnumerable<unityappinfo>());
            validateNameAndIdentity(dataAccess, integration);
            dataAccess.Insert<unityappinfo>(integration);

            logCreated(context.Session, integration);
        }

        public static void UpdateItem(SaveContext context, unityappinfo integration)
        {
            var dataAccess = context.GetDataAccess<RepositoryDataAccess>();
            // The stored row is read before the update so the log can compare old and new values;
            // reading it afterward would return the new values.
            unityappinfo unityappinfo = dataAccess.GetDataObjectByID<unityappinfo>(unityappinfo.Columns.UNITYAPPNUM, integration.unityappnum);

            integration.lastmodified = Meldanix.Core.Unity.Integrations.IntegrationFactory.GetCurrentModificationTime();
            sanitizeRows(integration.AsEnumerable<unityappinfo>());
            validateNameAndIdentity(dataAccess, integration);
            // If validation throws, no update happens and no change is logged.
            dataAccess.Update<unityappinfo>(integration);

            logModified(context.Session, unityappinfo, integration);
        }

        private static void createDefaultIntegration(RepositoryDataAccess dataAccess)
        {
            // The default row is built from the standard default integration through the
            // factories, then given a fixed user number and the current modification time before
            // the insert.
            Meldanix.Core.Unity.Integrations.Integration defaultIntegration = Meldanix.Core.Unity.Integrations.IntegrationFactory.CreateStandardDefault();
            unityappinfo unityappinfo = new Meldanix.Core.Unity.Integrations.unityappinfoFactory().Create(defaultIntegration);

            //  ensure usernum 2
            unityappinfo.usernum = 2;

            unityappinfo.lastmodified = Meldanix.Core.Unity.Integrations.IntegrationFactory.GetCurrentModificationTime();
            dataAccess.Insert<unityappinfo>(unityappinfo);
        }

        /// <summary>
        /// Runs the censor on each row and then writes back the ID saved beforehand. Whatever the
        /// censor does to the columns, the row keeps its unityappnum, which the later insert,
        /// update and logging rely on.
        /// </summary>
        private static void sanitizeRows(IEnumerable<unityappinfo> rows)
        {
            foreach (unityappinfo unityappinfo in rows)
            {
                long backupId = unityappinfo.unityappnum;
                _censor.SanitizeDirtyColumns(unityappinfo);
                unityappinfo.unityappnum = backupId;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when another integration already uses the name or the
        /// identity name. Passing the row's own ID to IsNameInUse keeps an update from clashing
        /// with itself.
        /// </summary>
        private static void validateNameAndIdentity(RepositoryDataAccess dataAccess, unityappinfo integration)
        {
            if (dataAccess.IsNameInUse<unityappinfo>(integration.unityappname, integration.unityappnum, unityappinfo.Columns.UNITYAPPNUM, unityappinfo.Columns.UNITYAPPNAME))
            {
                throw new InvalidOperationException("Integrations must have a unique name.");
            }
            var unityappinfoDataAccess = new Meldanix.Core.Unity.Data.Integrations.unityappinfoDataAccess(dataAccess.DataSourceName);
            // The using block disposes the enumerator even when the loop throws.
            using (IEnumerator<unityappinfo> enumerator = unityappinfoDataAccess.SelectByIdentityName(integration.identityname))
            {
                while (enumerator.MoveNext())
                {
                    unityappinfo enumUnityAppInfo = enumerator.Current;
                    // Rows with the same unityappnum are skipped so an update does not clash with
                    // its own stored row. For example, when updating ID 7 with identity name Sales
                    // while rows 7 and 9 both hold Sales, row 7 is skipped and row 9 throws. The
                    // ordinal comparison means returned rows whose identity name differs in any
                    // character or in case are ignored.
                    if (enumUnityAppInfo.unityappnum != integration.unityappnum
                        && string.Equals(enumUnityAppInfo.identityname, integration.identityname, StringComparison.Ordinal))
                    {
                        throw new InvalidOperationException("Integrations must have a unique identity name.");
                    }
                }
            }
        }

        /// <summary>
        /// Converts the stored row into an integration object, using a factory for the session's
        /// data source, and logs its creation.
        /// </summary>
        private static void logCreated(Session session, unityappinfo integration)
        {
            Meldanix.Core.Unity.Integrations.Integration sharebaseIntegration = new Meldanix.Core.Unity.Integrations.IntegrationFactory(session.DataSourceName).Create(integration);
            var integrationLogger = new Meldanix.Core.Unity.Integrations.IntegrationConfigLog(session);
            integrationLogger.LogCreated(sharebaseIntegration);
        }

        /// <summary>
        /// Both rows go through the same factory, so the log compares two objects built the same
        /// way.
        /// </summary>
        private static void logModified(Session session, unityappinfo originalRow, unityappinfo updatedRow)
        {
            var factory = new Meldanix.Core.Unity.Integrations.IntegrationFactory(session.DataSourceName);
            Meldanix.Core.Unity.Integrations.Integration originalIntegration = factory.Create(originalRow);
            Meldanix.Core.Unity.Integrations.Integration updatedIntegration = factory.Create(updatedRow);
            var integrationLogger = new Meldanix.Core.Unity.Integrations.IntegrationConfigLog(session);
            integrationLogger.LogChange(originalIntegration, updatedIntegration);
        }

        /// <summary>
        /// A single censor instance is shared by every sanitize call in this module.
        /// </summary>
        private static readonly Meldanix.Core.Unity.Data.Integrations.unityappinfoCensor _censor = new Meldanix.Core.Unity.Data.Integrations.unityappinfoCensor();
    }

    /// <summary>
    /// Projects are serialized as generic Elements rather than typed data objects, and the
    /// attribute names no ID or name column.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Scripts, RepositoryItemType.UnityProject, typeof(Element))]
    class UnityProjectHandler : RepositoryItemBase
    {
        public UnityProjectHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Each project row becomes an Element with ID and Name keys plus its description, type and
        /// interface name, stored under the key DataObject.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList serializedItems = new RepositoryItemDataList(this.ItemType);

            var unityProjects = dataAccess.GetAllUnityProjects();
            foreach (var project in unityProjects)
            {
                try
                {
                    var element = new Element();
                    element["ID"] = project.unityprojectnum;
                    element["Name"] = project.unityprojectname;
                    element["unityprojectdesc"] = project.unityprojectdesc;
                    element["unityprojecttype"] = project.unityprojecttype;
                    element["interfacename"] = project.interfacename;

                    // The item is created without an ID, unlike forms and integrations. The
                    // project's ID is carried only inside the element.
                    ServerRepositoryItemData item = new ServerRepositoryItemData();
                    item.AddElement("DataObject", element);

                    serializedItems.AddItem(item);
                }
                catch (Exception serializationException)
                {
                    // Logs the project's ID and then rethrows, so one failing project stops the
                    // pass.
                    Meldanix.Core.Configuration.ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + project.unityprojectnum);
                    Meldanix.Core.Configuration.ConfigurationLog.Write(serializationException);
                    throw;
                }
            }

            return serializedItems;
        }
    }

    /// <summary>
    /// Lists scripts of many kinds as Elements. Each element holds the script's ID, its name and
    /// one or more flag keys that tell a reader which kind of script it is.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Scripts, RepositoryItemType.UnityScript, typeof(Element))]
    class UnityScriptHandler : RepositoryItemBase
    {
        public UnityScriptHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Appends scripts in a fixed order: workflow, business rules engine, EIS, EIS message
        /// broker, EIS message item, then WorkView. Each source is a lazy iterator, so its
        /// GetUnityScripts queries run only when this method reaches that loop. There is no try and
        /// catch here, so an exception propagates without an ID being logged.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList serializedItems = new RepositoryItemDataList(this.ItemType);

            foreach (Element element in this.GetWorkflowScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            foreach (Element element in this.GetBREScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            foreach (Element element in this.GetEISScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            foreach (Element element in this.GetEISMessageBrokerScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            foreach (Element element in this.GetEISMessageItemScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            foreach (Element element in this.GetWorkViewScripts(dataAccess, context))
            {
                ServerRepositoryItemData item = new ServerRepositoryItemData();
                item.AddElement("DataObject", element);
                serializedItems.AddItem(item);
            }

            return serializedItems;
        }

        /// <summary>
        /// Each yielded element carries ID, Name and IsBREScript set to true.
        /// </summary>
        private IEnumerable<Element> GetBREScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            IEnumerable<ScriptedOperation> breScripts = dataAccess.GetUnityScripts<Meldanix.Unity.Workflow.BusinessRulesEngine.IBusinessRulesEngineScript>();
            foreach (ScriptedOperation breScript in breScripts)
            {
                var element = new Element();
                element["ID"] = breScript.ID;
                element["Name"] = breScript.Name;
                element["IsBREScript"] = true;
                yield return element;
            }
        }

        /// <summary>
        /// Each EIS script element carries ID, Name and IsEISScript set to true.
        /// </summary>
        private IEnumerable<Element> GetEISScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            IEnumerable<ScriptedOperation> eisScripts = dataAccess.GetUnityScripts<IEISScript>();
            foreach (ScriptedOperation eisScript in eisScripts)
            {
                var element = new Element();
                element["ID"] = eisScript.ID;
                element["Name"] = eisScript.Name;
                element["IsEISScript"] = true;
                yield return element;
            }
        }

        /// <summary>
        /// Covers three broker script interfaces, each with its own flag, yielded in the order
        /// enrichment, on-fault, response handler. The query for each kind runs only after the
        /// previous kind has been fully enumerated.
        /// </summary>
        private IEnumerable<Element> GetEISMessageBrokerScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            IEnumerable<ScriptedOperation> enrichmentScripts = dataAccess.GetUnityScripts<IEISMessageBrokerEnrichmentScript>();
            foreach (ScriptedOperation enrichmentScript in enrichmentScripts)
            {
                var element = new Element();
                element["ID"] = enrichmentScript.ID;
                element["Name"] = enrichmentScript.Name;
                element["IsEISMessageBrokerEnrichmentScript"] = true;
                yield return element;
            }

            IEnumerable<ScriptedOperation> onFaultScripts = dataAccess.GetUnityScripts<IEISMessageBrokerOnMessageFaultScript>();
            foreach (ScriptedOperation onFaultScript in onFaultScripts)
            {
                var element = new Element();
                element["ID"] = onFaultScript.ID;
                element["Name"] = onFaultScript.Name;
                element["IsEISMessageBrokerOnFaultScript"] = true;
                yield return element;
            }

            IEnumerable<ScriptedOperation> responseHandlerScripts = dataAccess.GetUnityScripts<IEISMessageBrokerResponseHandlerScript>();
            foreach (ScriptedOperation responseHandlerScript in responseHandlerScripts)
            {
                var element = new Element();
                element["ID"] = responseHandlerScript.ID;
                element["Name"] = responseHandlerScript.Name;
                element["IsEISMessageBrokerResponseHandlerScript"] = true;
                yield return element;
            }
        }

        /// <summary>
        /// Normalization scripts are the only message item kind and are flagged
        /// IsEISMessageItemNormalizationScript.
        /// </summary>
        private IEnumerable<Element> GetEISMessageItemScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            IEnumerable<ScriptedOperation> messageItemNormalizationScripts = dataAccess.GetUnityScripts<IEISMessageItemNormalizationScript>();
            foreach (ScriptedOperation messageItemNormalizationScript in messageItemNormalizationScripts)
            {
                var element = new Element();
                element["ID"] = messageItemNormalizationScript.ID;
                element["Name"] = messageItemNormalizationScript.Name;
                element["IsEISMessageItemNormalizationScript"] = true;
                yield return element;
            }
        }

        /// <summary>
        /// Server and client workflow scripts both carry IsWorkflowScript. Client scripts also set
        /// RunAtClientSide, so the presence of that key is what separates the two. Approval role
        /// member scripts use their own flag instead of IsWorkflowScript.
        /// </summary>
        private IEnumerable<Element> GetWorkflowScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            IEnumerable<ScriptedOperation> serverScripts = dataAccess.GetUnityScripts<IWorkflowScript>();
            foreach (ScriptedOperation serverScript in serverScripts)
            {
                var element = new Element();
                element["ID"] = serverScript.ID;
                element["Name"] = serverScript.Name;
                element["IsWorkflowScript"] = true;
                yield return element;
            }

            // Client scripts are yielded only after all server scripts.
            IEnumerable<ScriptedOperation> clientScripts = dataAccess.GetUnityScripts<IClientWorkflowScript>();
            foreach (ScriptedOperation clientScript in clientScripts)
            {
                var element = new Element();
                element["ID"] = clientScript.ID;
                element["Name"] = clientScript.Name;
                element["IsWorkflowScript"] = true;
                element["RunAtClientSide"] = true;
                yield return element;
            }

            // Approval role member scripts come last in the workflow group.
            IEnumerable<ScriptedOperation> approvalRoleMemberScripts = dataAccess.GetUnityScripts<IWorkflowApprovalRoleMemberScript>();
            foreach (ScriptedOperation approvalRoleMemberScript in approvalRoleMemberScripts)
            {
                var element = new Element();
                element["ID"] = approvalRoleMemberScript.ID;
                element["Name"] = approvalRoleMemberScript.Name;
                element["IsApprovalRoleMemberScript"] = true;
                yield return element;
            }
        }

        /// <summary>
        /// Yields scripts for thirteen WorkView interfaces in a fixed order. Every element has
        /// IsWorkViewScript set to true and a WorkViewEventType key naming the event that its
        /// interface serves, so a reader groups the scripts by that key.
        /// </summary>
        private IEnumerable<Element> GetWorkViewScripts(RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var afterExecuteFilterScripts = dataAccess.GetUnityScripts<IWorkViewAfterExecuteFilterScript>();
            foreach (var script in afterExecuteFilterScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                // The event type is stored as its long value rather than as the enum, so the
                // element holds a plain number.
                element["WorkViewEventType"] = (long)WorkViewEventType.AfterExecuteFilter;
                yield return element;
            }

            // A script implementing several of these interfaces would come out once per interface,
            // each time with a different event type.
            var beforeDeleteObjectScripts = dataAccess.GetUnityScripts<IWorkViewBeforeDeleteObjectScript>();
            foreach (var script in beforeDeleteObjectScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.BeforeDeleteObject;
                yield return element;
            }

            var beforeExecuteFilterScripts = dataAccess.GetUnityScripts<IWorkViewBeforeExecuteFilterScript>();
            foreach (var script in beforeExecuteFilterScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.BeforeExecuteFilter;
                yield return element;
            }

            var beforeOpenObjectScripts = dataAccess.GetUnityScripts<IWorkViewBeforeOpenObjectScript>();
            foreach (var script in beforeOpenObjectScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.BeforeOpenObject;
                yield return element;
            }

            var beforeSaveObjectScripts = dataAccess.GetUnityScripts<IWorkViewBeforeSaveObjectScript>();
            foreach (var script in beforeSaveObjectScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.BeforeSaveObject;
                yield return element;
            }

            var createObjectScripts = dataAccess.GetUnityScripts<IWorkViewCreateObjectScript>();
            foreach (var script in createObjectScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.CreateObject;
                yield return element;
            }

            var executeActionButtonScripts = dataAccess.GetUnityScripts<IWorkViewExecuteActionButtonScript>();
            foreach (var script in executeActionButtonScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.ExecuteActionButton;
                yield return element;
            }

            // The global and session load events come from separate interfaces and get separate
            // event type values.
            var loadApplicationGlobalScripts = dataAccess.GetUnityScripts<IWorkViewLoadApplicationGlobalScript>();
            foreach (var script in loadApplicationGlobalScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.LoadApplicationGlobal;
                yield return element;
            }

            var loadApplicationSessionScripts = dataAccess.GetUnityScripts<IWorkViewLoadApplicationSessionScript>();
            foreach (var script in loadApplicationSessionScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.LoadApplicationSession;
                yield return element;
            }

            var populateDocumentFolderScripts = dataAccess.GetUnityScripts<IWorkViewPopulateDocumentFolderScript>();
            foreach (var script in populateDocumentFolderScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.PopulateDocumentFolder;
                yield return element;
            }

            // The three class-related interfaces each map to their own event type member.
            var getExtendOnCreateClassesScripts = dataAccess.GetUnityScripts<IWorkViewGetExtendOnCreateClassesScript>();
            foreach (var script in getExtendOnCreateClassesScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.GetExtendOnCreateClasses;
                yield return element;
            }

            var getTransformClassesScripts = dataAccess.GetUnityScripts<IWorkViewGetTransformClassesScript>();
            foreach (var script in getTransformClassesScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.GetTransformClasses;
                yield return element;
            }
            // External class data scripts are the final group, so they end the whole script list.
            var getExternalClassDataScripts = dataAccess.GetUnityScripts<IWorkViewGetExternalClassDataScript>();
            foreach (var script in getExternalClassDataScripts)
            {
                var element = new Element();
                element["ID"] = script.ID;
                element["Name"] = script.Name;
                element["IsWorkViewScript"] = true;
                element["WorkViewEventType"] = (long)WorkViewEventType.GetExternalClassData;
                yield return element;
            }
        }
    }

    #endregion
}
