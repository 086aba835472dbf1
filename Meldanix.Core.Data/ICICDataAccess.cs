/*
 * CIC data access contract covering package history, documents uploaded per package or envelope,
 * signature and document type configuration, credentials and importer settings. Several queries
 * come in institution-aware variants, and the date range queries take a from and a to DateTime.
 */
using System;
using Meldanix.Core.CIC;

namespace Meldanix.Core.Data
{
    public interface ICICDataAccess
    {
        bool DeleteItemEntry(CICItemXPackage item);

        CICItemXPackageList GetCompletedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate);

        CICItemXPackageList GetUploadedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate);

        CICSigConfigList GetSigConfigData(long itemtypenum);

        /// <summary>
        /// Package history is found either by its numeric key or by its string package ID.
        /// </summary>
        CICPackageHist GetPackageHist(long cicpkghistnum);

        CICPackageHist GetPackageHist(string cicpackageid);

        CICPackageHistList GetPackagesOfStatus(long statusCode);

        CICPackageHistList GetPendingPackages();

        CICPackageHistList GetCompletedPackages();

        CICPackageHistList GetPendingPackagesForInstitution(long institution);

        /// <summary>
        /// Uploaded item by item number alone, or also by envelope ID.
        /// </summary>
        CICItemXPackage GetUploadedItem(long itemnum);

        CICItemXPackage GetUploadedItem(long itemnum, string envelopeid);

        long DocumentsInEnvelope(string envelopeID);

        CICItemXPackageList GetEnvelopeItems(string envelopeID);

        CICItemXPackageList GetUploadedDocs();

        CICItemXPackageList GetUploadedDocsInstitutionAware();

        CICItemXPackageList GetCompletedDocsInstitutionAware();

        /// <summary>
        /// Status updates return a long, while the Insert overloads return a bool.
        /// </summary>
        long UpdateDocStatus(CICItemXPackage updateitem);

        long UpdatePackageStatus(CICPackageHist updatepackage);

        /// <summary>
        /// Both credential lookups are keyed by version ID.
        /// </summary>
        CICConfigSettings GetCredentials(long versionid);

        CICConfigSettings GetDSCredentials(long versionid);

        CICConfigSettingsList GetAllDSCredentials();

        DSImporterSettings GetDSImporterSettings(long institution);

        CICDocTypeConfig GetCICDocTypeConfig(long itemtypenum);

        DSTemplateRoleList GetRolesForTemplate(string templateid);

        bool Insert(CICPackageHist cicPackage);

        bool Insert(CICItemXPackage uploadedDoc);
    }
}
