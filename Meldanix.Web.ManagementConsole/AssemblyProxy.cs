using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Implementation of an assembly proxy that loads the assembly in a separate
    /// domain which is unloaded afterwards, while caching information.
    /// Only the one xsd for the given assembly is loaded.
    /// </summary>
    public class AssemblyProxy : IDisposable
    {
        // This is the name of the web server assembly name
        public static readonly string WEB_SERVER_ASSEMBLY_NAME = "Meldanix.Applications.Web.Client";

        // This is the schema file of the web server 
        public static readonly string WEB_SERVER_SCHEMA_FILE = "Meldanix.Applications.Web.Client.Schema.WebConfigSchema.xsd";

        // This is the name of the application server assembly name
        public static readonly string APPLICATION_SERVER_ASSEMBLY_NAME = "Meldanix.Applications.Server";

        // This is the schema file of the application server
        public static readonly string APPLICATION_SERVER_SCHEMA_FILE = "Meldanix.Applications.Server.Schema.WebConfigSchema.xsd";

        // This is the application server gateway assembly name
        public static readonly string APPSERVER_GATEWAY_ASSEMBLY_NAME = "Meldanix.Applications.ApplicationServerGateway";

        // This is the schema file of the applicaiton server gateway
        public static readonly string APPSERVER_GATEWAY_SCHEMA_FILE = "Meldanix.Applications.ApplicationServerGateway.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Agenda Web Access assembly
        public static readonly string AGENDA_ASSEMBLY_NAME = "Meldanix.Applications.AgendaPubAccess.Client";

        // This is the schema file of the Agenda Web Access
        public static readonly string AGENDA_SCHEMA_FILE = "Meldanix.Applications.AgendaPubAccess.Client.Schema.WebConfigSchema.xsd";

        // This is the public access server assembly name
        public static readonly string PUBLIC_ACCESS_ASSEMBLY_NAME = "Meldanix.Web.PublicAccess.Server";

        // This is the schema file of the public access server
        public static readonly string PUBLIC_ACCESS_SCHEMA_FILE = "Meldanix.Web.PublicAccess.Server.Schema.WebConfigSchema.xsd";

        // This is the previous public access server assembly name
        public static readonly string PUBLIC_ACCESS_LEGACY_ASSEMBLY_NAME = "Meldanix.Web.PublicAccess";

        // This is the schema file of the previous public access server
        public static readonly string PUBLIC_ACCESS_LEGACY_SCHEMA_FILE = "Meldanix.Web.PublicAccess.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Dashboard assembly
        public static readonly string DASHBOARD_ASSEMBLY_NAME = "Meldanix.Applications.Web.DashboardViewer";

        // This is the schema file of the Dashboard
        public static readonly string DASHBOARD_SCHEMA_FILE = "Meldanix.Applications.Web.DashboardViewer.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Plan Review assembly
        public static readonly string PLAN_REVIEW_ASSEMBLY_NAME = "Meldanix.Applications.PlanReview.Client";

        // This is the schema file of the Plan Review
        public static readonly string PLAN_REVIEW_SCHEMA_FILE = "Meldanix.Applications.PlanReview.Client.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Meldanix Mobile Service
        public static readonly string MOBILE_ASSEMBLY_NAME = "Meldanix.Mobile.WCF.Service";

        // This is the schema file of the Meldanix Mobile Service
        public static readonly string MOBILE_SCHEMA_FILE = "Meldanix.Mobile.WCF.Service.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the WOPI Service
        public static readonly string WOPI_ASSEMBLY_NAME = "Meldanix.WopiServer";

        // This is the schema file of the WOPI Service
        public static readonly string WOPI_SCHEMA_FILE = "Meldanix.Wopi.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Identity Server
        public static readonly string IDP_ASSEMBLY_NAME = "Meldanix.IdentityModel.Server";

        // This is the schema file of the Identity Server
        public static readonly string IDP_SCHEMA_FILE = "Meldanix.IdentityModel.Server.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the JackHenry Client
        public static readonly string JACK_HENRY_ASSEMBLY_NAME = "JackHenryServer";

        // This is the schema file of the JackHenry Client
        public static readonly string JACK_HENRY_SCHEMA_FILE = "JackHenryServer.WebConfigSchema.xsd";

        // This is the assembly name of the PDS1450 Client
        public static readonly string PDS1450_ASSEMBLY_NAME = "PDS1450";

        // This is the schema file of the PDS1450 Client
        public static readonly string PDS1450_SCHEMA_FILE = "PDS1450.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Web Services Publishing Client
        public static readonly string WEB_SERVICE_PUBLISHING_ASSEMBLY_NAME = "Meldanix.Integrations.WebServicesPublishing";

        // This is the schema file of the Web Services Publishing Client
        public static readonly string WEB_SERVICE_PUBLISHING_SCHEMA_FILE = "Meldanix.Integrations.WebServicesPublishing.Schema.WebConfigSchema.xsd";

        // This is the assembly name of the Deficiency pop Assembly
        public static readonly string DEFICIENCYPOP_ASSEMBLY_NAME = "Meldanix.Applications.Web.DeficiencyPop";

        // This is the schema file of the Deficiency Pop
        public static readonly string DEFICIENCYPOP_SCHEMA_FILE = "Meldanix.Applications.Web.DeficiencyPop.Schema.WebConfigSchema.xsd";

        // This is the assembly of the Patient window
        public static readonly string PATIENTWINDOW_ASSEMBLY_NAME = "Meldanix.Applications.Web.PatientWindow";

        // This is the schema file of the Patient Window
        public static readonly string PATIENTWINDOW_SCHEMA_FILE = "Meldanix.Applications.Web.PatientWindow.Schema.WebConfigSchema.xsd";

        // This is the assembly of the Healthcare Form Manager
        public static readonly string HEALTHCAREFORMMANAGER_ASSEMBLY_NAME = "Meldanix.Applications.Web.HealthcareFormManager";

        // This is the schema file of the Healthcare Form Manager
        public static readonly string HEALTHCAREFORMMANAGER_SCHEMA_FILE = "Meldanix.Applications.Web.HealthcareFormManager.Schema.WebConfigSchema.xsd";

        /// <summary>
        /// Deriving from MarshalByRefObject makes calls on the unwrapped loader run inside the
        /// separate domain.
        /// </summary>
        [Serializable]
        private class AssemblyLoader : MarshalByRefObject
        {
            private Assembly _assembly;

            public void ReflectionOnlyLoadFrom(string assemblyFile)
            {
                // A reflection-only load runs none of the assembly's code and does not resolve its
                // dependencies.
                _assembly = Assembly.ReflectionOnlyLoadFrom(assemblyFile);
            }

            public Stream GetManifestResourceStream(string resourceName)
            {
                // This returns null when no resource has the given name.
                return _assembly.GetManifestResourceStream(resourceName);
            }

            public string FullName
            {
                get { return _assembly.FullName; }
            }

            public string[] GetManifestResourceNames()
            {
                return _assembly.GetManifestResourceNames();
            }
        }

        private readonly string _assemblyFullName;

        // The name the assembly is known by: its full name, or, for Meldanix.Core, which holds
        // every part of the program, the part whose schema it embeds.
        private readonly string _partName;
        private readonly Stream _xsdStream;

        private MemoryStream _stream;

        /// <summary>
        /// Creates an instance of the AssemblyProxy class.
        /// </summary>
        /// <param name="assemblyFile"></param>
        public AssemblyProxy(string assemblyFile)
        {
            // The new domain reuses the current evidence and setup, so it can find this console's
            // own assembly for the loader type.
            AppDomain domain = AppDomain.CreateDomain(Guid.NewGuid().ToString(), AppDomain.CurrentDomain.Evidence, AppDomain.CurrentDomain.SetupInformation);

            // This loads the assembly that defines AssemblyLoader into the new domain and returns
            // a proxy to the loader.
            AssemblyLoader loader = (AssemblyLoader)domain.CreateInstanceFromAndUnwrap(typeof(AssemblyLoader).Assembly.Location, typeof(AssemblyLoader).FullName);

            loader.ReflectionOnlyLoadFrom(assemblyFile);
            _assemblyFullName = loader.FullName;
            string partSchema = loader.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith(".Schema.WebConfigSchema.xsd", StringComparison.Ordinal));
            _partName = partSchema == null ? _assemblyFullName : partSchema.Remove(partSchema.Length - ".Schema.WebConfigSchema.xsd".Length);

            string resourceName = GetResourceName();

            // If the resource is absent, the stream is null and CopyTo throws. That includes the
            // empty name returned when no assembly name matches.
            using (Stream manifestResourceStream = loader.GetManifestResourceStream(resourceName))
            {
                // The schema is copied into a stream owned by this domain. The returned stream
                // belongs to the other domain and cannot be used after the unload below.
                _xsdStream = new MemoryStream();
                manifestResourceStream.CopyTo(_xsdStream);
            }

            // Unloading releases the loaded assembly along with its domain. Only the full name and
            // the schema copy remain.
            AppDomain.Unload(domain);
        }

        /// <summary>
        /// Method to implement the disposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up all the resources that we created.
        /// </summary>
        /// <param name="disposing">true if disposing; false if not.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_xsdStream != null)
                {
                    _xsdStream.Dispose();
                }

                if (_stream != null)
                {
                    _stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the stream for the assembly's schema file.
        /// </summary>
        public Stream GetSchemaStream()
        {
            // Each call returns a new copy, so callers can read it independently. The previous
            // copy is dropped, and only the latest is disposed by Dispose.
            _stream = new MemoryStream();

            // The source is rewound because the previous copy left its position at the end.
            _xsdStream.Seek(0, SeekOrigin.Begin);
            _xsdStream.CopyTo(_stream);
            _stream.Seek(0, SeekOrigin.Begin);

            return _stream;
        }

        /// <summary>
        /// Gets the full name that identifies the loaded assembly
        /// </summary>
        public string FullName
        {
            get
            {
                return _assemblyFullName;
            }
        }

        /// <summary>
        /// Determines if the assembly loaded from the given assemblyFile is
        /// the web server or application server assembly
        /// </summary>
        public bool IsAppServerOrWebServer
        {
            get
            {
                // Check if the assembly is the web server or application server
                return _partName.Contains(WEB_SERVER_ASSEMBLY_NAME)
                    || _partName.Contains(APPLICATION_SERVER_ASSEMBLY_NAME);
            }
        }

        /// <summary>
        /// Gets the schema file depending upon the assembly being used.
        /// </summary>
        /// <returns>name of the schema file that we are loading</returns>
        private string GetResourceName()
        {
            string returnValue = String.Empty;
            // Matching is by substring, so order matters. Meldanix.Web.PublicAccess.Server also
            // contains Meldanix.Web.PublicAccess, which is why the newer public access name is
            // tested before the legacy one.
            if (_partName.Contains(WEB_SERVER_ASSEMBLY_NAME))
            {
                return WEB_SERVER_SCHEMA_FILE;
            }
            else if (_partName.Contains(APPLICATION_SERVER_ASSEMBLY_NAME))
            {
                return APPLICATION_SERVER_SCHEMA_FILE;
            }
            else if (_partName.Contains(APPSERVER_GATEWAY_ASSEMBLY_NAME))
            {
                return APPSERVER_GATEWAY_SCHEMA_FILE;
            }
            else if (_partName.Contains(AGENDA_ASSEMBLY_NAME))
            {
                return AGENDA_SCHEMA_FILE;
            }
            else if (_partName.Contains(PUBLIC_ACCESS_ASSEMBLY_NAME))
            {
                return PUBLIC_ACCESS_SCHEMA_FILE;
            }
            else if (_partName.Contains(PUBLIC_ACCESS_LEGACY_ASSEMBLY_NAME))
            {
                return PUBLIC_ACCESS_LEGACY_SCHEMA_FILE;
            }
            else if (_partName.Contains(DASHBOARD_ASSEMBLY_NAME))
            {
                return DASHBOARD_SCHEMA_FILE;
            }
            else if (_partName.Contains(PLAN_REVIEW_ASSEMBLY_NAME))
            {
                return PLAN_REVIEW_SCHEMA_FILE;
            }
            else if (_partName.Contains(MOBILE_ASSEMBLY_NAME))
            {
                return MOBILE_SCHEMA_FILE;
            }
            else if (_partName.Contains(WOPI_ASSEMBLY_NAME))
            {
                return WOPI_SCHEMA_FILE;
            }
            else if (_partName.Contains(IDP_ASSEMBLY_NAME))
            {
                return IDP_SCHEMA_FILE;
            }
            else if (_partName.Contains(JACK_HENRY_ASSEMBLY_NAME))
            {
                return JACK_HENRY_SCHEMA_FILE;
            }
            else if (_partName.Contains(PDS1450_ASSEMBLY_NAME))
            {
                return PDS1450_SCHEMA_FILE;
            }
            else if (_partName.Contains(WEB_SERVICE_PUBLISHING_ASSEMBLY_NAME))
            {
                return WEB_SERVICE_PUBLISHING_SCHEMA_FILE;
            }
            else if (_partName.Contains(DEFICIENCYPOP_ASSEMBLY_NAME))
            {
                return DEFICIENCYPOP_SCHEMA_FILE;
            }
            else if (_partName.Contains(PATIENTWINDOW_ASSEMBLY_NAME))
            {
                return PATIENTWINDOW_SCHEMA_FILE;
            }
            else if (_partName.Contains(HEALTHCAREFORMMANAGER_ASSEMBLY_NAME))
            {
                return HEALTHCAREFORMMANAGER_SCHEMA_FILE;
            }
            // This empty name is returned when no known assembly name matches.
            return returnValue;
        }
    }
}
