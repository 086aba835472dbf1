/*
 * Base class for workflow script descriptors. For the descriptor's lifetime it holds a
 * UnityAutomationContext for the session, plus security overrides granting workflow view and
 * submit on document types and workflow view on folder types. Both are set up in the constructor
 * and released together by Dispose, so the grants last until Dispose is called.
 */
using Meldanix.Core;
using Meldanix.Core.Unity;
using Meldanix.Foldering;
using System;
using System.Collections.Generic;

namespace Meldanix.Unity.Scripts.Engine.Core.Workflow
{
    public abstract class CoreWorkflowScriptDescriptor : CoreScriptDescriptor, IDisposable
    {
        private readonly UnityAutomationContext _unityAutomationContext;
        private UnityAutomationContext UnityAutomationContext { get { return _unityAutomationContext; } }
        private List<IDisposable> _overrideTokenList;

        private bool IsDisposed { get; set; }

        protected CoreWorkflowScriptDescriptor(Session session)
            : base(session)
        {
            _unityAutomationContext = new UnityAutomationContext(Session);
            // The overrides are taken during construction, so they are in force as soon as the
            // object exists.
            setupWorkflowPermissionOverrides();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeat calls return here, so the context and each override token are disposed at
            // most once. The disposing flag is not consulted, and both paths release everything.
            if (IsDisposed)
            {
                return;
            }

            _unityAutomationContext.Dispose();

            if (null != _overrideTokenList)
            {
                foreach (var overrideToken in _overrideTokenList)
                {
                    overrideToken.Dispose();
                }
            }

            IsDisposed = true;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Each Override call returns a disposable token, kept in this list so that Dispose can
        /// dispose them all.
        /// </summary>
        private void setupWorkflowPermissionOverrides()
        {
            _overrideTokenList = new List<IDisposable>();

            // Automatically give the scripting API access to the following items
            _overrideTokenList.Add(Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.WorkflowView,
                    DocumentPrivilege.WorkflowSubmit
                }));

            _overrideTokenList.Add(Session.Security.OverrideFolderTypePrivilegeChecks(FolderPrivilege.WorkflowView));
        }
    }
}
