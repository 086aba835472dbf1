/*
 * Declares the queries and scoped overrides for the security checks a session's code makes;
 * ISession exposes it as Security. Each Override method, and SuspendNoteChangeLogging, returns an
 * IDisposable handle that a caller can scope with a using block. The matching query, usually
 * Is...Overridden, is what code that runs a check asks. A separate group keeps track of which
 * documents were queried, for when a query is required before retrieval. The Add methods register
 * a key and callbacks, each keyed by an IDisposable.
 */
using System;
using System.Collections.Generic;
using Meldanix.Keywords;
using System.Runtime.CompilerServices;
using Meldanix.Foldering;

namespace Meldanix
{
    public interface ISecurityOverride
    {
        bool IsClientPrivilegeOverridden(ClientPrivilege priv);
        bool IsDocumentQuerySecurityOverridden();
        bool IsKeywordSecurityOverridden();
        bool IsFolderQuerySecurityOverridden();
        bool IsBatchQuerySecurityOverridden();
        bool IsDocumentTypePrivilegeOverridden(DocumentPrivilege priv);
        bool IsFolderTypePrivilegeOverridden(FolderPrivilege priv);
        bool IsNoteTypePrivilegeOverridden(NoteTypePrivilege priv);
        bool IsFolderNoteTypePrivilegeOverridden(FolderNoteTypePrivilege priv);
        bool IsConfigurationRightOverridden(ConfigurationRight right);
        bool IsDiscussionThreadPrivilegeOverridden(DiscussionThreadPrivilege priv);
        bool IsDocumentQueryMeterOverridden();
        bool IsSessionUserOverridden();
        /// <summary>
        /// Pairs with RequireDocumentQueryForRetrieval below, and HasDocumentBeenQueried pairs with
        /// AddDocumentToQueriedList, which records a document ID as queried.
        /// </summary>
        bool IsDocumentQueryRequiredForRetrieval();
        bool HasDocumentBeenQueried(long docID);
        bool IsKeysetSecurityKeywordsCheckOverridden();
        bool IsDocumentTypeOverwriteConfigurationOverridden();
        bool IsCultureInfoOverridden();
        bool IsRecordsManagementSecurityOverridden();
        bool IsDocumentRetentionDocLockSecurityOverridden();
        bool IsKeywordTypeSecurityOverridden();
        bool IsReauthenticationForUserAndUserGroupChangesOverridden();
        /// <summary>
        /// Matches OverrideDocumentPrivilegeChecks, which takes a docID and privileges in the same
        /// way, so an override applies to one document.
        /// </summary>
        bool IsDocumentPrivilegeOverridden(long docID, DocumentPrivilege privs);
        /// <summary>
        /// Three overloads, one per license kind, matching the three OverrideProductLicense
        /// overloads.
        /// </summary>
        bool IsProductLicenseOverridden(ProductType license);
        bool IsProductLicenseOverridden(ServerProductCode license);
        bool IsProductLicenseOverridden(ClientProductCode license);
        bool IsNoteChangeLoggingSuspended();
        bool IsDocumentTypeAllowPersistentCheckoutConfigurationOverridden();
        bool IsAdministrationServiceDefaultSecurityOverriden();
        bool IsNoteForcePrintOverridden();
        bool IsNativeFormatSecurityOveridden();
        /// <summary>
        /// The params array lets callers pass any number of lock actions, including none.
        /// </summary>
        bool IsExternalClinicalDocumentLockSecurityOverridden(
            params Meldanix.DocLock.DocumentLockActions[] actions);
        bool IsDocumentPackagingTemplateSecurityOverridden();

        void AddDocumentToQueriedList(long docID);
        void RequireDocumentQueryForRetrieval();

        /// <summary>
        /// Each Add method takes an IDisposable key, the type every Override method returns;
        /// validation callbacks return a bool, and re-evaluation callbacks return a
        /// DocumentPrivilege.
        /// </summary>
        void AddKeyToSecurityMapList(IDisposable key);
        void AddValidationCallback(IDisposable key, Func<bool> callback);
        void AddReEvaluationCallback(IDisposable key, Func<DocumentPrivilege> callback);


        IDisposable OverrideKeywordSecurityChecks();
        IDisposable OverrideDocumentPrivilegeChecks(long docID, DocumentPrivilege privs);
        IDisposable OverrideClientPrivilegeChecks(ClientPrivilege priv);
        /// <summary>
        /// Overloads for one privilege or a List of them; OverrideDocumentTypePrivilegeChecks below
        /// has the same pair.
        /// </summary>
        IDisposable OverrideClientPrivilegeChecks(List<ClientPrivilege> privs);
        IDisposable OverrideDocumentQuerySecurityChecks();
        IDisposable OverrideFolderQuerySecurityChecks();
        IDisposable OverrideBatchQuerySecurityChecks();
        IDisposable OverrideDocumentTypePrivilegeChecks(DocumentPrivilege privs);
        IDisposable OverrideDocumentTypePrivilegeChecks(List<DocumentPrivilege> privs);
        IDisposable OverrideFolderTypePrivilegeChecks(FolderPrivilege privs);
        /// <summary>
        /// NoteTypePrivilege is a flags enum, so one call can name several bits, e.g. Create | View
        /// is 1 | 8 = 9.
        /// </summary>
        IDisposable OverrideNoteTypePrivilegeChecks(NoteTypePrivilege privs);
        IDisposable OverrideFolderNoteTypePrivilegeChecks(FolderNoteTypePrivilege privs);
        IDisposable OverrideConfigurationRightChecks(ConfigurationRight rights);
        IDisposable OverrideDiscussionThreadPrivilegeChecks(DiscussionThreadPrivilege privs);
        IDisposable OverrideDocumentQueryMeterChecks();
        IDisposable OverrideSessionUser(IOverrideSessionUserProperties props);
        IDisposable OverrideRecordsManagementSecurity();
        IDisposable OverrideDocumentRetentionDocLockSecurity();
        /// <summary>
        /// Its query is IsKeysetSecurityKeywordsCheckOverridden.
        /// </summary>
        IDisposable OverrideKeysetSecurtyKeywordCheck();
        IDisposable OverrideDocumentTypeOverwriteConfiguration();
        /// <summary>
        /// Takes the CultureInfo to use; IsCultureInfoOverridden reports whether one is in force.
        /// </summary>
        IDisposable OverrideCultureInfo(
            System.Globalization.CultureInfo newCulture);
        IDisposable OverrideKeywordTypeSecurityChecks();
        IDisposable OverrideReauthenticationForUserAndUserGroupChanges();
        IDisposable OverrideProductLicense(ProductType license);
        IDisposable OverrideProductLicense(ServerProductCode license);
        IDisposable OverrideProductLicense(ClientProductCode license);
        /// <summary>
        /// Its query is IsNoteChangeLoggingSuspended.
        /// </summary>
        IDisposable SuspendNoteChangeLogging();
        IDisposable OverrideDocumentTypeAllowPersistentCheckoutConfiguration();
        IDisposable OverrideAdministrationServiceDefaultSecurity();
        /// <summary>
        /// Its query is IsNoteForcePrintOverridden.
        /// </summary>
        IDisposable OverrideForcePrintNoteConfiguration();
        IDisposable OverrideNativeFormatSecurity();
        IDisposable OverrideExternalClinicalDocumentLockSecurity(
            params Meldanix.DocLock.DocumentLockActions[] actions);
        IDisposable OverrideDocumentPackagingTemplateSecurity();

        /// <summary>
        /// Returns an IDisposableList rather than a single IDisposable handle.
        /// </summary>
        IDisposableList CreateOverrideList();
    }
}
