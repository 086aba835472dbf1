using System;
using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Maintains the ability to interface with the core CIC tables
    /// </summary>
    public interface ICICContext
    {
        /// <summary>
        /// Deletes an item entry based on itemnum
        /// </summary>
        /// <param name="item">The items itemnum to delete on</param>
        long DeleteItemEntry(long item);

        /// <summary>
        /// Get Items in a date range institution aware
        /// </summary>
        /// <param name="fromDate">DateTime object representing the start date of the range</param>
        /// <param name="toDate">DateTime object representing the end date of the range</param>
        /// <returns>A collection of cicitemxpackage</returns>
        IEnumerable<cicitemxpackage> GetCompletedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate, long instituteId, long versionId, long cicdocstatus, long cicDocStatus);

        /// <summary>
        /// Get items that are uploaded in the current date range in an institution aware manner
        /// </summary>
        /// <param name="fromDate">DateTime object representing the start date of the range</param>
        /// <param name="toDate">DateTime object representing the end date of the range</param>
        /// <returns></returns>
        IEnumerable<cicitemxpackage> GetUploadedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate, long instituteId, long docusign, long docusignvoided, long docusigncompleted, long docusignpurged);

        /// <summary>
        /// Get the signing config data object based on itemtypenum
        /// </summary>
        /// <param name="itemtypenum">default itemtypenum to get information ont</param>
        /// <returns></returns>
        IEnumerable<cicsigconfig> GetSigConfigData(long itemtypenum);

        /// <summary>
        /// Get the package history object based on cicpkghistnum
        /// </summary>
        /// <param name="cicpkghistnum">The item to query based on</param>
        /// <returns></returns>
        cicpackagehist GetPackageHist(long cicpkghistnum);

        /// <summary>
        /// Get the package history object based on cicpackageid
        /// </summary>
        /// <param name="cicpackageid">The item to query based on</param>
        /// <returns></returns>
        cicpackagehist GetPackageHist(string cicpackageid);

        /// <summary>
        /// Gets a collection of packages of a given status that have the given method argument
        /// </summary>
        /// <param name="statusCode">The code to query based on</param>
        /// <returns>All packages in the db that have the given status</returns>
        IEnumerable<cicpackagehist> GetPackagesOfStatus(long statusCode);

        /// <summary>
        /// Gets a collection of packages that are in the Pending state institution aware
        /// </summary>
        /// <param name="instituteId">The institution of the user</param>
        /// <param name="docusig">docusign internal status</param>
        /// <param name="docusigvoided">docusing internal status</param>
        /// <returns></returns>
        IEnumerable<cicpackagehist> GetPendingPackages(long instituteId, long docusig, long docusigvoided);

        /// <summary>
        /// Gets a collection of packages that are pending signs in the database that have no institution
        /// </summary>
        /// <returns></returns>
        IEnumerable<cicpackagehist> GetPendingPackagesNonInst();

        /// <summary>
        /// Gets a collection of packages that are in the completed state institution aware
        /// </summary>
        /// <param name="instituteId">The institution of the user</param>
        /// <param name="docusig">docusign internal status</param>
        /// <param name="docusigvoided">docusing internal status</param>
        /// <returns></returns>
        IEnumerable<cicpackagehist> GetCompletedPackages(long instituteId, long docusig, long docusigvoided);

        /// <summary>
        /// Gets a cicitempackage based on itemnum
        /// </summary>
        /// <param name="itemnum">The item to query on</param>
        /// <returns></returns>
        cicitemxpackage GetUploadedItem(long itemnum);

        /// <summary>
        /// Gets a cicitempackage based on itemnum
        /// </summary>
        /// <param name="itemnum">The item to query on</param>
        /// <returns></returns>
        cicitemxpackage GetUploadedItem(long itemnum, string envelopeid);

        /// <summary>
        /// Get the number of uploaded docs in an envelope
        /// </summary>
        /// <param name="envelopeID">Envelope to query on</param>
        /// <returns></returns>
        long DocumentsInEnvelope(string envelopeID);

        /// <summary>
        /// Gets a collection of cicitemxpackage based on envelopeid
        /// </summary>
        /// <param name="envelopeID">The envelope to query on</param>
        /// <returns></returns>
        IEnumerable<cicitemxpackage> GetEnvelopeItems(string envelopeID);

        /// <summary>
        /// Gets a collection of documents that are currently in uploaded state
        /// </summary>
        /// <returns></returns>
        IEnumerable<cicitemxpackage> GetUploadedDocs(long docusign, long docusignvoided, long docusigncompleted, long docusignpurged);

        /// <summary>
        /// Gets a collection of documents that are currently in uploaded state institution aware
        /// </summary>
        /// <param name="institutionId">The institution of the user</param>
        /// <param name="docusign">docusign internal status id</param>
        /// <param name="docusignvoided">docusing internal status id</param>
        /// <returns></returns>
        IEnumerable<cicitemxpackage> GetUploadedDocsInstitutionAware(long institutionId, long docusign, long docusignvoided, long docusigncompleted, long docusignpurged);

        /// <summary>
        /// Gets a collection of documents that are currently complete institution aware
        /// </summary>
        /// <param name="institutionId">The institution of the user</param>
        /// <param name="docusign">docusign internal status id</param>
        /// <param name="docusigncreated">docusing internal status id</param>
        /// <returns></returns>
        IEnumerable<cicitemxpackage> GetCompletedDocsInstitutionAware(long institutionId, long docusign, long docusigncreated, long docusignnew);


        /// <summary>
        /// Updates a cicitempackage in the database
        /// </summary>
        /// <param name="updateitem">The item to update</param>
        /// <returns></returns>
        long UpdateDocStatus(cicitemxpackage updateitem);

        /// <summary>
        /// Updates a cicpackagehist in the database
        /// </summary>
        /// <param name="updatepackage">The package to update</param>
        /// <returns></returns>
        long UpdatePackageStatus(cicpackagehist updatepackage);

        /// <summary>
        /// Get the credentials for the docusign credentials that are valid
        /// </summary>
        /// <param name="versionid">The version id of the credential to be used</param>
        /// <returns></returns>
        cicconfigsettings GetCredentials(long versionid);

        /// <summary>
        /// Get the credentials for the docusign credentials that are valid based on the institution id
        /// </summary>
        /// <param name="versionid">The version id of the credential to be used</param>
        /// <param name="InstituteId">The Institute Id of the credential to be used</param>
        /// <returns></returns>
        cicconfigsettings GetDSCredentials(long versionid, long InstituteId);

        /// <summary>
        /// Returns every credential row for the given version, across all institutions, unlike
        /// GetDSCredentials which narrows to one institution.
        /// </summary>
        IEnumerable<cicconfigsettings> GetAllDSCredentials(long versionId);

        /// <summary>
        /// Wrapper method to perform sqcicdoctypeconfig data access.
        /// </summary>
        /// <param name="itemtypenum">The itemtype we are trying to find the specific docusign config for.</param>
        /// <returns>The sqcicdoctypeconfig associated with the itemtypenum provided.</returns>
        cicdoctypeconfig GetCICDocTypeConfig(long itemtypenum);

        /// <summary>
        /// Obtains all the dstemplateroles for the given templateid.
        /// </summary>
        /// <param name="templateid">The template</param>
        IEnumerable<dstemplaterole> GetRolesForTemplate(string templateid);

        /// <summary>
        /// Inserts a new cicpackagehist
        /// </summary>
        /// <param name="cph"></param>
        /// <returns></returns>
        bool InsertCicPackageHist(cicpackagehist cph);

        /// <summary>
        /// Inserts a new cicItemxPackage
        /// </summary>
        /// <param name="cip"></param>
        /// <returns></returns>
        bool InsertCicItemxPackage(cicitemxpackage cip);
    }
}
