/*
 * Tracks temporary security overrides for one session as a lock-guarded list of open scopes. Each
 * Override... method adds an OverrideScope holding a kind, an optional value list, a flags switch
 * and a document id, and disposing the returned object removes it again. Each Is...Overridden
 * method takes a snapshot of the list and asks the scopes in turn whether one covers the queried
 * kind, value and document. Scopes can be nested, and the most recently opened one of its kind
 * supplies the overriding user and culture. Disposing this object ends every scope, including
 * those handed over to be kept for the session, and forgets the queried documents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.DocLock;
using Meldanix.Foldering;

namespace Meldanix.Core
{
    /// <summary>
    /// The security overrides of one <see cref="Session"/>. Each Override... call opens a scope that
    /// lasts until the returned object is disposed; each Is...Overridden call answers whether a
    /// matching scope is open.
    /// </summary>
    /// <remarks>
    /// Scopes kept with <see cref="AddKeyToSecurityMapList"/> last until the session ends. A scope
    /// with a validation callback counts only while the callback returns true; once it fails, a
    /// scope with a re-evaluation callback covers the privileges that callback returns instead.
    /// </remarks>
    public sealed class SessionSecurity : ISecurityOverride, IDisposable
    {
        #region Scope

        /// <summary>
        /// The kinds of check a scope can override.
        /// </summary>
        private enum OverrideKind
        {
            /// <summary>
            /// Each Override... and Is...Overridden pair uses the same member, so a scope only ever
            /// answers checks of its own kind.
            /// </summary>
            ClientPrivilege,
            DocumentQuerySecurity,
            KeywordSecurity,
            FolderQuerySecurity,
            BatchQuerySecurity,
            DocumentTypePrivilege,
            DocumentPrivilege,
            FolderTypePrivilege,
            NoteTypePrivilege,
            FolderNoteTypePrivilege,
            ConfigurationRight,
            DiscussionThreadPrivilege,
            DocumentQueryMeter,
            SessionUser,
            RecordsManagementSecurity,
            DocumentRetentionDocLockSecurity,
            KeysetSecurityKeywordCheck,
            DocumentTypeOverwriteConfiguration,
            CultureInfo,
            KeywordTypeSecurity,
            ReauthenticationForUserAndUserGroupChanges,
            ProductType,
            ServerProductCode,
            ClientProductCode,
            NoteChangeLogging,
            DocumentTypeAllowPersistentCheckoutConfiguration,
            AdministrationServiceDefaultSecurity,
            ForcePrintNoteConfiguration,
            NativeFormatSecurity,
            ExternalClinicalDocumentLockSecurity,
            DocumentPackagingTemplateSecurity
        }

        /// <summary>
        /// One open override. Disposing it ends the override.
        /// </summary>
        private sealed class OverrideScope : IDisposable
        {
            /// <summary>
            /// The SessionSecurity whose list this scope is removed from on Dispose.
            /// </summary>
            private readonly SessionSecurity _owner;

            /// <summary>
            /// documentID stays -1 for every kind but DocumentPrivilege, because beginScope
            /// defaults it and only OverrideDocumentPrivilegeChecks passes one.
            /// </summary>
            internal OverrideScope(SessionSecurity owner, OverrideKind kind, long[] values, bool isFlags, long documentID)
            {
                _owner = owner;
                Kind = kind;
                Values = values;
                IsFlags = isFlags;
                DocumentID = documentID;
            }

            internal OverrideKind Kind { get; }
            internal long[] Values { get; }
            internal bool IsFlags { get; }
            internal long DocumentID { get; }
            /// <summary>
            /// Set after construction by OverrideSessionUser and OverrideCultureInfo and read by
            /// OverridingUser and OverridingCulture. Other kinds leave both null.
            /// </summary>
            internal IOverrideSessionUserProperties SessionUser { get; set; }
            internal CultureInfo Culture { get; set; }
            /// <summary>
            /// Attached later through AddValidationCallback and AddReEvaluationCallback. They are
            /// called afresh on each Covers call that gets past the kind and document test, never
            /// cached.
            /// </summary>
            internal Func<bool> Validation { get; set; }
            internal Func<DocumentPrivilege> ReEvaluation { get; set; }

            internal bool Covers(OverrideKind kind, long value, long documentID)
            {
                // A scope matches only its own kind and the exact document id. A document check
                // for id 7 is not met by a scope opened for id 8, nor by the -1 of a non-document
                // scope.
                if (Kind != kind || DocumentID != documentID)
                {
                    return false;
                }
                long[] values = Values;
                if (Validation != null && !Validation())
                {
                    // A scope that is no longer valid covers only what its re-evaluation grants
                    // now; without one it covers nothing.
                    if (ReEvaluation == null)
                    {
                        return false;
                    }
                    // The re-evaluated privilege replaces the stored values for this check only.
                    // Values itself is untouched, so a later passing validation brings the stored
                    // values back, and the result is still read as flags or as an exact value as
                    // IsFlags says.
                    values = new[] { (long)ReEvaluation() };
                }
                if (values == null)
                {
                    // A null value list, which every parameterless Override... method leaves,
                    // covers any value of the kind.
                    return true;
                }
                if (IsFlags)
                {
                    // The privileges of one scope are taken together.
                    long granted = values.Aggregate(0L, (all, v) => all | v);
                    // Example: values {4, 1} give granted 5. Asking for 4 is covered, but 6 is
                    // not, because 6 & 5 is 4. Asking for 0 is never covered. The -1 from
                    // allOrGiven has every bit set, so it covers any non-zero value.
                    return value != 0 && (granted & value) == value;
                }
                // Without flags, the value must equal one listed entry, so an empty list covers
                // nothing.
                return values.Contains(value);
            }

            public void Dispose()
            {
                // Removing a scope that is already gone finds nothing, so disposing a scope twice
                // changes nothing.
                _owner.endScope(this);
            }
        }

        /// <summary>
        /// Gathers several scopes so they are disposed together.
        /// </summary>
        private sealed class OverrideList : IDisposableList
        {
            /// <summary>
            /// Holds any IDisposable, not only scopes of this session.
            /// </summary>
            private readonly List<IDisposable> _items = new List<IDisposable>();

            public void Add(IDisposable item)
            {
                _items.Add(item);
            }

            public void Dispose()
            {
                // Last opened, first closed.
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    if (_items[i] != null)
                    {
                        _items[i].Dispose();
                    }
                }
                // Clearing makes a second Dispose do nothing.
                _items.Clear();
            }
        }

        #endregion Scope

        #region Fields

        /// <summary>
        /// This one lock guards the scope list, the kept keys, the queried document ids and the
        /// retrieval flag.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Kept in opening order; lastOpen relies on this to find the newest scope of a kind.
        /// </summary>
        private readonly List<OverrideScope> _scopes = new List<OverrideScope>();
        /// <summary>
        /// Emptied only by Dispose; entries stay until the session's security is disposed.
        /// </summary>
        private readonly List<IDisposable> _securityMapList = new List<IDisposable>();
        private readonly HashSet<long> _queriedDocuments = new HashSet<long>();
        private bool _documentQueryRequiredForRetrieval;

        #endregion Fields

        /// <summary>
        /// Created by its <see cref="Session"/> only.
        /// </summary>
        internal SessionSecurity()
        {
        }

        #region Scope handling

        /// <summary>
        /// The scope is listed before it is returned, so the override holds from the moment the
        /// call returns until it is disposed.
        /// </summary>
        private IDisposable beginScope(OverrideKind kind, long[] values = null, bool isFlags = false, long documentID = -1)
        {
            var scope = new OverrideScope(this, kind, values, isFlags, documentID);
            lock (_sync)
            {
                _scopes.Add(scope);
            }
            return scope;
        }

        private void endScope(OverrideScope scope)
        {
            lock (_sync)
            {
                // Remove drops only this instance, so ending one scope leaves other open scopes of
                // the same kind in force.
                _scopes.Remove(scope);
            }
        }

        /// <summary>
        /// A value of 0 and a documentID of -1 are what parameterless checks pass. Because scopes
        /// with a null value list cover any value, these defaults matter only for scopes that carry
        /// values.
        /// </summary>
        private bool isOverridden(OverrideKind kind, long value = 0, long documentID = -1)
        {
            OverrideScope[] open;
            lock (_sync)
            {
                open = _scopes.ToArray();
            }
            // Callbacks run outside the lock: a re-evaluation may end its own scope.
            foreach (OverrideScope scope in open)
            {
                // The first covering scope in opening order wins. Every earlier scope of the same
                // kind and document has its validation callback run on the way.
                if (scope.Covers(kind, value, documentID))
                {
                    return true;
                }
            }
            return false;
        }

        private OverrideScope findScope(IDisposable key)
        {
            // A key that is not an OverrideScope throws, including the list returned by
            // CreateOverrideList.
            OverrideScope scope = key as OverrideScope;
            if (scope == null)
            {
                throw new ArgumentException("The key is not an override of this session.", nameof(key));
            }
            return scope;
        }

        private OverrideScope lastOpen(OverrideKind kind)
        {
            lock (_sync)
            {
                // LastOrDefault gives the newest open scope of the kind. With nested user
                // overrides the inner one applies until it is disposed, and then the outer one
                // applies again.
                return _scopes.LastOrDefault(s => s.Kind == kind);
            }
        }

        /// <summary>
        /// The user of the last open session user override, or null.
        /// </summary>
        internal User OverridingUser
        {
            get
            {
                OverrideScope scope = lastOpen(OverrideKind.SessionUser);
                // Properties of any other IOverrideSessionUserProperties type yield null here
                // while the override is still open. In that case IsSessionUserOverridden can be
                // true while OverridingUser is null.
                var props = scope == null ? null : scope.SessionUser as Session.OverrideSessionUserProperties;
                return props == null ? null : props.User;
            }
        }

        /// <summary>
        /// The culture of the last open culture override, or null.
        /// </summary>
        internal CultureInfo OverridingCulture
        {
            get
            {
                OverrideScope scope = lastOpen(OverrideKind.CultureInfo);
                // A culture override opened with a null culture gives null here while
                // IsCultureInfoOverridden is still true.
                return scope == null ? null : scope.Culture;
            }
        }

        #endregion Scope handling

        #region Is...Overridden

        /// <summary>
        /// Each check passes its enum as a long. Checks without a value leave 0, which scopes of
        /// those kinds accept because they hold no value list.
        /// </summary>
        public bool IsClientPrivilegeOverridden(ClientPrivilege priv) => isOverridden(OverrideKind.ClientPrivilege, (long)priv);
        public bool IsDocumentQuerySecurityOverridden() => isOverridden(OverrideKind.DocumentQuerySecurity);
        public bool IsKeywordSecurityOverridden() => isOverridden(OverrideKind.KeywordSecurity);
        public bool IsFolderQuerySecurityOverridden() => isOverridden(OverrideKind.FolderQuerySecurity);
        public bool IsBatchQuerySecurityOverridden() => isOverridden(OverrideKind.BatchQuerySecurity);
        public bool IsDocumentTypePrivilegeOverridden(DocumentPrivilege priv) => isOverridden(OverrideKind.DocumentTypePrivilege, (long)priv);
        public bool IsFolderTypePrivilegeOverridden(FolderPrivilege priv) => isOverridden(OverrideKind.FolderTypePrivilege, (long)priv);
        public bool IsNoteTypePrivilegeOverridden(NoteTypePrivilege priv) => isOverridden(OverrideKind.NoteTypePrivilege, (long)priv);
        public bool IsFolderNoteTypePrivilegeOverridden(FolderNoteTypePrivilege priv) => isOverridden(OverrideKind.FolderNoteTypePrivilege, (long)priv);
        public bool IsConfigurationRightOverridden(ConfigurationRight right) => isOverridden(OverrideKind.ConfigurationRight, (long)right);
        public bool IsDiscussionThreadPrivilegeOverridden(DiscussionThreadPrivilege priv) => isOverridden(OverrideKind.DiscussionThreadPrivilege, (long)priv);
        public bool IsDocumentQueryMeterOverridden() => isOverridden(OverrideKind.DocumentQueryMeter);
        public bool IsSessionUserOverridden() => isOverridden(OverrideKind.SessionUser);
        public bool IsKeysetSecurityKeywordsCheckOverridden() => isOverridden(OverrideKind.KeysetSecurityKeywordCheck);
        public bool IsDocumentTypeOverwriteConfigurationOverridden() => isOverridden(OverrideKind.DocumentTypeOverwriteConfiguration);
        public bool IsCultureInfoOverridden() => isOverridden(OverrideKind.CultureInfo);
        public bool IsRecordsManagementSecurityOverridden() => isOverridden(OverrideKind.RecordsManagementSecurity);
        public bool IsDocumentRetentionDocLockSecurityOverridden() => isOverridden(OverrideKind.DocumentRetentionDocLockSecurity);
        public bool IsKeywordTypeSecurityOverridden() => isOverridden(OverrideKind.KeywordTypeSecurity);
        public bool IsReauthenticationForUserAndUserGroupChangesOverridden() => isOverridden(OverrideKind.ReauthenticationForUserAndUserGroupChanges);
        /// <summary>
        /// The only check that carries a document id. The privileges asked for may combine several
        /// flags, and a single scope must grant all of them.
        /// </summary>
        public bool IsDocumentPrivilegeOverridden(long docID, DocumentPrivilege privs) => isOverridden(OverrideKind.DocumentPrivilege, (long)privs, docID);
        public bool IsProductLicenseOverridden(ProductType license) => isOverridden(OverrideKind.ProductType, (long)license);
        public bool IsProductLicenseOverridden(ServerProductCode license) => isOverridden(OverrideKind.ServerProductCode, (long)license);
        public bool IsProductLicenseOverridden(ClientProductCode license) => isOverridden(OverrideKind.ClientProductCode, (long)license);
        public bool IsNoteChangeLoggingSuspended() => isOverridden(OverrideKind.NoteChangeLogging);
        public bool IsDocumentTypeAllowPersistentCheckoutConfigurationOverridden() => isOverridden(OverrideKind.DocumentTypeAllowPersistentCheckoutConfiguration);
        public bool IsAdministrationServiceDefaultSecurityOverriden() => isOverridden(OverrideKind.AdministrationServiceDefaultSecurity);
        public bool IsNoteForcePrintOverridden() => isOverridden(OverrideKind.ForcePrintNoteConfiguration);
        public bool IsNativeFormatSecurityOveridden() => isOverridden(OverrideKind.NativeFormatSecurity);
        public bool IsDocumentPackagingTemplateSecurityOverridden() => isOverridden(OverrideKind.DocumentPackagingTemplateSecurity);

        /// <summary>
        /// True when every action given is covered by an open override; no action means none is
        /// covered.
        /// </summary>
        public bool IsExternalClinicalDocumentLockSecurityOverridden(params DocumentLockActions[] actions)
        {
            // Each action is checked on its own, so two scopes opened for different actions
            // together cover both.
            return actions != null && actions.Length > 0
                && actions.All(a => isOverridden(OverrideKind.ExternalClinicalDocumentLockSecurity, (long)a));
        }

        #endregion Is...Overridden

        #region Queried documents

        public bool IsDocumentQueryRequiredForRetrieval()
        {
            // The flag is only ever set to true. Neither Dispose nor any other member of this
            // class resets it.
            lock (_sync)
            {
                return _documentQueryRequiredForRetrieval;
            }
        }

        public void RequireDocumentQueryForRetrieval()
        {
            lock (_sync)
            {
                _documentQueryRequiredForRetrieval = true;
            }
        }

        public void AddDocumentToQueriedList(long docID)
        {
            lock (_sync)
            {
                // Adding an id twice keeps one entry; Dispose clears the set.
                _queriedDocuments.Add(docID);
            }
        }

        public bool HasDocumentBeenQueried(long docID)
        {
            lock (_sync)
            {
                return _queriedDocuments.Contains(docID);
            }
        }

        #endregion Queried documents

        #region Keys and callbacks

        /// <summary>
        /// Keeps an override open until the session ends.
        /// </summary>
        public void AddKeyToSecurityMapList(IDisposable key)
        {
            // A null key is ignored rather than stored, so Dispose never meets a null entry.
            if (key == null)
            {
                return;
            }
            lock (_sync)
            {
                // A key added twice is stored twice and disposed twice when the session ends. A
                // scope's second Dispose does nothing.
                _securityMapList.Add(key);
            }
        }

        public void AddValidationCallback(IDisposable key, Func<bool> callback)
        {
            // Stored outside the lock, replacing any earlier callback. A null callback removes the
            // validation.
            findScope(key).Validation = callback;
        }

        public void AddReEvaluationCallback(IDisposable key, Func<DocumentPrivilege> callback)
        {
            // Once validation fails, the callback's result becomes the scope's only value. Without
            // a validation callback it is never called.
            findScope(key).ReEvaluation = callback;
        }

        #endregion Keys and callbacks

        #region Override...

        public IDisposable OverrideKeywordSecurityChecks() => beginScope(OverrideKind.KeywordSecurity);
        /// <summary>
        /// The privilege flags are one value for one document id and are matched as flags.
        /// </summary>
        public IDisposable OverrideDocumentPrivilegeChecks(long docID, DocumentPrivilege privs) => beginScope(OverrideKind.DocumentPrivilege, new[] { (long)privs }, true, docID);
        /// <summary>
        /// Client privilege scopes are not flags, so a check must ask for exactly a listed value.
        /// </summary>
        public IDisposable OverrideClientPrivilegeChecks(ClientPrivilege priv) => beginScope(OverrideKind.ClientPrivilege, new[] { (long)priv });

        public IDisposable OverrideClientPrivilegeChecks(List<ClientPrivilege> privs)
        {
            // A null list becomes empty, which yields a scope covering no client privilege rather
            // than all of them.
            return beginScope(OverrideKind.ClientPrivilege, (privs ?? new List<ClientPrivilege>()).Select(p => (long)p).ToArray());
        }

        public IDisposable OverrideDocumentQuerySecurityChecks() => beginScope(OverrideKind.DocumentQuerySecurity);
        public IDisposable OverrideFolderQuerySecurityChecks() => beginScope(OverrideKind.FolderQuerySecurity);
        public IDisposable OverrideBatchQuerySecurityChecks() => beginScope(OverrideKind.BatchQuerySecurity);
        public IDisposable OverrideDocumentTypePrivilegeChecks(DocumentPrivilege privs) => beginScope(OverrideKind.DocumentTypePrivilege, new[] { (long)privs }, true);

        public IDisposable OverrideDocumentTypePrivilegeChecks(List<DocumentPrivilege> privs)
        {
            // Here a null or empty list covers nothing. The params overload is different: given no
            // privileges, it covers every one.
            return beginScope(OverrideKind.DocumentTypePrivilege, (privs ?? new List<DocumentPrivilege>()).Select(p => (long)p).ToArray(), true);
        }

        /// <summary>
        /// Overrides the document type privileges given, taken together; with none given, every
        /// document type privilege is overridden.
        /// </summary>
        public IDisposable OverrideDocumentTypePrivilegeChecks(params DocumentPrivilege[] privs)
        {
            return beginScope(OverrideKind.DocumentTypePrivilege, allOrGiven(privs, p => (long)p), true);
        }

        public IDisposable OverrideFolderTypePrivilegeChecks(FolderPrivilege privs) => beginScope(OverrideKind.FolderTypePrivilege, new[] { (long)privs }, true);
        public IDisposable OverrideNoteTypePrivilegeChecks(NoteTypePrivilege privs) => beginScope(OverrideKind.NoteTypePrivilege, new[] { (long)privs }, true);

        /// <summary>
        /// Overrides the note type privileges given, taken together; with none given, every note
        /// type privilege is overridden.
        /// </summary>
        public IDisposable OverrideNoteTypePrivilegeChecks(params NoteTypePrivilege[] privs)
        {
            return beginScope(OverrideKind.NoteTypePrivilege, allOrGiven(privs, p => (long)p), true);
        }

        /// <summary>
        /// The flags given, or every flag when none is given.
        /// </summary>
        private static long[] allOrGiven<T>(T[] privs, Func<T, long> toLong)
        {
            // -1 has every bit set, so in a flags scope it grants any non-zero privilege.
            return privs == null || privs.Length == 0 ? new[] { -1L } : privs.Select(toLong).ToArray();
        }
        public IDisposable OverrideFolderNoteTypePrivilegeChecks(FolderNoteTypePrivilege privs) => beginScope(OverrideKind.FolderNoteTypePrivilege, new[] { (long)privs }, true);
        /// <summary>
        /// Matched by exact value, so a combined value is covered only when a check asks for that
        /// same combination.
        /// </summary>
        public IDisposable OverrideConfigurationRightChecks(ConfigurationRight rights) => beginScope(OverrideKind.ConfigurationRight, new[] { (long)rights });
        public IDisposable OverrideDiscussionThreadPrivilegeChecks(DiscussionThreadPrivilege privs) => beginScope(OverrideKind.DiscussionThreadPrivilege, new[] { (long)privs }, true);
        public IDisposable OverrideDocumentQueryMeterChecks() => beginScope(OverrideKind.DocumentQueryMeter);

        public IDisposable OverrideSessionUser(IOverrideSessionUserProperties props)
        {
            if (props == null)
            {
                // The null check runs before any scope is opened, so no session user scope is
                // listed without its properties.
                throw new ArgumentNullException(nameof(props));
            }
            // The cast holds because beginScope returns the OverrideScope it created.
            var scope = (OverrideScope)beginScope(OverrideKind.SessionUser);
            scope.SessionUser = props;
            return scope;
        }

        public IDisposable OverrideRecordsManagementSecurity() => beginScope(OverrideKind.RecordsManagementSecurity);
        public IDisposable OverrideDocumentRetentionDocLockSecurity() => beginScope(OverrideKind.DocumentRetentionDocLockSecurity);
        public IDisposable OverrideKeysetSecurtyKeywordCheck() => beginScope(OverrideKind.KeysetSecurityKeywordCheck);
        public IDisposable OverrideDocumentTypeOverwriteConfiguration() => beginScope(OverrideKind.DocumentTypeOverwriteConfiguration);

        public IDisposable OverrideCultureInfo(CultureInfo newCulture)
        {
            var scope = (OverrideScope)beginScope(OverrideKind.CultureInfo);
            scope.Culture = newCulture;
            return scope;
        }

        public IDisposable OverrideKeywordTypeSecurityChecks() => beginScope(OverrideKind.KeywordTypeSecurity);
        public IDisposable OverrideReauthenticationForUserAndUserGroupChanges() => beginScope(OverrideKind.ReauthenticationForUserAndUserGroupChanges);
        /// <summary>
        /// Each of the three licence kinds has its own OverrideKind, so a ProductType override
        /// never answers a ServerProductCode check even when the numbers match.
        /// </summary>
        public IDisposable OverrideProductLicense(ProductType license) => beginScope(OverrideKind.ProductType, new[] { (long)license });
        public IDisposable OverrideProductLicense(ServerProductCode license) => beginScope(OverrideKind.ServerProductCode, new[] { (long)license });
        public IDisposable OverrideProductLicense(ClientProductCode license) => beginScope(OverrideKind.ClientProductCode, new[] { (long)license });
        public IDisposable SuspendNoteChangeLogging() => beginScope(OverrideKind.NoteChangeLogging);
        public IDisposable OverrideDocumentTypeAllowPersistentCheckoutConfiguration() => beginScope(OverrideKind.DocumentTypeAllowPersistentCheckoutConfiguration);
        public IDisposable OverrideAdministrationServiceDefaultSecurity() => beginScope(OverrideKind.AdministrationServiceDefaultSecurity);
        public IDisposable OverrideForcePrintNoteConfiguration() => beginScope(OverrideKind.ForcePrintNoteConfiguration);
        public IDisposable OverrideNativeFormatSecurity() => beginScope(OverrideKind.NativeFormatSecurity);

        public IDisposable OverrideExternalClinicalDocumentLockSecurity(params DocumentLockActions[] actions)
        {
            // No actions gives an empty list, so the scope covers no action.
            return beginScope(OverrideKind.ExternalClinicalDocumentLockSecurity, (actions ?? new DocumentLockActions[0]).Select(a => (long)a).ToArray());
        }

        public IDisposable OverrideDocumentPackagingTemplateSecurity() => beginScope(OverrideKind.DocumentPackagingTemplateSecurity);

        /// <summary>
        /// The list is not tied to this session; its items end when it is disposed, last added
        /// first.
        /// </summary>
        public IDisposableList CreateOverrideList() => new OverrideList();

        #endregion Override...

        /// <summary>
        /// Ends every override of the session, those kept with AddKeyToSecurityMapList included.
        /// </summary>
        public void Dispose()
        {
            IDisposable[] kept;
            lock (_sync)
            {
                kept = _securityMapList.ToArray();
                _securityMapList.Clear();
            }
            // Kept keys are disposed outside the lock. Each one ends its own scope through
            // endScope, which takes the lock again.
            foreach (IDisposable key in kept)
            {
                key.Dispose();
            }
            lock (_sync)
            {
                // Scopes that were never kept are dropped too, so their own later Dispose calls
                // find nothing to remove.
                _scopes.Clear();
                _queriedDocuments.Clear();
            }
        }
    }
}
