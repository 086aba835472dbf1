/*
 * Classifies an installed web application folder and gathers the paths and settings the management
 * console needs for it. The constructor first builds the Web.config and default schema paths from
 * the folder. It then tests markers in a fixed order: two kinds are recognised by a named DLL in
 * bin, and the rest by whether bin\Meldanix.Core.dll embeds a manifest resource named after that
 * kind's schema. The first match sets the kind, assembly path, schema name, feature flags and
 * custom sections. After that the description is built from app settings and, for a recognised
 * kind, the version is read from the assembly's metadata.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Meldanix.Applications.Web.ConfigSections;

namespace Meldanix.Web.ManagementConsole
{
    /// <summary>
    /// Describes one installed web application, whose kind is inferred from which part's marker
    /// its bin folder holds.
    /// </summary>
    public class ApplicationConfiguration
    {
        /// <summary>
        /// Path of the DLL whose version ValidateAssembly reads; it stays null when no marker
        /// matches.
        /// </summary>
        public string AssemblyPath { get; set; }
        public string LocalPath { get; set; }
        public string WebConfigPath { get; set; }
        /// <summary>
        /// Disk path of the schema file; by default it is under Schema\, and PDS1450 and
        /// JackHenryServer point it at the application root instead.
        /// </summary>
        public string SchemaFilePath { get; set; }
        /// <summary>
        /// Name of the schema resource for the detected kind, the same name HoldsPart looked for;
        /// it stays null for an unknown folder.
        /// </summary>
        public string Schema { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Stays Unknown unless one branch of the constructor's marker chain matches.
        /// </summary>
        public ConfigurationType ConfigType { get; set; }

        public string DisplayConfigType
        {
            get
            {
                // Unknown, and any value not listed, falls to the default and yields an empty
                // label.
                switch (ConfigType)
                {
                    case ConfigurationType.AgendaPubAccess:
                        return Localize.GetString("STR_RC_AGENDAPUB_SERVER");
                    case ConfigurationType.ApplicationServer:
                        return Localize.GetString("STR_RC_APP_SERVER");
                    case ConfigurationType.ApplicationServerGateway:
                        return Localize.GetString("STR_RC_APPSERVERGATEWAY");
                    case ConfigurationType.FiServ_PDS1450:
                        return Localize.GetString("STR_RC_APP_PDS1450");
                    case ConfigurationType.IdentityProvider:
                        return Localize.GetString("STR_RC_IDENTITYPROVIDER");
                    case ConfigurationType.JackHenryServer:
                        return Localize.GetString("STR_RC_JACKHENRYSERVER");
                    case ConfigurationType.MobileBroker:
                        return Localize.GetString("STR_RC_MOBILEBROKER");
                    case ConfigurationType.PlanReview:
                        return Localize.GetString("STR_RC_PLANREVIEW");
                    case ConfigurationType.PublicAccessLegacy:
                        return Localize.GetString("STR_RC_PUBLIC_ACCESS_SERVER_LEGACY");
                    case ConfigurationType.PublicAccessNextGen:
                        return Localize.GetString("STR_RC_PUBLIC_ACCESS_SERVER_NEXTGEN");
                    case ConfigurationType.ReportingViewer:
                        return Localize.GetString("STR_RC_REPORTING_VIEWER");
                    case ConfigurationType.WebServer:
                        return Localize.GetString("STR_RC_WEB_SERVER");
                    case ConfigurationType.WebServicePublishing:
                        return Localize.GetString("STR_OS_EIS_LIVE");
                    // The WOPI label is a fixed literal and is not looked up through Localize.
                    case ConfigurationType.WOPI:
                        return "WOPI";
                    case ConfigurationType.PatientWindow:
                        return Localize.GetString("STR_PROD_PT_UNIVERSAL_PATIENT_VIEWER");
                    case ConfigurationType.DeficiencyPop:
                        return Localize.GetString("STR_RC_DEFICIENCY_POP");
                    case ConfigurationType.HealthcareFormManager:
                        return Localize.GetString("STR_RC_HEALTHCARE_FORM_MANAGER");
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Filled only by ValidateAssembly, so it remains null for unknown or invalid folders.
        /// </summary>
        public string Version { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Set only by ValidateAssembly; the constructor never sets it otherwise.
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// Only the WebServer and ApplicationServer branches turn this on.
        /// </summary>
        public bool EnableADFS { get; set; }
        public bool EnableDiagnostics { get; set; }
        /// <summary>
        /// Initialised to an empty list, so a kind that adds no sections still has a non-null list
        /// to enumerate.
        /// </summary>
        public List<CustomConfigSection> CustomSections { get; set; } = new List<CustomConfigSection>();

        /// <summary>
        /// localPath must not be null, because EndsWith is called on it. With "C:\inetpub\App" and
        /// with "C:\inetpub\App\" alike, WebConfigPath becomes "C:\inetpub\App\Web.config".
        /// </summary>
        public ApplicationConfiguration(string name, string localPath)
        {
            Name = name;
            LocalPath = localPath;

            // Builds "<LocalPath>\Web.config" whether or not LocalPath already ends with a
            // backslash.
            WebConfigPath = LocalPath;

            if (!LocalPath.EndsWith("\\"))
                WebConfigPath += "\\";
            WebConfigPath += "Web.config";

            // Default schema lives under Schema\; PDS1450 and JackHenryServer override it with a
            // schema in the application root.
            SchemaFilePath = GetDefaultSchemaPath();
            // If no branch below matches, this value remains, and so do a null AssemblyPath and
            // Schema and an empty CustomSections.
            ConfigType = ConfigurationType.Unknown;

            // Order matters: the first marker DLL found wins, so a folder containing several
            // markers is classified by the earliest test. PublicAccess.Server.dll is checked
            // before the legacy PublicAccess.dll for this reason.
            if (File.Exists(LocalPath + "\\bin\\PDS1450.dll"))
            {
                // PDS1450 is detected by its own DLL rather than by an embedded schema. Because it
                // is tested first, it wins even when Meldanix.Core.dll embeds another kind's
                // schema.
                ConfigType = ConfigurationType.FiServ_PDS1450;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.PDS1450_ASSEMBLY_NAME);
                Schema = AssemblyProxy.PDS1450_SCHEMA_FILE;
                SchemaFilePath = string.Format("{0}\\{1}", LocalPath, "WebConfigSchema.xsd");
                EnableDiagnostics = true;
            }
            else if (HoldsPart(AssemblyProxy.WEB_SERVER_SCHEMA_FILE))
            {
                // Each HoldsPart branch is reached only when every earlier test failed, so moving
                // a branch changes how a folder embedding several schemas is classified.
                ConfigType = ConfigurationType.WebServer;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.WEB_SERVER_ASSEMBLY_NAME);
                Schema = AssemblyProxy.WEB_SERVER_SCHEMA_FILE;
                EnableADFS = true;
                EnableDiagnostics = true;

                // Each kind registers the extra configuration sections that can be listed for it;
                // kinds with none leave CustomSections empty.
                this.CustomSections.Add(new DocPopConfigSection());
                this.CustomSections.Add(new FolderPopConfigSection());
                this.CustomSections.Add(new PacketPopConfigSection());
                this.CustomSections.Add(new PdfPopConfigSection());
                this.CustomSections.Add(new FormPopConfigSection());
                this.CustomSections.Add(new LoginFormProcConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.APPLICATION_SERVER_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.ApplicationServer;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.APPLICATION_SERVER_ASSEMBLY_NAME);
                Schema = AssemblyProxy.APPLICATION_SERVER_SCHEMA_FILE;
                EnableADFS = true;
                EnableDiagnostics = true;

                this.CustomSections.Add(new ContentComposerConfigSection());
                this.CustomSections.Add(new ExternalAccessClientConfigSection());
                this.CustomSections.Add(new MediaHostedConfigSection());
                this.CustomSections.Add(new AppServerPopConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.APPSERVER_GATEWAY_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.ApplicationServerGateway;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.APPSERVER_GATEWAY_ASSEMBLY_NAME);
                Schema = AssemblyProxy.APPSERVER_GATEWAY_SCHEMA_FILE;

                this.CustomSections.Add(new ASGConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.AGENDA_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.AgendaPubAccess;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.AGENDA_ASSEMBLY_NAME);
                Schema = AssemblyProxy.AGENDA_SCHEMA_FILE;
                this.CustomSections.Add(new AgendaPubAccessConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.PUBLIC_ACCESS_SCHEMA_FILE))
            {
                // Both Public Access kinds share one custom section type; only the assembly and
                // schema differ.
                ConfigType = ConfigurationType.PublicAccessNextGen;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.PUBLIC_ACCESS_ASSEMBLY_NAME);
                Schema = AssemblyProxy.PUBLIC_ACCESS_SCHEMA_FILE;

                this.CustomSections.Add(new PublicAccessConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.PUBLIC_ACCESS_LEGACY_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.PublicAccessLegacy;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.PUBLIC_ACCESS_LEGACY_ASSEMBLY_NAME);
                Schema = AssemblyProxy.PUBLIC_ACCESS_LEGACY_SCHEMA_FILE;

                this.CustomSections.Add(new PublicAccessConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.DASHBOARD_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.ReportingViewer;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.DASHBOARD_ASSEMBLY_NAME);
                Schema = AssemblyProxy.DASHBOARD_SCHEMA_FILE;
                EnableDiagnostics = true;

                this.CustomSections.Add(new ReportingViewerConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.PLAN_REVIEW_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.PlanReview;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.PLAN_REVIEW_ASSEMBLY_NAME);
                Schema = AssemblyProxy.PLAN_REVIEW_SCHEMA_FILE;

                this.CustomSections.Add(new PlanReviewConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.MOBILE_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.MobileBroker;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.MOBILE_ASSEMBLY_NAME);
                Schema = AssemblyProxy.MOBILE_SCHEMA_FILE;
                EnableDiagnostics = true;
            }
            else if (HoldsPart(AssemblyProxy.WOPI_SCHEMA_FILE))
            {
                // Unlike most other branches, WOPI enables neither diagnostics nor ADFS and adds
                // no custom sections.
                ConfigType = ConfigurationType.WOPI;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.WOPI_ASSEMBLY_NAME);
                Schema = AssemblyProxy.WOPI_SCHEMA_FILE;
            }
            else if (HoldsPart(AssemblyProxy.IDP_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.IdentityProvider;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.IDP_ASSEMBLY_NAME);
                Schema = AssemblyProxy.IDP_SCHEMA_FILE;
                EnableDiagnostics = true;
            }
            else if (File.Exists(LocalPath + "\\bin\\JackHenryServer.dll"))
            {
                // Detected by file presence like PDS1450, but tested after the IdentityProvider
                // check. A folder whose Meldanix.Core.dll embeds any earlier schema is therefore
                // never classified as JackHenryServer.
                ConfigType = ConfigurationType.JackHenryServer;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.JACK_HENRY_ASSEMBLY_NAME);
                Schema = AssemblyProxy.JACK_HENRY_SCHEMA_FILE;
                SchemaFilePath = string.Format("{0}\\{1}", LocalPath, "WebConfigSchema.xsd");

                this.CustomSections.Add(new JackHenryIntegrationConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.WEB_SERVICE_PUBLISHING_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.WebServicePublishing;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.WEB_SERVICE_PUBLISHING_ASSEMBLY_NAME);
                Schema = AssemblyProxy.WEB_SERVICE_PUBLISHING_SCHEMA_FILE;

                this.CustomSections.Add(new WebServicePublishingConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.DEFICIENCYPOP_SCHEMA_FILE))
            {
                // The last three kinds are tested only after JackHenryServer and
                // WebServicePublishing, so their schemas matter only when no earlier marker
                // matches.
                ConfigType = ConfigurationType.DeficiencyPop;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.DEFICIENCYPOP_ASSEMBLY_NAME);
                Schema = AssemblyProxy.DEFICIENCYPOP_SCHEMA_FILE;
                EnableDiagnostics = true;
                // DeficiencyPop, PatientWindow and HealthcareFormManager all use the same
                // healthcare custom section.
                this.CustomSections.Add(new HealthcarePopConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.PATIENTWINDOW_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.PatientWindow;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.PATIENTWINDOW_ASSEMBLY_NAME);
                Schema = AssemblyProxy.PATIENTWINDOW_SCHEMA_FILE;
                EnableDiagnostics = true;
                this.CustomSections.Add(new HealthcarePopConfigSection());
            }
            else if (HoldsPart(AssemblyProxy.HEALTHCAREFORMMANAGER_SCHEMA_FILE))
            {
                ConfigType = ConfigurationType.HealthcareFormManager;
                AssemblyPath = GetAssemblyPath(AssemblyProxy.HEALTHCAREFORMMANAGER_ASSEMBLY_NAME);
                Schema = AssemblyProxy.HEALTHCAREFORMMANAGER_SCHEMA_FILE;
                EnableDiagnostics = true;
                this.CustomSections.Add(new HealthcarePopConfigSection());
            }
            // Runs for every folder, including unrecognised ones, so Description is always set.
            UpdateTitleBar();

            // An unknown folder has no AssemblyPath, so validation is skipped and IsValid stays
            // false.
            if (ConfigType != ConfigurationType.Unknown)
                ValidateAssembly();
        }

        /// <summary>
        /// Example: LocalPath "C:\inetpub\App" and name "X" give "C:\inetpub\App\bin\X.dll".
        /// </summary>
        private string GetAssemblyPath(string assemblyName)
        {
            // Every part of the program is built into one assembly, Meldanix.Core, as Global's
            // part-name resolution has it.
            if (assemblyName.StartsWith("Meldanix.", StringComparison.Ordinal))
                assemblyName = "Meldanix.Core";
            // The comparison is ordinal and case-sensitive, so only names beginning with exactly
            // "Meldanix." are redirected; any other name becomes its own DLL file.
            return string.Format("{0}\\bin\\{1}.dll", LocalPath, assemblyName);
        }

        /// <summary>
        /// A part's marker is Meldanix.Core.dll in the bin folder, which holds every part; the
        /// application is of the part whose schema that assembly embeds (read from its metadata,
        /// without loading it).
        /// </summary>
        private bool HoldsPart(string schema)
        {
            // The marker file is the same for every schema, so each HoldsPart call re-opens and
            // re-reads this one assembly. An unrecognised folder is read once per schema tested.
            string path = GetAssemblyPath("Meldanix.Core");
            // Without Meldanix.Core.dll every schema test fails, and only the two file-based
            // checks can classify the folder.
            if (!File.Exists(path))
                return false;
            // The PEReader takes ownership of the stream by default, so leaving the using block
            // closes the file as well.
            using (var reader = new PEReader(File.OpenRead(path)))
            {
                // For a file without CLI metadata this throws, and nothing here catches it, so the
                // exception leaves the constructor.
                MetadataReader metadata = reader.GetMetadataReader();
                // The resource name is compared as stored, so the schema argument must match the
                // full manifest resource name exactly.
                return metadata.ManifestResources.Any(handle => metadata.StringComparer.Equals(metadata.GetManifestResource(handle).Name, schema));
            }
        }

        private string GetDefaultSchemaPath()
        {
            // For LocalPath "C:\inetpub\App" this gives
            // "C:\inetpub\App\Schema\WebConfigSchema.xsd"; a trailing backslash on LocalPath is
            // not stripped here.
            return string.Format("{0}\\Schema\\{1}", LocalPath, "WebConfigSchema.xsd");
        }

        /// <summary>
        /// Builds Description from the console's own app settings rather than from the
        /// application's Web.config, and overwrites any earlier value.
        /// </summary>
        private void UpdateTitleBar()
        {
            // The OEMProductName app setting replaces the default product name in the description
            // when it is present and non-empty.
            string oemProductName = System.Configuration.ConfigurationManager.AppSettings["OEMProductName"];
            if (!string.IsNullOrEmpty(oemProductName))
            {
                Description = oemProductName + " Web Application Management Console provided by Meldanix Software, Inc";
            }
            else
            {
                Description = "OnBase Web Application Management Console provided by Meldanix Software, Inc";
            }

            // For Name "Docs" the text " - Virtual Directory: Docs" is appended; a null or empty
            // name leaves the description unchanged.
            if (!string.IsNullOrEmpty(Name))
            {
                Description = Description + " - Virtual Directory: " + Name;
            }
        }

        /// <summary>
        /// An application counts as valid only when its folder and Web.Config both exist; Version
        /// is then read from the assembly's metadata without loading it.
        /// </summary>
        private void ValidateAssembly()
        {
            // Cleared first, so any path that does not reach the end of the if block leaves the
            // application invalid.
            IsValid = false;
            // WebConfigPath was fixed by the constructor, so a folder without Web.config is
            // invalid even when its marker DLL was found.
            if (Directory.Exists(LocalPath) && (File.Exists(WebConfigPath)))
            {
                // Throws if the proxy assembly name points to a file that is absent or not a
                // managed assembly, even when the marker DLL exists.
                Version = AssemblyName.GetAssemblyName(AssemblyPath).Version.ToString();
                // Set only after the version read succeeds; if GetAssemblyName throws, IsValid
                // stays false and the exception propagates to the constructor's caller.
                IsValid = true;

                // The trace line is written only for applications that passed validation.
                Meldanix.Logging.TraceLogWriter.Write(
                    "Caching config type '{0}' with the embedded schema '{1}' in Assembly '{2}'",
                    ConfigType, Schema, AssemblyPath);
            }
        }
    }
}
