/*
 * Overrides privilege and security checks for documents, document types, document and folder
 * queries, keyset, keyword and keyword type checks, and client privileges. Every Override method
 * returns an IDisposable. The two Add callback methods take such an IDisposable as their key,
 * alongside a validation check or a function that re-evaluates document privileges.
 */
using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Logging;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    internal interface ICoreAbsSecurityOverride
    {
        void AddValidationCallback(IDisposable key, Func<bool> callback);
        void AddReEvaluationCallback(IDisposable key, Func<DocumentPrivilege> callback);
        IDisposable OverrideDocumentPrivilegeChecks(long docID, DocumentPrivilege privs);
        IDisposable OverrideDocumentQuerySecurityChecks();
        IDisposable OverrideDocumentTypePrivilegeChecks(DocumentPrivilege privs);
        /// <summary>
        /// List overloads accept several privileges in one call in place of one.
        /// </summary>
        IDisposable OverrideDocumentTypePrivilegeChecks(List<DocumentPrivilege> privs);
        IDisposable OverrideFolderQuerySecurityChecks();
        IDisposable OverrideKeysetSecurtyKeywordCheck();
        IDisposable OverrideKeywordSecurityChecks();
        IDisposable OverrideKeywordTypeSecurityChecks();
        IDisposable OverrideClientPrivilegeChecks(ClientPrivilege priv);
        IDisposable OverrideClientPrivilegeChecks(List<ClientPrivilege> priv);
    }
}
