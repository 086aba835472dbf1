/*
 * Turns each subclass's list of licensed listener class strings into live event handlers for one
 * data source. Subclasses call AddListener in their constructors. Register walks the entries
 * GetTypes lets through and resolves each class string to a Type through the base Registrar's scan
 * map. It creates an instance and passes it to the subclass's RegisterEventListener. A listener
 * that cannot be resolved or created is logged, and unless its entry is optional, registration
 * stops with an exception. Types exposes every class string, licensed or not, so the assembly scan
 * can map them before Register runs.
 */
using Meldanix.Core.License;
using Meldanix.Core.Registration.Interface;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Core.Registration
{
    /// <summary>
    /// T is the listener interface the subclass works with; each created instance is cast to it
    /// before RegisterEventListener sees it.
    /// </summary>
    abstract class EventListenerRegistrar<T> : Registrar
    {
        /// <summary>
        /// Called once for each listener instance that was created successfully, with the data
        /// source it belongs to; the subclass decides how its handler is attached.
        /// </summary>
        protected abstract void RegisterEventListener(string dataSource, T listener);

        /// <summary>
        /// Filled only through AddListener; its order is the order in which Register creates and
        /// registers listeners.
        /// </summary>
        List<LicensedListener> _listeners = new List<LicensedListener>();
        internal EventListenerRegistrar() { } 

        public sealed override void Register(string dataSourceName)
        {
            // A required entry that fails throws out of this loop, so later entries are not
            // registered while listeners registered before it stay in place.
            foreach (var pt in GetTypes(dataSourceName))
            {
                bool registered = false;
                // A null here means the scan never mapped this class string to a type; that counts
                // as a failed load, the same as a creation failure.
                Type type = GetType(pt.ListenerClass);
                if (type != null)
                {
                    registered = doRegisterListeners(dataSourceName, type);
                }
                if (!registered)
                {
                    if (!pt.Optional)
                    {
                        // Optional entries that fail are skipped with nothing thrown; any creation
                        // error was already written to the error log by doRegisterListeners.
                        throw new ApplicationException(pt.ListenerClass + " (or one of its dependencies) failed to load. Please check your configuration and restart the application.");
                    }
                }
            }
        }

        /// <summary>
        /// Reports failure as false instead of throwing, so Register alone decides by the entry's
        /// Optional flag whether a failure is fatal.
        /// </summary>
        private bool doRegisterListeners(string dataSource, Type type)
        {
            try
            {
                // Needs a public parameterless constructor; a type that does not implement T fails
                // the cast, and the general catch below logs it.
                var listener = (T)Activator.CreateInstance(type);
                RegisterEventListener(dataSource, listener);
                return true;
            }
            catch (FileLoadException e)
            {
                // File load errors are written as their full text, while all other exceptions go
                // through the general error writer.
                ErrorViewerWriter.WriteMessage(e.ToString());
                return false;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                return false;
            }
        }

        /// <summary>
        /// The same class string may be added under several products; each licensed entry then
        /// creates and registers its own instance.
        /// </summary>
        protected void AddListener(ProductType pt,
                                   bool optional,
                                   string classAsm)
        {
            _listeners.Add(new LicensedListener(pt, optional, classAsm));
        }

        /// <summary>
        /// A lazy iterator: the license manager is fetched only when enumeration starts, and each
        /// entry is yielded when its own product license is present.
        /// </summary>
        internal IEnumerable<LicensedListener> GetTypes(string dataSourceName)
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(dataSourceName);

            foreach (LicensedListener pt in _listeners)
            {
                if (lm.IsProductLicensePresent(pt.ProductType))
                {
                    // The else branch lets an ERS entry through without an ERS license only when
                    // its class string equals the scripting listener name exactly, case included.
                    yield return pt;
                }
                else if ((pt.ProductType == ProductType.ERS) && (string.Compare(pt.ListenerClass, UnityScriptListenerName.UnityAPI) == 0)) 
                {
                    // There are some cases where we need to let UnityScripListener run regardless of the ers license
                    // For example, Unity client that does not use ERS. Canvas services does not have an ERS license,
                    // but it does still need to run UnityScripting
                    yield return pt;
                }
            }
        }

        /// <summary>
        /// Lists every entry's class string whatever the license, once per entry, so the base scan
        /// can map each one before any data source is registered.
        /// </summary>
        protected override IEnumerable<string> Types
        {
            get
            {
                foreach (var registrar in _listeners)
                {
                    yield return registrar.ListenerClass;
                }
            }
        }

        /// <summary>
        /// Each value holds a type part and an assembly part; the base Registrar compares the type
        /// part with Type.FullName and the assembly part with the assembly file name.
        /// </summary>
        protected sealed class DocumentListenerName
        {
            public const string Meditech = "Meldanix.Integrations.Meditech.DocumentListener, Meldanix.Core";
            public const string Workflow = "Meldanix.Workflow.Core.DocumentListener, Meldanix.Workflow.Core";
            public const string MedicalRecords = "Meldanix.Core.MedicalRecords.DocumentListener, Meldanix.Core.MedicalRecords";
            public const string ReleaseOfInformation = "Meldanix.Core.MedicalRecords.ROI.DocumentListener, Meldanix.Core.MedicalRecords";
            public const string FileNET = "Meldanix.Core.ExternalListener.FileNetDocumentListener, Meldanix.Core";
            public const string MicrosoftSearch = "Meldanix.Applications.Sharepoint.SearchAdapter.DocumentListener, Meldanix.Applications.Sharepoint.SearchAdapter";
            public const string KnowledgeTransfer = "Meldanix.Core.Collaboration.KnowledgeTransfer.DocumentListener, Meldanix.Core";
            public const string UnityClient = "Meldanix.Core.Disconnected.OfflineDocumentListener, Meldanix.Core";
            public const string UnityClientCache = "Meldanix.Canvas.Foundation.Services.RenditionCacheDocumentListener, Meldanix.Canvas.Foundation.Services";
            public const string EventRelayServer = "Meldanix.Core.ExternalListener.ExternalDocumentListener, Meldanix.Core.ERS";
            public const string MeditechEventRelayServer = "Meldanix.Core.ExternalListener.MeditechExternalDocumentListener, Meldanix.Core.ERS";
            public const string DocumentTransfer = "Meldanix.Core.SynchListener.SynchDocumentListener, Meldanix.Core";
            public const string ThirdPartyECM = "Meldanix.Integrations.TPE.EventListener, Meldanix.Integrations.TPE";
            public const string BiztalkWebServices = "Meldanix.Core.ExternalListener.EISListener, Meldanix.Core.ERS";
            public const string GatewayCachingServer = "Meldanix.Core.Gateway.GatewayListener, Meldanix.Core";
            public const string PlanReview = "Meldanix.Applications.PlanReview.Services.PlanReviewDocumentListener, Meldanix.Applications.PlanReview.Services";
            public const string DocumentPacket = "Meldanix.Core.DocumentPackets.DocumentListener, Meldanix.Core.DocumentPacket";
            public const string AgendaMinutes = "Meldanix.Core.Applications.AgendaMinutes.AgendaMinutesDocumentListener, Meldanix.Core.Applications";
            public const string GeoLocation = "Meldanix.Integrations.GIS.GeoLocationDocumentListener, Meldanix.Integrations.GIS";
            public const string CustomScanProcess = "Meldanix.Core.Routing.DocumentListener, Meldanix.Core";
            public const string MeldanixFullText = "Meldanix.FullText.Listener, Meldanix.FullText";
            public const string XDSDocumentListener = "Meldanix.Core.MedicalRecords.IHE.XDSDocumentListener, Meldanix.Core.MedicalRecords";
            public const string FHIR = "Meldanix.Core.FHIR.Binary.DocumentListener, Meldanix.Core.FHIR";
            public const string MediaTwistage = "Meldanix.Core.Media.Twistage.TwistageDocumentListener, Meldanix.Core";
            public const string EpicChartSearchDocumentListener = "Meldanix.Core.MedicalRecords.EpicWorkflowNotifier.API.EpicChartSearchDocumentListener, Meldanix.Core.MedicalRecords";
        }

        protected sealed class AdminListenerName
        {
            public const string MedicalRecords = "Meldanix.Core.MedicalRecords.AdminListener, Meldanix.Core.MedicalRecords";
            public const string KnowledgeTransfer = "Meldanix.Core.Collaboration.KnowledgeTransfer.AdminListener, Meldanix.Core";
        }

        protected sealed class EntityListenerName
        {
            public const string Workflow = "Meldanix.Workflow.Core.WorkItemMeta.Entity.EntityListener, Meldanix.Workflow.Core";
        }

        protected sealed class FolderListenerName
        {
            public const string Workflow = "Meldanix.Workflow.Core.WorkItemMeta.Folder.FolderListener, Meldanix.Workflow.Core";
        }

        protected sealed class UnityScriptListenerName
        {
            public const string UnityAPI = "Meldanix.Core.Unity.UnityScriptListener, Meldanix.Core.Unity";
        }

        protected sealed class ReportCaptureListenerName
        {
            public const string ReleaseOfInformation = "Meldanix.Core.MedicalRecords.ROI.ReportCaptureListener, Meldanix.Core.MedicalRecords";
        }

        protected sealed class VNADocumentListenerName
        {
            public const string VNADocumentListener = "Meldanix.Core.DICOM.VNADocumentListener, Meldanix.Core";
        }
    }

    /// <summary>
    /// Immutable pairing of a product, a required-or-optional flag and a listener class string, as
    /// filtered by GetTypes.
    /// </summary>
    class LicensedListener
    {
        Meldanix.ProductType _productType;
        string _listenerClass;
        bool _optional;
        public LicensedListener(ProductType pt,
                                bool optional,
                                string listenerClass)
        {
            _productType = pt;
            _listenerClass = listenerClass;
            _optional = optional;
        }

        public bool Optional { get { return _optional; } }
        public ProductType ProductType { get { return _productType; } }

        public string ListenerClass { get { return _listenerClass; } }
    }
}
