using System;
using Meldanix.Core.CIC;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Schema = FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Two families of overloads: the session-only ones take the data source from the session, the
    /// others let a data source name differ from the session's.
    /// </summary>
    public class CICDataAccessAdapterFactory : ICICDataAccessFactory
    {
        public ICICDataAccess Create(Session session)
        {
            return Create(session, CICContext.Create(session.DataSourceName));
        }

        public ICICDataAccess Create(Session session, ICICContext context)
        {
            return new CICDataAccessAdapter(session, context);
        }

        public ICICDataAccess Create(string dataSourceName, Session session)
        {
            return Create(dataSourceName, CICContext.Create(dataSourceName), session);
        }

        public ICICDataAccess Create(string dataSourceName, ICICContext context, Session session)
        {
            return new CICDataAccessAdapter(dataSourceName, context, session);
        }
    }

    /// <summary>
    /// Wraps a CIC context and converts schema rows into CIC domain lists, passing the data source
    /// name and session into each conversion.
    /// </summary>
    public class CICDataAccessAdapter : ICICDataAccess
    {
        private Session _session;
        private string _dataSourceName;
        private ICICContext _context;

        /// <summary>
        /// Data source name is copied from the session once, so later changes to the session's data
        /// source do not affect this adapter.
        /// </summary>
        public CICDataAccessAdapter(Session session, ICICContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        internal CICDataAccessAdapter(string dataSourceName, ICICContext context, Session session)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _session = session;
        }

        /// <summary>
        /// Delete document that wasn't digitized in CIC.
        /// </summary>
        /// <param name="item">Item to delete</param>
        /// <returns>true if item was deleted; false otherwise</returns>
        public bool DeleteItemEntry(CICItemXPackage item)
        {
            // Treats any nonzero count from the context as success, so deleting more than one row
            // also returns true and zero rows returns false.
            return this._context.DeleteItemEntry(item.itemnum) != 0;
        }

        /// <summary>
        /// Return digitized docs created within the specified dates. Institution aware
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Cic item x packages</returns>
        public CICItemXPackageList GetCompletedDocsInDateRangeInstitutionAware(
          DateTime fromDate,
          DateTime toDate,
          long InstitutionID)
        {
            // The three trailing constants select which completed documents are returned; they
            // match those used by GetCompletedDocsInstitutionAware, so change both together.
            return _context.GetCompletedDocsInDateRangeInstitutionAware(fromDate, toDate, InstitutionID, 2L, 5L, 2L).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        public CICItemXPackageList GetCompletedDocsInDateRangeInstitutionAware(
          DateTime fromDate,
          DateTime toDate)
        {
            // Uses the session user's institution, so the session must have a user.
            return this.GetCompletedDocsInDateRangeInstitutionAware(fromDate, toDate, this._session.User.InstitutionID);
        }

        /// <summary>
        /// Return uploaded docs created within the specified dates. Institution aware
        /// </summary>
        /// <param name="fromDate">Start date</param>
        /// <param name="toDate">End date</param>
        /// <returns>Cic item x packages</returns>
        public CICItemXPackageList GetUploadedDocsInDateRangeInstitutionAware(
          DateTime fromDate,
          DateTime toDate,
          long InstitutionID)
        {
            // The four trailing constants match those in GetUploadedDocs and
            // GetUploadedDocsInstitutionAware; keep all three calls in step.
            return _context.GetUploadedDocsInDateRangeInstitutionAware(fromDate, toDate, InstitutionID, 2L, 7L, 3L, 999L).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        public CICItemXPackageList GetUploadedDocsInDateRangeInstitutionAware(
          DateTime fromDate,
          DateTime toDate)
        {
            return this.GetUploadedDocsInDateRangeInstitutionAware(fromDate, toDate, this._session.User.InstitutionID);
        }

        /// <summary>
        /// Return sig config rows that match the item type
        /// </summary>
        /// <param name="itemtypenum">Required item type</param>
        /// <returns>Cic sig config list</returns>
        public CICSigConfigList GetSigConfigData(long itemtypenum)
        {
            return _context.GetSigConfigData(itemtypenum).ConvertTo<Schema.cicsigconfig, CICSigConfigList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return one history record by primary key
        /// </summary>
        /// <param name="cicpkghistnum">Unique primary key</param>
        /// <returns>Cic package hist row</returns>
        public CICPackageHist GetPackageHist(long cicpkghistnum)
        {
            // A missing row returns null rather than converting, so callers must check for null.
            var cicpackagehist = this._context.GetPackageHist(cicpkghistnum);
            if (cicpackagehist == null)
                return null;
            return cicpackagehist.ConvertTo<Schema.cicpackagehist, CICPackageHist>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Looks the history row up by its package id string instead of its numeric key; null when
        /// not found.
        /// </summary>
        public CICPackageHist GetPackageHist(string cicpackageid)
        {
            var natural = this._context.GetPackageHist(cicpackageid);
            if (natural == null)
                return null;
            return natural.ConvertTo<Schema.cicpackagehist, CICPackageHist>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return only history records that match the required status code
        /// </summary>
        /// <param name="statusCode">Required code</param>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetPackagesOfStatus(long statusCode)
        {
            return _context.GetPackagesOfStatus(statusCode).ConvertTo<Schema.cicpackagehist, CICPackageHistList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return pending packages for system.
        /// </summary>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetPendingPackages()
        {
            // Reads system properties for the adapter's data source to decide whether pending
            // packages are filtered by institution.
            SystemProperties systemProperties = SystemProperties.GetSystemProperties(this._dataSourceName);
            return this.GetPendingPackages(systemProperties.InstitutionLevel, this._session.User.InstitutionID);
        }

        /// <summary>
        /// Return pending packages for institution.
        /// </summary>
        /// <param name="SpInstitutionLevel">Institution level of the system</param>
        /// <param name="instituteId">Institution id</param>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetPendingPackages(InstitutionLevel SpInstitutionLevel, long instituteId)
        {
            // Only at Institution level or above is the institution id used; below that the id is
            // ignored and every pending package is returned.
            if (SpInstitutionLevel >= InstitutionLevel.Institution)
                return this._context.GetPendingPackages(instituteId, 3L, 7L)
                    .ConvertTo<Schema.cicpackagehist, CICPackageHistList>(this._dataSourceName, this._session);
            return this._context.GetPendingPackagesNonInst().ConvertTo<Schema.cicpackagehist, CICPackageHistList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return completed packages for institution
        /// </summary>
        /// <param name="instituteId">Institution id</param>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetCompletedPackages(long instituteId)
        {
            return this._context.GetCompletedPackages(instituteId, 3L, 7L).ConvertTo<Schema.cicpackagehist, CICPackageHistList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return completed packages for System or institution. Institution is the session user's institution
        /// </summary>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetCompletedPackages()
        {
            return GetCompletedPackages(_session.User.InstitutionID);
        }

        /// <summary>
        /// Return pending packages by institution
        /// </summary>
        /// <param name="institution">Insitution</param>
        /// <returns>Cic package hist list</returns>
        public CICPackageHistList GetPendingPackagesForInstitution(long institution)
        {
            // Filters by institution whatever the system's institution level, unlike
            // GetPendingPackages.
            return _context.GetPendingPackages(institution, 3L, 7L).ConvertTo<Schema.cicpackagehist, CICPackageHistList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return an uploaded doc (an item) by the required item number
        /// </summary>
        /// <param name="itemnum">Required item number</param>
        /// <returns>Cic item x package</returns>
        public CICItemXPackage GetUploadedItem(long itemnum)
        {
            var uploadedItem = this._context.GetUploadedItem(itemnum);
            if (uploadedItem == null)
                return null;
            return uploadedItem.ConvertTo<Schema.cicitemxpackage, CICItemXPackage>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return an uploaded doc (an item) by the required item number and envelope id
        /// </summary>
        /// <param name="itemnum">Required item number</param>
        /// <returns>Cic item x package</returns>
        public CICItemXPackage GetUploadedItem(long itemnum, string envelopeid)
        {
            var uploadedItem = this._context.GetUploadedItem(itemnum, envelopeid);
            if (uploadedItem == null)
                return null;
            return uploadedItem.ConvertTo<Schema.cicitemxpackage, CICItemXPackage>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return a count of documents that are bound by a dsenvelopeid. 
        /// We have to count all the docs because documents may have already 
        /// been posted to an Institution table
        /// </summary>
        /// <param name="envelopeID">Required envelope</param>
        /// <returns>Returns the number of documents with the required envelope id</returns>
        public long DocumentsInEnvelope(string envelopeID)
        {
            // Returns the context's count unchanged; zero when no document carries the envelope
            // id.
            return this._context.DocumentsInEnvelope(envelopeID);
        }

        /// <summary>
        /// Get all the documents in an envelope
        /// </summary>
        /// <param name="envelopeID">Required envelope id</param>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetEnvelopeItems(string envelopeID)
        {
            return _context.GetEnvelopeItems(envelopeID).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return uploaded docs (items) that match the product release
        /// </summary>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetUploadedDocs()
        {
            // Not filtered by institution; the institution-aware overloads pass the same constants
            // plus an institution id.
            return _context.GetUploadedDocs(2L, 7L, 3L, 999L).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return uploaded docs (item) that match the product release and institution.
        /// This method is used for CIC Configuration Utility through Core API call as it contains parameter.
        /// NOTE: The product should use GetUploadedDocsInstitutionAware
        /// </summary>
        /// <param name="InstituteId">InstitutionId</param>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetUploadedDocsInstitutionAware(long InstituteId)
        {
            return _context.GetUploadedDocsInstitutionAware(InstituteId, 2L, 7L, 3L, 999L).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return uploaded docs (items) that match the product release and institution.
        /// </summary>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetUploadedDocsInstitutionAware()
        {
            return this.GetUploadedDocsInstitutionAware(this._session.User.InstitutionID);
        }

        /// <summary>
        /// Return completed docs (items) that match the product release
        /// </summary>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetCompletedDocsInstitutionAware(long InstituteId)
        {
            return this._context.GetCompletedDocsInstitutionAware(InstituteId, 2L, 5L, 2L).ConvertTo<Schema.cicitemxpackage, CICItemXPackageList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return completed docs (items) that match the product release
        /// </summary>
        /// <returns>Cic item x package list</returns>
        public CICItemXPackageList GetCompletedDocsInstitutionAware()
        {
            return this.GetCompletedDocsInstitutionAware(this._session.User.InstitutionID);
        }

        /// <summary>
        /// Update doc (item) status
        /// </summary>
        /// <param name="updateitem">Cic item x package</param>
        /// <returns>Update count as long</returns>
        public long UpdateDocStatus(CICItemXPackage updateitem)
        {
            // Converts the domain item back to its schema row before the update; the returned
            // count is passed through unchanged.
            var natural = updateitem.As<CICItemXPackage, Schema.cicitemxpackage>();
            return _context.UpdateDocStatus(natural);
        }

        /// <summary>
        /// Update a package. Always update errorcode, lastalivetime, status when updating package; no exceptions. 
        /// </summary>
        /// <param name="updatepackage">Cic package hist</param>
        /// <returns>Update count as long</returns>
        public long UpdatePackageStatus(CICPackageHist updatepackage)
        {
            // Converts back to the schema row; which columns are written is decided by the context
            // update.
            var natural = updatepackage.As<CICPackageHist, Schema.cicpackagehist>();
            return _context.UpdatePackageStatus(natural);
        }

        /// <summary>
        /// Retrieve CIC Config item matching the production release
        /// </summary>
        /// <returns>CIC Config settings row</returns>
        public CICConfigSettings GetCredentials(long versionid)
        {
            var cicconfigsettings = this._context.GetCredentials(versionid);
            if (cicconfigsettings == null)
                return null;
            return cicconfigsettings.ConvertTo<Schema.cicconfigsettings, CICConfigSettings>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Retrieve CIC Config item matching the production release and institution.
        /// </summary>
        /// <returns>CIC Config settings row</returns>
        public CICConfigSettings GetDSCredentials(long versionid, long InstituteId)
        {
            var cicconfigsettings = this._context.GetDSCredentials(versionid, InstituteId);
            if (cicconfigsettings == null)
                return null;
            return cicconfigsettings.ConvertTo<Schema.cicconfigsettings, CICConfigSettings>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Retrieve CIC Config item matching the production release and institution.
        /// </summary>
        /// <returns>CIC Config settings row</returns>
        public CICConfigSettings GetDSCredentials(long versionid)
        {
            return this.GetDSCredentials(versionid, this._session.User.InstitutionID);
        }

        public CICConfigSettingsList GetAllDSCredentials()
        {
            // The constant is passed to the context as a filter; the result is not restricted to
            // an institution.
            return _context.GetAllDSCredentials(2L).ConvertTo<Schema.cicconfigsettings, CICConfigSettingsList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Return CIC Doc Type config matching the item type number
        /// </summary>
        /// <param name="itemtypenum">Required item type number</param>
        /// <returns>CIC Document Type config row</returns>
        public CICDocTypeConfig GetCICDocTypeConfig(long itemtypenum)
        {
            var cicdoctypeconfig = this._context.GetCICDocTypeConfig(itemtypenum);
            if (cicdoctypeconfig == null)
                return null;
            return cicdoctypeconfig.ConvertTo<Schema.cicdoctypeconfig, CICDocTypeConfig>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// All Unrestritricted roles were selected during creation of Distributed Capture Profile
        /// </summary>
        /// <param name="templateid">Required production release</param>
        /// <returns>Template Role List</returns>
        public DSTemplateRoleList GetRolesForTemplate(string templateid)
        {
            // Converts template role rows to a domain list; an unknown template id yields whatever
            // the context returns for no rows.
            return _context.GetRolesForTemplate(templateid).ConvertTo<Schema.dstemplaterole, DSTemplateRoleList>(this._dataSourceName, this._session);
        }

        /// <summary>
        /// Inserts a new item into the [CICPackageHist] Table.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the operation if successful; otherwise <c>false</c>.
        /// </returns>
        public bool Insert(CICPackageHist cicPackage)
        {
            var natural = cicPackage.As<CICPackageHist, Schema.cicpackagehist>();
            return this._context.InsertCicPackageHist(natural);
        }

        public bool Insert(CICItemXPackage uploadedDoc)
        {
            var natural = uploadedDoc.As<CICItemXPackage, Schema.cicitemxpackage>();
            return this._context.InsertCicItemxPackage(natural);
        }

        public DSImporterSettings GetDSImporterSettings(long institution)
        {
            // Always returns null whatever the institution, so callers must handle null.
            return null;
        }
    }
}
