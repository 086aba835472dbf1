/*
 * Holds fixed schema version strings for the main database and for each named section, built once
 * when the class is first used. The static constructor fills a private dictionary keyed by the
 * nested enum. MainVersion joins the main schema and release constants, and GetDBSectionVersion
 * looks a section up in the dictionary. No shown code writes to the dictionary after the
 * constructor, so every read sees the values set there.
 */
namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    
    public static class DatabaseSchema
    {
        /// <summary>
        /// Maps each section to its version string. It is written only by the static constructor
        /// and read only by GetDBSectionVersion.
        /// </summary>
        private static Dictionary<DBSection, string> _sectionVersions = new Dictionary<DBSection, string>();
        
        /// <summary>
        /// Joined with MainReleaseVersion by the MainVersion property.
        /// </summary>
        private const string MainSchemaVersion = "3.5";
        private const string MainReleaseVersion = "465";

        /// <summary>
        /// Each of the fifty enum members gets exactly one entry here. Dictionary.Add throws on a
        /// duplicate key, and an exception in a static constructor surfaces as a
        /// TypeInitializationException on first use of the class. An enum member added without a
        /// matching line here has no entry, so its lookup falls to the absent-key case in
        /// GetDBSectionVersion.
        /// </summary>
        static DatabaseSchema()
        {
            // This value is equal to MainReleaseVersion, but the two are separate literals, so
            // editing one does not update the other.
            _sectionVersions.Add(DBSection.Main, "465");
            _sectionVersions.Add(DBSection.WorkView, "29");
            _sectionVersions.Add(DBSection.Collaboration, "13");
            _sectionVersions.Add(DBSection.MedicalRecords, "171");
            _sectionVersions.Add(DBSection.RIM, "15");
            _sectionVersions.Add(DBSection.VoterRegistration, "2");
            _sectionVersions.Add(DBSection.Lockbox, "11");
            _sectionVersions.Add(DBSection.EmailArchive, "16");
            _sectionVersions.Add(DBSection.PortalView, "4");
            _sectionVersions.Add(DBSection.DistributionServer, "2");
            _sectionVersions.Add(DBSection.ArchiveLink, "15");
            _sectionVersions.Add(DBSection.ImsLockbox, "15");
            _sectionVersions.Add(DBSection.DocumentComposition, "33");
            _sectionVersions.Add(DBSection.OracleFinancials, "3");
            _sectionVersions.Add(DBSection.ReleaseOfInformation, "35");
            _sectionVersions.Add(DBSection.SharepointArchiveService, "10");
            _sectionVersions.Add(DBSection.MobileForms, "8");
            _sectionVersions.Add(DBSection.InstantViewer, "4");
            _sectionVersions.Add(DBSection.DailyTaskAutomation, "9");
            _sectionVersions.Add(DBSection.SharpMFP, "4");
            _sectionVersions.Add(DBSection.ApplicationEnabler, "2");
            _sectionVersions.Add(DBSection.AgendaAndMinutes, "37");
            _sectionVersions.Add(DBSection.VolumeTracking, "7");
            _sectionVersions.Add(DBSection.CountyRecorder, "9");
            _sectionVersions.Add(DBSection.RacAudit, "29");
            _sectionVersions.Add(DBSection.OfflineApplication, "9");
            _sectionVersions.Add(DBSection.ECommerce, "9");
            _sectionVersions.Add(DBSection.DocumentTransfer, "11");
            _sectionVersions.Add(DBSection.PhysicianPortal, "11");
            _sectionVersions.Add(DBSection.PciCompliance, "4");
            _sectionVersions.Add(DBSection.DocumentTracking, "19");
            _sectionVersions.Add(DBSection.FormlessAutoIndex, "38");
            _sectionVersions.Add(DBSection.CloseProcess, "23");
            _sectionVersions.Add(DBSection.EPlan, "28");
            _sectionVersions.Add(DBSection.PatientPortal, "4");
            _sectionVersions.Add(DBSection.TestsAndSurveys, "6");
            _sectionVersions.Add(DBSection.GIReporting, "29");
            _sectionVersions.Add(DBSection.ExternalAccessClient, "9");
            _sectionVersions.Add(DBSection.MobileApplications, "11");
            _sectionVersions.Add(DBSection.DeltekDocuments, "2");
            _sectionVersions.Add(DBSection.RevenueCycleManagement, "45");
            _sectionVersions.Add(DBSection.ImageAnywhere, "2");
            _sectionVersions.Add(DBSection.OBGYN, "8");
            _sectionVersions.Add(DBSection.VendorNeutralArchive, "5");
            _sectionVersions.Add(DBSection.ShareBase, "5");
            _sectionVersions.Add(DBSection.Classification, "11");
            _sectionVersions.Add(DBSection.FormPacket, "8");
            _sectionVersions.Add(DBSection.IntegrationForEpic, "2");
            _sectionVersions.Add(DBSection.CaseViewer, "5");
            _sectionVersions.Add(DBSection.Fhir, "9");
        }

        public static String MainVersion
        {
            get
            {
                // Puts a hyphen between schema and release; for example, "3.5" and "465" give
                // "3.5-465".
                return (MainSchemaVersion + "-" + MainReleaseVersion);
            }
        }

        public static string GetDBSectionVersion(DBSection section)
        {
            string version = String.Empty;
            // When the key is absent, TryGetValue sets the out argument to default(string), which
            // is null. That overwrites the String.Empty initializer, so an unmapped section
            // returns null rather than an empty string. A present key returns its stored string.
            _sectionVersions.TryGetValue(section, out version);
            return version;
        }
        
        /// <summary>
        /// Keys for the section version table. Lookups use the enum value itself, so reordering
        /// members does not change which version a section maps to within this class.
        /// </summary>
        public enum DBSection
        {
            Main,
            WorkView,
            Collaboration,
            MedicalRecords,
            RIM,
            VoterRegistration,
            Lockbox,
            EmailArchive,
            PortalView,
            DistributionServer,
            ArchiveLink,
            ImsLockbox,
            DocumentComposition,
            OracleFinancials,
            ReleaseOfInformation,
            SharepointArchiveService,
            MobileForms,
            InstantViewer,
            DailyTaskAutomation,
            SharpMFP,
            ApplicationEnabler,
            AgendaAndMinutes,
            VolumeTracking,
            CountyRecorder,
            RacAudit,
            OfflineApplication,
            ECommerce,
            DocumentTransfer,
            PhysicianPortal,
            PciCompliance,
            DocumentTracking,
            FormlessAutoIndex,
            CloseProcess,
            EPlan,
            PatientPortal,
            TestsAndSurveys,
            GIReporting,
            ExternalAccessClient,
            MobileApplications,
            DeltekDocuments,
            RevenueCycleManagement,
            ImageAnywhere,
            OBGYN,
            VendorNeutralArchive,
            ShareBase,
            Classification,
            FormPacket,
            IntegrationForEpic,
            CaseViewer,
            Fhir
        }
    }
}
