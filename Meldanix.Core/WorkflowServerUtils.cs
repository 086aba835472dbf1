using Meldanix.Common.Core.Keywords;
using Meldanix.Core.License;
using System;
using System.Collections.Generic;
using System.Linq;
using Schema = FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Collection of utility methods to retrieve license information that is
    /// more specific to Workflow Server.
    /// </summary>
    public static class WorkflowServerUtils
    {
        /// <summary>
        /// Checks if Workflow and the process functionality for Unity Forms is
        /// licensed for the currently logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if Workflow and the process functionality for Unity
        /// Forms is licensed.
        /// </returns>
        public static bool IsUnityFormsLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ServerProductCode.UnityForms);
        }

        /// <summary>
        /// Checks if Workflow is licensed for the currently logged in
        /// workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if Workflow is licensed.
        /// </returns>
        public static bool IsWorkflowLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ServerProductCode.WFModuleOnly);
        }

        /// <summary>
        /// Checks if Workflow and the process functionality for Approval Management is
        /// licensed for the currently logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if Workflow and the process functionality for Approval management
        /// is licensed.
        /// </returns>
        public static bool IsApprovalManagementLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ProductType.ApprovalManagement);
        }

        /// <summary>
        /// Checks if the appropriate EIS Gateway products are licensed for the
        /// currently logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the EIS gateway services are licensed for offramp
        /// </returns>
        public static bool IsEISGatewayLicensed(string dataSourceName)
        {
            LicenseManager manager = LicenseManager.GetLicenseManager(dataSourceName);
            // Either gateway license is enough.
            return manager.IsProductLicensePresent(ProductType.RestServicesGateway)
                || manager.IsProductLicensePresent(ProductType.MeldanixRestServicesGateway);
        }

        /// <summary>
        /// Checks if the EIS Message Broker is licensed for the currently
        /// logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the EIS Message Broker is licensed for offramp
        /// </returns>
        public static bool IsEISMessageBrokerLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ProductType.EISMessageBroker);
        }

        /// <summary>
        /// Checks if the EIS Message Broker is licensed for workflow messaging in the
        /// currently logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the EIS Message Broker is licensed for offramp
        /// </returns>
        public static bool IsEISWorkflowMessagingLicensed(string dataSourceName)
        {
            // This is the same license check as the message broker check; both give the same
            // answer for a given data source.
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ProductType.EISMessageBroker);
        }

        /// <summary>
        /// Whether or not any Workflow Server Product has been licensed such
        /// that the serialization property should be available.  This will
        /// always be true.
        /// </summary>
        /// <param name="datasourceName">
        /// The name of the data source to check the license manager for
        /// </param>
        public static bool IsSerializationTypeLicensed(string datasourceName)
        {
            // The data source is ignored, and the result is true even when no license manager
            // exists.
            return true;
        }

        /// <summary>
        /// Checks if the appropriate EIS products are licensed for the currently
        /// logged in Workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the EIS offramp services are licensed
        /// </returns>
        public static bool IsEisOffRampLicensed(string dataSourceName)
        {
            // Off-ramp licensing depends only on the message broker license.
            return IsEISWorkflowMessagingLicensed(dataSourceName);
        }

        /// <summary>
        /// Checks if the EIS Server Module is licensed for the
        /// currently logged in workflow server module.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the EIS Server Module is licensed for messaging
        /// </returns>
        public static bool IsEnterpriseIntegrationServerLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ProductType.EnterpriseIntegrationServer);
        }

        /// <summary>
        /// Check if the document packets are licensed for the session
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the data source to check the license manager for. If
        /// <c>null</c>, will attempt to use the active data source.
        /// </param>
        /// <returns>
        /// <c>true</c> if the session is licensed with Document Packets
        /// </returns>
        public static bool IsDocumentPacketsLicensed(string dataSourceName)
        {
            return LicenseManager.GetLicenseManager(dataSourceName).IsProductLicensePresent(
                ProductType.DocumentPackets);
        }

        /// <summary>
        /// This function returns the maximum number of allowed lifecycles for
        /// the given datascource.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the datasource to get the maximum allowed lifecycles
        /// for.  May be null or empty, in which case the active datasource will
        /// be used.
        /// </param>
        /// <returns>
        /// Returns -1 for unlimited lifecycles, 0 for no lifecycles and a
        /// positive number for the number of allowed lifecycles.
        /// </returns>
        public static long GetMaximumAllowedLifecycles(string dataSourceName)
        {
            LicenseManager manager = LicenseManager.GetLicenseManager(dataSourceName);

            // Check for any module that allows unlimited lifecycles.  If so,
            // return -1 to indicate no lifecycle limits.
            if (manager.IsProductLicensePresent(ProductType.AuthenticationModule)
                || manager.IsProductLicensePresent(ProductType.ClientModule)
                || manager.IsProductLicensePresent(ProductType.FormsDataSourceOnly)
                || manager.IsProductLicensePresent(ProductType.FormsDesignerOnly)
                || manager.IsProductLicensePresent(ProductType.FormsWorkspaceOnly)
                || manager.IsProductLicensePresent(ProductType.QuickTasksNoCheckout)
                || manager.IsProductLicensePresent(ProductType.ResourceAccessModule)
                || manager.IsProductLicensePresent(ProductType.RetentionModule)
                || manager.IsProductLicensePresent(ProductType.RetentionModuleWorkflow)
                || manager.IsProductLicensePresent(ProductType.UnityFormsModuleWithWF))
            {
                return -1;
            }
            // Each of the following licenses allows one lifecycle
            long lifecyclesAllowed = 0;
            if (manager.IsProductLicensePresent(ProductType.ClientOnly))
            {
                lifecyclesAllowed++;
            }
            // Holding both express licenses still adds only one lifecycle.
            if (manager.IsProductLicensePresent(ProductType.HPExStreamExpress)
                || manager.IsProductLicensePresent(ProductType.HPExStreamExpressObject))
            {
                lifecyclesAllowed++;
            }
            return lifecyclesAllowed;
        }

        /// <summary>
        /// This function archives the given stream as a document in the
        /// following document type: System Configuration Info - Site-Wide
        /// The document is checked in as a new checkout and the checkout
        /// reason is ignored.  An example of a stream that could be stored in this
        /// way is a backup Autofile.dat file.
        /// </summary>
        /// <param name="session">
        /// The session to use to store the document
        /// </param>
        /// <param name="stream">
        /// The stream to store
        /// </param>
        /// <param name="fileExtension">
        /// The file extension that the stream represents. (e.g. docx)
        /// </param>
        /// <param name="description">
        /// The description to give the new document.  May be null if no
        /// description is proivded.
        /// </param>
        /// <returns>
        /// Returns the document ID that was just created
        /// </returns>
        public static long ArchiveStreamToSysConfigurationReports(Session session, System.IO.Stream stream, string fileExtension,
            string description)
        {
            // The whole archive runs under an override of document type privilege checks, so the
            // caller needs no rights on the system document type.
            using (session.Security.OverrideDocumentTypePrivilegeChecks((DocumentPrivilege)1082130431L)) //all privileges
            {
                DocumentType docType = DocumentType.GetSystemDocumentType(session.DataSourceName,
                    Common.Core.SystemDocumentTypes.SystemConfigurationInfoSiteWide);
                
                // There is a technical dependency between the DocumentPage and the Document due to how the
                // data is stored.  In order to work around this, create the document and set some fields
                // to make them match up then later set and store the rest of the information
                Document document = StorageHandler.CreateDocument(session, docType);

                // Make an "empty" rendition on the "empty" document.  This is so that way when a page is added
                // we can get the rendition and it will match the file type of the page.
                PageData pData = new PageData(stream, fileExtension);
                StorageProvider provider = new StorageProvider(session);
                DocumentStorageProperties properties = new DocumentStorageProperties();
                properties.DocumentProperties.DocumentType = docType;
                properties.SystemProperties.FileType = docType.FileType;
                DocumentPage page = provider.CreatePage(pData, properties);

                ISecurityOverride oldSecurity = session.Security;
                Rendition rendition;
                // Retrieving the rendition may create it on the new document, which needs the NEW
                // and add-rendition privileges granted only for that call.
                using (oldSecurity.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege>()
                {
                    DocumentPrivilege.NEW,
                    DocumentPrivilege.UPDATE_OR_ADD_RENDITIONS
                }))
                {
                    rendition = document.GetRenditionForLatestRevision(docType.FileType);
                }

                // Now that the document and the page have different instances of the filetype, we can set the page's rendition
                StorageHandler.SetPageInfoForRendition(page, rendition, 0);

                // set the document to be a "new" document so it doesn't show up in the worklist and to attach
                // the physical file to the document.
                rendition.AddPageInternal(page);

                // Give the document a description if there is one.
                KeywordType dateTypeDescription = docType.KeywordTypes.Find(1);
                // Keyword type 1 is written only when the document type defines it and the
                // description has visible text; otherwise the document is stored without one.
                if (dateTypeDescription != null && !string.IsNullOrWhiteSpace(description))
                {
                    document.AddKeyword(1, description);
                }

                // Store the Document
                StoreDocument(session, document, StorageType.New, StorageOptions.AddToAll, true, true);

                // Return the document ID
                return document.ID;
            }
        }

        /// <summary>
        /// Stores the given content.
        /// </summary>
        /// <param name="session">
        /// The session to use to store the document
        /// </param>
        /// <param name="content">
        /// This is the work item we need to store in order to have session context here.
        /// </param>
        /// <param name="flags">
        /// A set of bit-mapped flags that describe how the content should be stored.
        /// </param>
        /// <param name="options">
        /// A set of bit-mapped options that control batchable-related performance optimizations.
        /// </param>
        /// <param name="storemetadata">
        /// Whether to store the metadata together with the files.  Call ContentCollection::Store()
        /// for more control over the location of metadata.
        /// </param>
        /// <summary>
        /// Stores a changed work item with its metadata: an update with the default options (the
        /// workflow core stores so after changing an item's keywords).
        /// </summary>
        public static void StoreDocument(Meldanix.ISession session, Meldanix.Workflow.IWorkItem content)
        {
            StoreDocument(session, content, StorageType.Update, StorageOptions.Default, true);
        }

        /// <summary>Stores the work item with its metadata (the workflow tasks' short form).</summary>
        public static void StoreDocument(Meldanix.ISession session, Meldanix.Workflow.IWorkItem content, StorageType flags, StorageOptions options)
        {
            StoreDocument(session, content, flags, options, true);
        }

        public static void StoreDocument(Meldanix.ISession session, Meldanix.Workflow.IWorkItem content, StorageType flags, StorageOptions options, bool storemetadata)
        {
            // Forwards with newitem false, so the quick page count is not skipped.
            StoreDocument(session, content, flags, options, storemetadata, false);
        }

        /// <summary>
        /// Stores the given content.
        /// </summary>
        /// <param name="session">
        /// The session to use to store the document
        /// </param>
        /// <param name="content">
        /// This is the work item we need to store in order to have session context here.
        /// </param>
        /// <param name="flags">
        /// A set of bit-mapped flags that describe how the content should be stored.
        /// </param>
        /// <param name="options">
        /// A set of bit-mapped options that control batchable-related performance optimizations.
        /// </param>
        /// <param name="storemetadata">
        /// Whether to store the metadata together with the files.  Call ContentCollection::Store()
        /// for more control over the location of metadata.
        /// </param>
        /// <param name="newitem">
        /// Whether the content is a new item; used by the rendition code to skip the quick page count
        /// when storing.
        /// </param>
        public static void StoreDocument(Meldanix.ISession session, Meldanix.Workflow.IWorkItem content, StorageType flags, StorageOptions options, bool storemetadata, bool newitem)
        {
            content.Store(session, (long)flags, (long)options, storemetadata, newitem);
        }

        public static bool DatabaseContainsCallWebServiceSOAPToolkitActions(string dataSourceName)
        {
            Core.Data.WorkflowDataAccess workflowDA = new Data.WorkflowDataAccess(dataSourceName);
            return workflowDA.DatabaseContainsCallWebServiceSOAPToolkitActions();
        }
        public static string GetSql(DocumentQuery docQuery)
        {
            Meldanix.Data.Legacy.CompiledOperation sql = docQuery.GenerateSQL(false);
            // Parameters are written inline so the returned text can be read or run as a whole
            // statement, not as a parameterized command.
            sql.SuppressParameterization = true;
            return sql.GetDebugString(Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties(docQuery.Session.DataSourceName));
        }
        /// <summary>
        /// Updates the value of the specified configuration property for the given task action.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to update the value for.</param>
        /// <param name="propertyValue">The new value of the property.</param>
        /// <param name="generic">indicates whether or not we should check the generic properties table for the given property</param>
        public static void SetActionConfigurationProperty(string dataSourceName, long actionID, string propertyName, object propertyValue, bool generic = true)
        {
            Core.Data.WorkflowDataAccess dataAccess = new Core.Data.WorkflowDataAccess(dataSourceName);
            dataAccess.SetActionConfigurationProperty(actionID, propertyName, propertyValue, generic);
        }

        /// <summary>
        /// Updates the value of the specified configuration property for the given task action.
        /// </summary>
        /// <param name="transaction" type="Meldanix.Data.TransactionScope">Optioanl: transaction to use.</param>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to update the value for.</param>
        /// <param name="propertyValue">The new value of the property.</param>
        /// <param name="generic">indicates whether or not we should check the generic properties table for the given property</param>
        public static void SetActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, object propertyValue, bool generic = true)
        {
            Core.Data.WorkflowDataAccess dataAccess = new Core.Data.WorkflowDataAccess(transaction);
            dataAccess.SetActionConfigurationProperty(actionID, propertyName, propertyValue, generic);
        }

        /// <summary>
        /// Removes any value for the specified configuration property for the given action.
        /// </summary>
        /// <param name="transaction" type="Meldanix.Data.TransactionScope">Database Transaction Object</param>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to delete.</param>
        public static void DeleteActionProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName)
        {
            Core.Data.WorkflowDataAccess da = new Core.Data.WorkflowDataAccess(transaction);
            da.DeleteActionProperty(actionID, propertyName);
        }

        /// <summary>
        /// Adds a single configuration property of type Date.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, System.DateTime value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type Date(All the values for the same named property).
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">An array of values to set.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, System.DateTime[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type String.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, string value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type String.(All the values for the same named property).
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">An array of values to set.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, string[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type Long.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, long value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type Boolean.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, bool value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type Long(All the values for the same named property).
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">An array of values to set.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, long[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type Itemid.
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, Meldanix.Common.Core.Configuration.ItemID value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type ItemID(All the values for the same named property).
        /// </summary>
        /// <param name="actionID">The numeric identifier of the action in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">An array of values to set.</param>
        public static void AddActionConfigurationProperty(Meldanix.Data.TransactionScope transaction, long actionID, string propertyName, Meldanix.Common.Core.Configuration.ItemID[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddActionConfigurationProperty(actionID, propertyName, value);
        }

        /// <summary>
        /// Returns a boolean indicating whether the system given in the <paramref name="dataSourceName"/> is locked
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to check for a lockout status</param>
        public static bool IsSystemLocked(string dataSourceName)
        {
            return DataSource.GetSystemLockoutStatus(dataSourceName);
        }

        /// <summary>
        /// Updates the value of the specified configuration property for the given rule.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to update the value for.</param>
        /// <param name="propertyValue">The new value of the property.</param>
        /// <param name="generic">indicates whether or not we should check the generic properties table for the given property.</param>
        public static void SetRuleConfigurationProperty(string dataSourceName, long ruleID, string propertyName, object propertyValue, bool generic = true)
        {
            Core.Data.WorkflowDataAccess dataAccess = new Core.Data.WorkflowDataAccess(dataSourceName);
            dataAccess.SetRuleConfigurationProperty(ruleID, propertyName, propertyValue, generic);
        }

        /// <summary>
        /// Updates the value of the specified configuration property for the given rule.
        /// </summary>
        /// <param name="transaction" type="Meldanix.Data.TransactionScope">Optional: transaction to use.</param>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to update the value for.</param>
        /// <param name="propertyValue">The new value of the property.</param>
        /// <param name="generic">indicates whether or not we should check the generic properties table for the given property</param>
        public static void SetRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, object propertyValue, bool generic = true)
        {
            Core.Data.WorkflowDataAccess dataAccess = new Core.Data.WorkflowDataAccess(transaction);
            dataAccess.SetRuleConfigurationProperty(ruleID, propertyName, propertyValue, generic);
        }

        /// <summary>
        /// Deletes the rule configuration property.
        /// </summary>
        /// <param name="transaction" type="Meldanix.Data.TransactionScope">Optional: transaction to use.</param>
        /// <param name="ruleID">The rule ID.</param>
        /// <param name="propertyName">Name of the rule configuration property.</param>
        public static void DeleteRuleProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName)
        {
            Core.Data.WorkflowDataAccess da = new Core.Data.WorkflowDataAccess(transaction);
            da.DeleteRuleProperty(ruleID, propertyName);
        }

        /// <summary>
        /// Adds a single configuration property of type string.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, string value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type string.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">An array of values to set.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, string[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type long.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, long value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type bool.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, bool value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type DateTime.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, System.DateTime value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type DateTime.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, System.DateTime[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type long.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, long[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds a single configuration property of type itemID.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, Meldanix.Common.Core.Configuration.ItemID value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// Adds multiple configuration properties of type itemID.
        /// </summary>
        /// <param name="ruleID">The numeric identifier of the rule in the workflow database.</param>
        /// <param name="propertyName">The name of the property to set.</param>
        /// <param name="value">The property value.</param>
        public static void AddRuleConfigurationProperty(Meldanix.Data.TransactionScope transaction, long ruleID, string propertyName, Meldanix.Common.Core.Configuration.ItemID[] value)
        {
            Core.Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(transaction);
            da.AddRuleConfigurationProperty(ruleID, propertyName, value);
        }

        /// <summary>
        /// This function will clean up anything related to a user within Workflow.
        /// When a user is removed from a group which has rights to certain workflow
        /// queues, the user may still retain ownership of items in those queues if
        /// the user also happens to belong to another security group which still grants
        /// the user rights to those queues.
        ///
        /// This function is to be called when a user is being removed from a group,
        /// specifically a standard user group.  All other pieces of data have been
        /// removed/cleaned up, we now specifically need to clean up the Workflow
        /// aspect of the user leaving the group.
        /// 
        /// This function should be called as the final part of the process after 
        /// the user has been definitively removed from all groups.
        /// </summary>
        public static void CleanWorkflowWhenUserLeavesGroup(long userID, long groupID, Session session)
        {
            Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(session.DataSourceName);

            //Get all the queues the user has rights to via other groups
            List<long> queueIDsUserHasRightsToViaOtherGroups = da.GetQueueIDsForUserViaOtherGroups(userID, groupID);

            // Assignments are cleared before ownership and privileges, because the legacy lookup
            // inside relies on queue privileges the user held before leaving, and deleting
            // privileges first would hide those queues from it.
            DeleteInvalidLBInfoForUser(userID, groupID, queueIDsUserHasRightsToViaOtherGroups, session);

            //Delete ownership of items in queues the use no longer has rights to
            RemoveOwnershipForUserInUnaccessibleQueues(userID, groupID, queueIDsUserHasRightsToViaOtherGroups, session.DataSourceName);

            // Privileges are removed last, so the earlier steps can still find the queues the user
            // was privileged in.
            DeleteInvalidQueuePrivilegesForUser(userID, queueIDsUserHasRightsToViaOtherGroups, session);
        }

        private static void DeleteInvalidLBInfoForUser(long userID, long groupID, List<long> queuesUserHasRightsToViaOtherGroups, Session session)
        {
            Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(session.DataSourceName);

            //Get all LB queues for Legacy the user previously had rights to as well as all LB queues
            //for RBA cases because it doesn't retain queue privileges, all queues are part of LW versions
            foreach (Schema.lcstate queue in da.GetLegacyUserLBQueuesForUserID(userID))
            {
                // A queue keeps its assignments when any other group of the user still grants
                // rights to it; only queues missing from that list are cleaned.
                if (!queuesUserHasRightsToViaOtherGroups.Where(o => o == queue.statenum).HasItems())
                {
                    RemoveLBAssignmentsForUserInQueue(userID, queue, false, 0, session);
                }
            }

            foreach (KeyValuePair<Schema.lcstate, Schema.lifecycle> kvp in da.GetUnityUserLBQueuesForUserID(userID))
            {
                Schema.lcstate queue = kvp.Key;
                Schema.lifecycle lifecycle = kvp.Value;

                if (!queuesUserHasRightsToViaOtherGroups.Where(o => o == queue.statenum).HasItems())
                {
                    RemoveLBAssignmentsForUserInQueue(userID, queue, true, lifecycle.wfcontenttype, session);
                }
            }
        }

        private static void RemoveOwnershipForUserInUnaccessibleQueues(long userID, long groupID, List<long> queuesUserHasRightsToViaOtherGroups, string dataSourceName)
        {
            Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(dataSourceName);

            //Remove ownership
            foreach (Schema.lcstate queue in da.GetQueuesUserOwnsItemsIn(userID))
            {
                if (!queuesUserHasRightsToViaOtherGroups.Where(o => o == queue.statenum).HasItems())
                {
                    // The empty time is passed as the lock expiration when releasing the user's
                    // ownership of items in the queue.
                    DateTime lockExpiration = Meldanix.BelviZaEmptyTime.Value;
                    da.RemoveOwnership(queue.statenum, userID, lockExpiration);
                }
            }
        }

        private static void DeleteInvalidQueuePrivilegesForUser(long userID, List<long> queuesUserHasRightsToViaOtherGroups, Session session)
        {
            Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(session.DataSourceName);

            //Delete any queue privileges for queues the user is no longer able to get to
            foreach (long queueID in da.GetQueueIDsUserHasPrivileges(userID))
            {
                if (!queuesUserHasRightsToViaOtherGroups.Where(o => o == queueID).HasItems())
                {
                    da.DeleteQueuePrivilegesForUser(queueID, userID);
                }
            }

        }

        private static void RemoveLBAssignmentsForUserInQueue(long userID, Schema.lcstate queue, bool isUnityQueue, long wfcontenttype, Session session)
        {
            Data.WorkflowDataAccess da = new Data.WorkflowDataAccess(session.DataSourceName);
            long defaultLBUser = 0;
            long institutionID = 0;

            // Default users are kept per institution only when the system uses institutions and
            // this queue has them enabled; in every other case the queue-wide default applies.
            if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel != InstitutionLevel.None &&
                (queue.queuetype & (long)Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.Institutional) != 0)
            {
                Data.UserDataAccess userDataAccess = new Data.UserDataAccess(session.DataSourceName);
                institutionID = userDataAccess.GetUserInfo(userID).InstitutionID;
                defaultLBUser = da.GetDefaultLBUser(queue.statenum, institutionID);
            }
            else
            {
                defaultLBUser = da.GetDefaultLBUser(queue.statenum);
            }

            //if we are deleting the default user
            if (defaultLBUser == userID)
            {
                //then remove the default user
                da.SetDefaultUserInLBQueue(queue.statenum, 0, institutionID);
            }

            bool isRuleBasedQueue = (queue.queuetype & (long)Meldanix.Workflow.DatabaseFlags.QueueTypeFlags.LoadBalanceRulesBased) != 0;

            // When the departing user was the default, items go to user 0 (no one) instead of back
            // to the same user; otherwise they go to the current default.
            long newUserID = (defaultLBUser == userID) ? 0 : defaultLBUser;

            //Reassign the keyword, used to filter by assignee, for items in the queue from the old user to the new user.
            if (queue.keynum > 0)
            {
                ChangeAssigneeKeyword(queue, isUnityQueue, isRuleBasedQueue, wfcontenttype, userID, newUserID, session);
            }

            //if we have no default user and the queue is a Rule based queue (where we manually assign)
            //or a Unity queue, we need to delete the existing assignments
            if (newUserID == 0 && (isRuleBasedQueue || isUnityQueue))
            {
                da.RemoveLBItemsFromUser(queue.statenum, userID, isUnityQueue);
            }
            else
            {
                //All non-default assignments in RBA case or assignments for default user (replacement)
                da.ReassignLBItems(queue.statenum, userID, newUserID, isUnityQueue, isRuleBasedQueue);
            }

            //delete all advanced state entries
            da.RemoveUserFromAdvancedState(queue.statenum, userID);

            //All LB info
            da.RemoveUserFromLBQueue(queue.statenum, userID, isUnityQueue);
        }

        private static void ChangeAssigneeKeyword(Schema.lcstate queue, bool isUnityQueue, bool isRuleBasedQueue, long wfcontenttype, long oldUserID, long newUserID, Session session)
        {
            //Not handling Form Instances since AssignedTo is used to control access to the form.
            if (wfcontenttype > 2)
            {
                return;
            }

            User oldUser = User.FromID(session.DataSourceName, oldUserID);
            if (oldUser == null)
            {
                return;
            }

            User newUser = User.FromID(session.DataSourceName, newUserID);
            // A missing new user (including ID 0) writes an empty string, so the keyword is
            // cleared instead of naming the departed user.
            string newUserString = newUser == null ? string.Empty : newUser.Name;

            KeywordType keywordTypeForAssignee = KeywordType.FromID(session.DataSourceName, queue.keynum);
            if (keywordTypeForAssignee == null)
            {
                return;
            }

            Data.WorkflowDataAccess wda = new Data.WorkflowDataAccess(session.DataSourceName);

            foreach (long wiNum in wda.GetItemsInQueueAssignedToUser(queue.statenum, isUnityQueue, isRuleBasedQueue, oldUserID))
            {
                if (wfcontenttype == 2)
                {
                    // Security checks are bypassed so the folder loads no matter what rights the
                    // session user has.
                    using (session.Security.OverrideFolderQuerySecurityChecks())
                    {
                        Folder folder = Folder.FromID(session, wiNum);
                        // Only the first keyword value that matches the old user's name exactly is
                        // rewritten; other values of the same type are left as they are.
                        Common.Core.Keywords.Keyword assigneeKeyword = folder.KeywordRecords.Keywords.GetKeywordsOfType(keywordTypeForAssignee)
                            .Where<Common.Core.Keywords.Keyword>(o => string.Compare(o.LocalizedString, oldUser.Name) == 0).FirstOrDefault();

                        if (assigneeKeyword != null)
                        {
                            assigneeKeyword.SetLocalizedString(newUserString);
                            folder.StoreKeywords();
                        }
                    }
                }
                else if (wfcontenttype < 2)
                {
                    // Security checks are bypassed so the document loads no matter what rights the
                    // session user has.
                    using (session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        Document doc = Document.FromID(session, wiNum);
                        Common.Core.Keywords.Keyword assigneeKeyword = doc.KeywordRecords.Keywords.GetKeywordsOfType(keywordTypeForAssignee)
                            .Where<Common.Core.Keywords.Keyword>(o => string.Compare(o.LocalizedString, oldUser.Name) == 0).FirstOrDefault();

                        if (assigneeKeyword != null)
                        {
                            assigneeKeyword.SetLocalizedString(newUserString);
                            doc.StoreKeywords();
                        }
                    }
                }
            }
        }

        public static bool UserHasClientPrivilege(Session session, ClientPrivilege privilege)
        {
            return User.AccessPermissionsWithOverrides(session, privilege);
        }

        /// <summary>
        /// Returns a boolean indicating if a user can perform the specified action on the specified item.
        /// </summary>
        public static bool UserHasDocumentPrivilege(Session session, Document doc, DocumentPrivilege privilege)
        {
            // This is evaluated for every privilege, even VIEW, where its result is then
            // discarded.
            bool hasDTPrivProcessImports = User.GetDocumentTypePrivileges(session, privilege, doc);

            // For VIEW, either the process-imports client privilege or the privilege on the
            // document type ID is enough, and the privilege checked on the document itself is not
            // used; every other privilege is decided by the document itself.
            if (privilege == DocumentPrivilege.VIEW)
            {
                bool hasClientPrivProcessImports = User.AccessPermissions(session, ClientPrivilege.PROCESS_IMPORTS);
                bool hasDTPrivProcessImportsOverrideDTSec = User.GetDocumentTypePrivileges(session, privilege, doc.DocumentTypeID);
                return hasClientPrivProcessImports || hasDTPrivProcessImportsOverrideDTSec;
            }
            else
            {
                return hasDTPrivProcessImports;
            }
        }
    }
}
