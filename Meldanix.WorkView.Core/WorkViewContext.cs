/*
 * Tracks which WorkView applications have had their load scripts run, both per session and per
 * data source, and uses that record to resolve classes and applications. An application's global
 * load script runs once per data source and its session script once per session.
 * InitializeApplication checks the session record, then the data-source record, runs the needed
 * scripts through the Unity script service, and then marks the application in each record. The
 * records are InitializedApplicationsCache instances kept in session state or in the data source's
 * global cache; the instances built with new here only route calls to those stored ones. GetClass
 * and GetApplication read the session record to pick one application when a class belongs to
 * several, and LicenseManager passes license requests to the legacy component.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using Meldanix.WorkView.Services;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.Core;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Shared;
using System.Linq;
using Meldanix.Unity.Scripts.Engine;


namespace Meldanix.WorkView.Core
{
    public class WorkViewContext : IWorkViewContext
    {
        #region InitializedApplicationsCache
        /// <summary>
        /// Holds applications keyed by ID plus a list of their IDs in the order they were added, so
        /// the applications can be listed in insertion order. An instance made with new acts only
        /// as a router: its public methods fetch, or create on first use, the instance stored for a
        /// session or data source and work on that one.
        /// </summary>
        private class InitializedApplicationsCache
        {
            private readonly ISessionStateService _sessionStateService;
            private Cache Cache { get; set; }
            private List<long> CachedApplicationIds { get; set; }

            internal InitializedApplicationsCache(ISessionStateService sessionStateService)
            {
                Cache = new Cache();
                CachedApplicationIds = new List<long>();
                _sessionStateService = sessionStateService;
            }

            /// <summary>
            /// This method assumes the existence of the Cache and the items stored in it.
            /// </summary>
            private ICoreObjectList<IApplication> GetCachedApplications()
            {
                Meldanix.Common.Core.CoreObjectList<IApplication> applications = new Meldanix.Common.Core.CoreObjectList<IApplication>();
                // Walks the ID list in insertion order; an ID with no cache entry means the two
                // collections have drifted apart, which is raised as an error rather than skipped.
                foreach (long applicationId in CachedApplicationIds)
                {
                    IApplication application = null;
                    if (!Cache.TryGetItem(applicationId, out application))
                    {
                        //Cache is out of sync, this should never happen, but who knows.
                        throw new ApplicationException("Error attepting to retrieve an Application from the 'Initialized Application' cache.");
                    }
                    applications.Add(application);
                }
                return applications;
            }

            #region Session Management
            private InitializedApplicationsCache GetCache(ISession session)
            {
#pragma warning disable CS0618
                // Looks up the instance kept in the session's state under a fixed key, and the
                // factory builds one only when the session has none yet, so calls for the same
                // session reach the same record.
                _sessionStateService.TryAddItem(session, 
                    311L,
                    () => new InitializedApplicationsCache(_sessionStateService),
                    out InitializedApplicationsCache cache);
#pragma warning restore CS0618
                return cache;
            }

            public void StoreApplication(ISession session, IApplication application)
            {
                InitializedApplicationsCache cache = GetCache(session);
                IApplication storedApplication = null;
                // The ID list grows only when the cache takes a new entry, so storing the same
                // application twice leaves a single ID and GetCachedApplications lists it once.
                if (cache.Cache.TryAddItem(application.ID, () => application, out storedApplication))
                {
                    //Only add to the id list if we successfully added to the Cache.
                    cache.CachedApplicationIds.Add(application.ID);
                }

            }

            public ICoreObjectList<IApplication> GetApplications(ISession session)
            {
                return GetCache(session).GetCachedApplications();
            }

            public bool ContainsApplication(ISession session, IApplication application)
            {
                return ContainsApplication(session, application.ID);
            }
            public bool ContainsApplication(ISession session, long applicationId)
            {
                // Membership is by ID only, so a different IApplication object with the same ID
                // counts as present.
                return GetCache(session).Cache.ContainsKey(applicationId);
            }
            #endregion

            #region Datasource Management
            private InitializedApplicationsCache GetCache(string datasourceName)
            {
#pragma warning disable CS0618
                // This record lives in the data source's global cache, so every session on that
                // data source shares it; the factory runs only when no record exists there yet.
                Meldanix.Core.Globals.GetCache(datasourceName)
                                   .TryAddItem(
                        CacheKey.InitializedApplicationsCache,
                        () => new InitializedApplicationsCache(_sessionStateService),
                        out InitializedApplicationsCache cache);
#pragma warning restore CS0618
                return cache;
            }

            public void StoreApplication(string datasouceName, IApplication application)
            {
                InitializedApplicationsCache cache = GetCache(datasouceName);
                IApplication storedApplication = null;
                if (cache.Cache.TryAddItem(application.ID, () => application, out storedApplication))
                {
                    //Only add to the id list if we successfully added to the Cache.
                    cache.CachedApplicationIds.Add(application.ID);
                }

            }

            public bool ContainsApplication(string datasouceName, IApplication application)
            {
                return ContainsApplication(datasouceName, application.ID);
            }
            public bool ContainsApplication(string datasouceName, long applicationId)
            {
                return GetCache(datasouceName).Cache.ContainsKey(applicationId);
            }
            #endregion

        }
        #endregion

        #region LicenseManager
        /// <summary>
        /// Each shorter overload fills the missing flags with true, and the legacy component
        /// decides the result.
        /// </summary>
        public class LicenseManager : ILicenseManager
        {
            private readonly ILegacyWorkView _legacyWorkView;

            public LicenseManager(ILegacyWorkView legacyWorkView)
            {
                _legacyWorkView = legacyWorkView;
            }
            public bool AcquireLicense(ISession session)
            {
                return AcquireLicense(session, true);
            }

            public bool AcquireLicense(ISession session, bool consumeDeferredClientLicense)
            {
                return AcquireLicense(session, consumeDeferredClientLicense, true);
            }

            public bool AcquireLicense(ISession session, bool consumeDeferredClientLicense, bool throwOnUnableToAcquireLicense)
            {
                return _legacyWorkView
                    .WorkViewContext_AquireLicense(session, consumeDeferredClientLicense,
                        throwOnUnableToAcquireLicense);
            }
        }
        #endregion

        private readonly IUnityScriptService _unityScriptService;
        private readonly ISessionStateService _sessionStateService;

        public WorkViewContext(IUnityScriptService unityScriptService, ISessionStateService sessionStateService)
        {
            _unityScriptService = unityScriptService;
            _sessionStateService = sessionStateService;
        }
        public ICoreObjectList<IApplication> GetInitializedApplications(ISession Session)
        {
            // A fresh router is built on each call, and the data comes from the record in the
            // session's state, so nothing is kept on this object between calls.
            return new InitializedApplicationsCache(_sessionStateService).GetApplications(Session);
        }

        public void InitializeApplication(ISession Session, IApplication application)
        {
            InitializedApplicationsCache applicationCache = new InitializedApplicationsCache(_sessionStateService);
            // Already initialized for this session, so both scripts have been handled and nothing
            // more is done.
            if (applicationCache.ContainsApplication(Session, application))
            {
                return;
            }
#pragma warning disable CS0618
            // First load of this application on the data source: run the global and session
            // scripts, then mark the data source so that later sessions run only their session
            // script.
            if (!applicationCache.ContainsApplication(Session.DataSourceName, application))
#pragma warning restore CS0618
            {
                InitializeApplication(Session, application, true, true);
#pragma warning disable CS0618
                applicationCache.StoreApplication(Session.DataSourceName, application);
            }
            else
            {
                // The global script already ran for this data source; only the session script is
                // needed.
                InitializeApplication(Session, application, false, true);
            }
#pragma warning restore CS0618
            // The session is marked only after the scripts have run, so if a script throws, the
            // application stays unmarked and the next call tries again.
            applicationCache.StoreApplication(Session, application);
        }
        private void InitializeApplication(ISession Session, IApplication application, bool initializeGlobally, bool initializeSessionally)
        {
            // Only the first script of each type is used, and an application without one skips
            // that step. The flags choose which found scripts run, and the global script runs
            // before the session script.
            IUnityScript applicationGlobalScript = application.UnityScripts.FirstOrDefault(o => o.ScriptType == UnityScriptType.Application_Global);
            IUnityScript applicationSessionScript = application.UnityScripts.FirstOrDefault(o => o.ScriptType == UnityScriptType.Application_Session);
            if (applicationGlobalScript != null)
            {
                if (initializeGlobally)
                {
                    _unityScriptService.ExecuteOnLoadApplicationGlobal(Session, applicationGlobalScript, application);
                }
            }
            if (applicationSessionScript != null)
            {
                if (initializeSessionally)
                {
                    _unityScriptService.ExecuteOnLoadApplicationSession(Session, applicationSessionScript, application);
                }
            }
        }

        public IClass GetClass(ISession session, string name)
        {
            // When the request has a current application, the search is confined to it and the
            // initialized applications are ignored; a class missing there gives null.
            if (WorkViewRequestContext.Application != null)
            {
                return WorkViewRequestContext.Application.Classes.Find(name);
            }
            else
            {
                IClass foundClass = null;
                // Otherwise the name must match in exactly one initialized application. For
                // example, with A and B initialized and both defining the class, the second match
                // returns null; if only B defines it, B's class is returned.
                foreach (IApplication application in GetInitializedApplications(session))
                {
                    IClass tempClass = application.Classes.Find(name);
                    if (tempClass != null)
                    {
                        //Two seperate "initialized" applications have this class, we don't know
                        //which application the user intended to use.
                        if (foundClass != null)
                        {
                            return null;
                        }
                        foundClass = tempClass;
                    }
                }
                return foundClass;
            }
        }

        #region GetApplication Overloads
        public IApplication GetApplication(ISession session, IClass wvClass)
        {
            return GetApplication(session, wvClass, false);
        }

        public IApplication GetApplication(ISession session, IClass wvClass, bool throwOnSharedException)
        {
            // Only 1 application so no reason to go looking
            if (wvClass.Applications.Count == 1)
            {
                return wvClass.Applications[0];
            }
            // The Class is in the current Application, so no reason to go looking
            if (WorkViewRequestContext.Application != null &&
                WorkViewRequestContext.Application.Classes.Find(wvClass.ID) != null)
            {
                return WorkViewRequestContext.Application;
            }
            // We need to determine which application to use
            IApplication foundApplication = null;
            ICoreObjectList<IApplication> initializedApplications = GetInitializedApplications(session);
            // The candidates are the class's applications that the session has initialized, and
            // the initialized instance is returned. If several match and throwOnSharedException is
            // false, the last one in the class's list wins. For example, a class in applications 5
            // and 9 with both initialized returns 9, or throws SharedClassException when the flag
            // is set. If applications are initialized but none matches, null is returned.
            if (initializedApplications.Count > 0)
            {
                foreach (IApplication app in wvClass.Applications)
                {
                    IApplication tempApp = initializedApplications.Find(app.ID);
                    // Only types found in the Initilaized Applications should be used
                    if (tempApp != null)
                    {
                        if (foundApplication != null)
                        {
                            if (throwOnSharedException)
                            {
                                throw new SharedClassException(wvClass);
                            }
                        }
                        foundApplication = tempApp;
                    }
                }
            }
            else // Nothing has been intialized yet for the session so assume the first one as the default
            {
                // With nothing initialized for the session, the class's first application is used.
                foundApplication = wvClass.Applications[0];
            }
            return foundApplication;
        }
        #endregion
    }
}
