/*
 * Provides typed database access for package-history, item-to-package, signature-config,
 * document-type-config, config-settings and template-role rows through one injected
 * DatabaseContext. Almost every query is built once as a static field, with Equals.Value or
 * NotEquals.Value placeholders. Each method passes its arguments to _context.Execute in the order
 * those placeholders appear, then maps each returned row with GetDataObject. The two update
 * methods differ because they build their query on each call around the object being saved.
 * Instances come from the Create overloads, and the injected context is the only per-instance
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{

    public class CICContext : ICICContext
    {
        /// <summary>
        /// Row cap applied through MAXROWCOUNT in the three institution-aware document queries; the
        /// other document queries have no cap.
        /// </summary>
        private const int DOCUSIGN_MAX_RESULTS_SET = 1000;
        /// <summary>
        /// Fixed version value baked into the pending and completed package queries as a
        /// ConstantValue, so those queries take no version argument from callers.
        /// </summary>
        private const int VERSIONID = 2;
        /// <summary>
        /// Status value excluded by _cicpendingpkgQueryNonInst, which has no placeholders and so
        /// takes no arguments at all.
        /// </summary>
        private const int CICPACKAGESTATUS = 3;             // For DocuSign


        #region QueryDefinitions
        /// <summary>
        /// Deletes every item-to-package row whose item number matches the single placeholder, so
        /// an item linked to several packages loses all its links.
        /// </summary>
        static IModifierQuery _deleteItemEntry
            = Delete<cicitemxpackage>
                .Where.Column(cicitemxpackage.Columns.ITEMNUM).Equals.Value
                .EndQuery;


        #region CIC

        // Data for CIC Document Automation for any document
        static IQuery _cicsigQuery
            = Select
            .From<cicsigconfig>()
            .Where.Column(cicsigconfig.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        #region CIC package

        /// <summary>
        /// Looks up a package-history row by its history number, for the long overload of
        /// GetPackageHist.
        /// </summary>
        static IQuery _getPackageHist
            = Select.From<cicpackagehist>()
            .Where.Column(cicpackagehist.Columns.CICPKGHISTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Looks up package-history rows by package id, for the string overload of GetPackageHist.
        /// </summary>
        static IQuery _cicpackagehist
            = Select.From<cicpackagehist>()
            .Where.Column(cicpackagehist.Columns.CICPACKAGEID).Equals.Value
            .EndQuery;


        /// <summary>
        /// Returns every package-history row with one given status, across all users and versions.
        /// </summary>
        static IQuery _cicpkghistQuery
            = Select
            .From<cicpackagehist>()
            .Where.Column(cicpackagehist.Columns.CICPACKAGESTATUS).Equals.Value
            .EndQuery;


        #endregion


        /// <summary>
        /// Placeholders bind in order as user, first excluded status, then second excluded status,
        /// while the version is fixed to VERSIONID.
        /// </summary>
        static IQuery _cicpendingpkgQuery
            = Select
                .From<cicpackagehist>()
                .Where
                    .Column(cicpackagehist.Columns.USERNUM).Equals.Value
                    .And
                    .Column(cicpackagehist.Columns.CICPACKAGESTATUS).NotEquals.Value
                    .And
                    .Column(cicpackagehist.Columns.CICPACKAGESTATUS).NotEquals.Value
                    .And
                    .Column(cicpackagehist.Columns.VERSIONID).Equals.ConstantValue(VERSIONID)
                .EndQuery;


        /// <summary>
        /// Same exclusion pattern across all users, but the excluded status is the constant
        /// CICPACKAGESTATUS instead of caller-supplied values.
        /// </summary>
        static IQuery _cicpendingpkgQueryNonInst
    = Select
        .From<cicpackagehist>()
        .Where
        .Column(cicpackagehist.Columns.CICPACKAGESTATUS).NotEquals.ConstantValue(CICPACKAGESTATUS)
        .And
        .Column(cicpackagehist.Columns.VERSIONID).Equals.ConstantValue(VERSIONID)
    .EndQuery;


        /// <summary>
        /// Written as two branches joined by Or, each repeating the user and the constant version.
        /// Under SQL's usual AND-before-OR precedence, each branch stands on its own. The four
        /// placeholders bind as user, status, user, status.
        /// </summary>
        static IQuery _dscompletedQuery
        = Select
            .From<cicpackagehist>()
            .Where
                .Column(cicpackagehist.Columns.USERNUM).Equals.Value
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS).Equals.Value
                .And
                .Column(cicpackagehist.Columns.VERSIONID).Equals.ConstantValue(VERSIONID)
                .Or
                .Column(cicpackagehist.Columns.USERNUM).Equals.Value
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS).Equals.Value
                .And
                .Column(cicpackagehist.Columns.VERSIONID).Equals.ConstantValue(VERSIONID)
            .EndQuery;


        /// <summary>
        /// Subquery yielding package ids for one user uploaded between two dates, both bounds
        /// inclusive; its placeholders bind as user, from date, to date.
        /// </summary>
        static ISubQuery _subQuery
    = Select
.Columns(cicpackagehist.Columns.CICPACKAGEID)
.From<cicpackagehist>()
.Where
.Column(cicpackagehist.Columns.USERNUM).Equals.Value
.And
.Column(cicpackagehist.Columns.UPLOADDATE).GreaterThanEquals.Value
.And
.Column(cicpackagehist.Columns.UPLOADDATE).LessThanEquals.Value
.EndQuery;

        /// <summary>
        /// Outer placeholders come before the subquery's, so the binding order is version, two
        /// excluded document statuses, then user, from date and to date.
        /// </summary>
        static IQuery _dscompletedDocInstAware
            = Select
             .From<cicitemxpackage>()
             .Where
                 .MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                 .And
                 .Column(cicitemxpackage.Columns.VERSIONID).Equals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICPACKAGEID).InQuery(_subQuery)
             .EndQuery;

        /// <summary>
        /// Same filters as _subQuery, held in its own field for _dsuploadeddocInstAware.
        /// </summary>
        static ISubQuery _subQueries
= Select
.Columns(cicpackagehist.Columns.CICPACKAGEID)
.From<cicpackagehist>()
.Where
.Column(cicpackagehist.Columns.USERNUM).Equals.Value
.And
.Column(cicpackagehist.Columns.UPLOADDATE).GreaterThanEquals.Value
.And
.Column(cicpackagehist.Columns.UPLOADDATE).LessThanEquals.Value
.EndQuery;

        /// <summary>
        /// Like _dscompletedDocInstAware but it excludes three document statuses, so it takes seven
        /// arguments: version, three statuses, user, from date, to date.
        /// </summary>
        static IQuery _dsuploadeddocInstAware
    = Select
                     .From<cicitemxpackage>()
                     .Where
                        .MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                        .And
                        .Column(cicitemxpackage.Columns.VERSIONID).Equals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICPACKAGEID).InQuery(_subQueries)
                     .EndQuery;

        /// <summary>
        /// Matches on item number only, so an item present in several packages yields several rows.
        /// </summary>
        static IQuery _getUploadedItem
            = Select.From<cicitemxpackage>()
            .Where.Column(cicitemxpackage.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Narrows the item-number match to a single package, binding item number first and package
        /// id second.
        /// </summary>
        static IQuery _getUploadItem
= Select.From<cicitemxpackage>()
    .Where.Column(cicitemxpackage.Columns.ITEMNUM).Equals.Value
        .And.Column(cicitemxpackage.Columns.CICPACKAGEID).Equals.Value
    .EndQuery;

        /// <summary>
        /// Counts the item rows in one package; the result comes back as a single row read through
        /// GetSqlCount.
        /// </summary>
        static IQuery _documentsInEnvelope
        = Select
                .Columns(cicitemxpackage.Columns.CICPACKAGEID.SQLCountOf())
                .From<cicitemxpackage>()
                .Where
                    .Column(cicitemxpackage.Columns.CICPACKAGEID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all item rows belonging to one package id, with no status or version filter.
        /// </summary>
        static IQuery _cicitemxpkgQuery
            = Select
            .From<cicitemxpackage>()
            .Where.Column(cicitemxpackage.Columns.CICPACKAGEID).Equals.Value
            .EndQuery;


        /// <summary>
        /// No row cap and no user filter; the placeholders bind as version followed by three
        /// excluded document statuses.
        /// </summary>
        static IQuery _dsuploadeddocQuery
        = Select
            .From<cicitemxpackage>()
            .Where
                .Column(cicitemxpackage.Columns.VERSIONID).Equals.Value
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
            .EndQuery;


        /// <summary>
        /// Subquery yielding every package id for one user, with no date restriction.
        /// </summary>
        static ISubQuery _subQueryInstAware
    = Select
.Columns(cicpackagehist.Columns.CICPACKAGEID)
.From<cicpackagehist>()
.Where
.Column(cicpackagehist.Columns.USERNUM).Equals.Value
.EndQuery;


        /// <summary>
        /// Capped at DOCUSIGN_MAX_RESULTS_SET rows, this query binds version, three excluded
        /// statuses, and then the user in the subquery.
        /// </summary>
        static IQuery _dsuploadeddocInstAwar
     = Select
                     .From<cicitemxpackage>()
                     .Where
                        .MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                        .And
                        .Column(cicitemxpackage.Columns.VERSIONID).Equals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                        .And
                        .Column(cicitemxpackage.Columns.CICPACKAGEID).InQuery(_subQueryInstAware)
                     .EndQuery;

        /// <summary>
        /// Same filter as _subQueryInstAware, held separately for _dscompletedDocInstAwar.
        /// </summary>
        static ISubQuery _subQueryDocInstAwar
   = Select
.Columns(cicpackagehist.Columns.CICPACKAGEID)
.From<cicpackagehist>()
.Where
.Column(cicpackagehist.Columns.USERNUM).Equals.Value
.EndQuery;

        /// <summary>
        /// Two excluded statuses instead of three, so it takes four arguments: version, two
        /// statuses, then user.
        /// </summary>
        static IQuery _dscompletedDocInstAwar
            = Select
             .From<cicitemxpackage>()
             .Where
                 .MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                 .And
                 .Column(cicitemxpackage.Columns.VERSIONID).Equals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICDOCSTATUS).NotEquals.Value
                 .And
                 .Column(cicitemxpackage.Columns.CICPACKAGEID).InQuery(_subQueryDocInstAwar)
             .EndQuery;

        #endregion

        /// <summary>
        /// Matches both version and auth method; GetDSCredentials passes its InstituteId argument
        /// as the auth-method value.
        /// </summary>
        static IQuery _getDSCredentials
            = Select
            .From<cicconfigsettings>()
            .Where.Column(cicconfigsettings.Columns.VERSIONID).Equals.Value
            .And.Column(cicconfigsettings.Columns.AUTHMETHOD).Equals.Value
            .EndQuery;          // For DS


        /// <summary>
        /// Same filter as _dsallcredsQuery; GetCredentials keeps only the first row while
        /// GetAllDSCredentials returns them all.
        /// </summary>
        static IQuery _getCredentials
= Select
.From<cicconfigsettings>()
.Where.Column(cicconfigsettings.Columns.VERSIONID).Equals.Value
.EndQuery;

        static IQuery _dsallcredsQuery
            = Select
            .From<cicconfigsettings>()
            .Where.Column(cicconfigsettings.Columns.VERSIONID).Equals.Value
            .EndQuery;          // For DS


        /// <summary>
        /// Selects document-type configuration by item type number.
        /// </summary>
        static IQuery _getCICDocTypeConfig
            = Select
            .From<cicdoctypeconfig>()
            .Where.Column(cicdoctypeconfig.Columns.ITEMTYPENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects every role row attached to one template id.
        /// </summary>
        static IQuery _getRolesForTemplate
            = Select
            .From<dstemplaterole>()
            .Where.Column(dstemplaterole.Columns.DSTEMPLATEID).Equals.Value
            .EndQuery;
        #endregion

        #region Fields & Constructors
        /// <summary>
        /// Every query in this class runs through this context.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// Internal, so code outside the assembly has to go through Create.
        /// </summary>
        internal CICContext(DatabaseContext context)
        {
            _context = context;
        }
        #endregion

        #region Construction
        public static ICICContext Create(string dataSourceName)
        {
            // Builds a fresh DatabaseContext from the data-source name and hands it to the other
            // overload.
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICICContext Create(DatabaseContext context)
        {
            return new CICContext(context);
        }
        #endregion
        #region TimerUpdates/Removal
        public long DeleteItemEntry(long item)
        {
            // Returns the long result of Execute unchanged.
            return _context.Execute(_deleteItemEntry, item);
        }

        public IEnumerable<cicitemxpackage> GetCompletedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate, long instituteId, long versionId, long cicdocstatus, long cicDocStatus)
        {
            // The two status parameters differ only in letter case and bind, in that order, to the
            // two NotEquals placeholders. instituteId fills the subquery's user placeholder,
            // followed by the date bounds.
            return _context.Execute(_dscompletedDocInstAware, versionId, cicdocstatus, cicDocStatus, instituteId, fromDate, toDate).Select(x => x.GetDataObject<cicitemxpackage>());
        }

        public IEnumerable<cicitemxpackage> GetUploadedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate, long instituteId, long docusign, long docusignvoided, long docusigncompleted, long docusignpurged)
        {
            // Argument order follows the placeholders: version, three excluded statuses, then user
            // and date range from _subQueries.
            return _context.Execute(_dsuploadeddocInstAware, docusign, docusignvoided, docusigncompleted, docusignpurged, instituteId, fromDate, toDate).Select(x => x.GetDataObject<cicitemxpackage>());
        }
        #endregion
        #region RService-Getters
        /// <summary>
        /// Returns list of signature configuration data
        /// </summary>
        /// <param name="itemtypenum"></param>
        /// <returns></returns>
        public IEnumerable<cicsigconfig> GetSigConfigData(long itemtypenum)
        {
            // Mapping through Select is deferred, so each row is converted only when the caller
            // enumerates the result.
            return _context.Execute(_cicsigQuery, itemtypenum).Select(x => x.GetDataObject<cicsigconfig>());
        }


        /// <summary>
        /// Returns entry for the serviceID in package table.
        /// </summary>
        /// <param name="cicpkghistnum"></param>
        /// <returns></returns>
        public cicpackagehist GetPackageHist(long cicpkghistnum)
        {
            // FirstOrDefault gives null when no row has that history number.
            return _context.Execute(_getPackageHist, cicpkghistnum).Select(x => x.GetDataObject<cicpackagehist>()).FirstOrDefault();
        }

        /// <summary>
        /// Returns entry for the serviceID in package table.
        /// </summary>
        /// <param name="cicpackageid"></param>
        /// <returns></returns>
        public cicpackagehist GetPackageHist(string cicpackageid)
        {
            // When several rows share the package id, only the first returned row is kept.
            return _context.Execute(_cicpackagehist, cicpackageid).Select(x => x.GetDataObject<cicpackagehist>()).FirstOrDefault();
        }

        /// <summary>
        /// Returns list of packages in package table with given status
        /// </summary>
        /// <param name="statusCode">
        /// Status code to select the packages
        /// </param>
        /// <returns></returns>
        public IEnumerable<cicpackagehist> GetPackagesOfStatus(long statusCode)
        {
            // Results are unfiltered by user or version.
            return _context.Execute(_cicpkghistQuery, statusCode).Select(x => x.GetDataObject<cicpackagehist>());
        }

        /// <summary>
        /// Returns list of packages from package table that are still in progress.
        /// </summary>
        /// <param name="instituteId"></param>
        /// <param name="docusig"></param>
        /// <param name="docusigvoided"></param>
        /// <returns></returns>
        public IEnumerable<cicpackagehist> GetPendingPackages(long instituteId, long docusig, long docusigvoided)
        {
            // instituteId fills the USERNUM placeholder, and docusig and docusigvoided are the two
            // statuses to exclude.
            return _context.Execute(_cicpendingpkgQuery, instituteId, docusig, docusigvoided).Select(x => x.GetDataObject<cicpackagehist>());
        }

        public IEnumerable<cicpackagehist> GetPendingPackagesNonInst()
        {
            // Pending means any status except CICPACKAGESTATUS at the fixed version, for every
            // user.
            return _context.Execute(_cicpendingpkgQueryNonInst).Select(x => x.GetDataObject<cicpackagehist>());
        }

        /// <summary>
        /// Returns list of packages from package table that are completed.
        /// </summary>
        /// <param name="instituteId"></param>
        /// <param name="docusig"></param>
        /// <param name="docusigvoided"></param>
        /// <returns></returns>
        public IEnumerable<cicpackagehist> GetCompletedPackages(long instituteId, long docusig, long docusigvoided)
        {
            // Parameters go in placeholder order: user and first status value, then user and
            // second status value, each compared for equality.
            return _context.Execute(_dscompletedQuery, instituteId, docusig, instituteId, docusigvoided).Select(x => x.GetDataObject<cicpackagehist>());
        }

        public cicitemxpackage GetUploadedItem(long itemnum)
        {
            // Keeps only the first row, which may belong to any package containing the item; use
            // the two-argument overload to pick a specific package.
            return _context.Execute(_getUploadedItem, itemnum).Select(x => x.GetDataObject<cicitemxpackage>()).FirstOrDefault();
        }

        /// <summary>
        /// Gets uploaded Item for a given itemnum and envelopeID
        /// </summary>
        /// <param name="itemnum"></param>
        /// <param name="envelopeid"></param>
        /// <returns></returns>
        public cicitemxpackage GetUploadedItem(long itemnum, string envelopeid)
        {
            // envelopeid binds to the package-id placeholder, so the lookup is limited to that
            // package.
            return _context.Execute(_getUploadItem, itemnum, envelopeid).Select(x => x.GetDataObject<cicitemxpackage>()).FirstOrDefault();
        }

        public long DocumentsInEnvelope(string envelopeID)
        {
            // Reads the count column from the single aggregate row and unwraps it through Value.
            return _context.Execute(_documentsInEnvelope, envelopeID).FirstOrDefault().GetSqlCount(cicitemxpackage.Columns.CICPACKAGEID).Value;
        }


        public IEnumerable<cicitemxpackage> GetEnvelopeItems(string envelopeID)
        {
            // envelopeID is matched against the package-id column.
            return _context.Execute(_cicitemxpkgQuery, envelopeID).Select(x => x.GetDataObject<cicitemxpackage>());
        }

        public IEnumerable<cicitemxpackage> GetUploadedDocs(long docusign, long docusignvoided, long docusigncompleted, long docusignpurged)
        {
            // Returns matches for all users with no row cap, unlike the institution-aware
            // variants.
            return _context.Execute(_dsuploadeddocQuery, docusign, docusignvoided, docusigncompleted, docusignpurged).Select(x => x.GetDataObject<cicitemxpackage>());
        }

        public IEnumerable<cicitemxpackage> GetUploadedDocsInstitutionAware(long institutionId, long docusign, long docusignvoided, long docusigncompleted, long docusignpurged)
        {
            // institutionId is passed last here, because its placeholder sits in the subquery after
            // the outer filters. The binding order comes from the query builder, so keep this
            // argument order in step with the one the builder produces.
            return _context.Execute(_dsuploadeddocInstAwar, docusign, docusignvoided, docusigncompleted, docusignpurged, institutionId).Select(x => x.GetDataObject<cicitemxpackage>());
        }


        public IEnumerable<cicitemxpackage> GetCompletedDocsInstitutionAware(long institutionId, long docusign, long docusigncreated, long docusignnew)
        {
            // Argument order is version, two excluded statuses, and then institutionId for the
            // subquery's user placeholder.
            return _context.Execute(_dscompletedDocInstAwar, docusign, docusigncreated, docusignnew, institutionId).Select(x => x.GetDataObject<cicitemxpackage>());
        }
        #endregion
        #region RService-Update
        public long UpdateDocStatus(cicitemxpackage updateitem)
        {
            // Built on each call because DataObject embeds this object's values in the SET clause.
            // The only placeholder is the item number in the Where clause.
            IModifierQuery updateServiceDef
            = Update<cicitemxpackage>
            .Set.DataObject(updateitem)
                .Where.Column(cicitemxpackage.Columns.ITEMNUM).Equals.Value
            .EndQuery;
            // Every row with this item number is overwritten with the object's values.
            return _context.Execute(updateServiceDef, updateitem.itemnum);
        }

        public long UpdatePackageStatus(cicpackagehist updatepackage)
        {
            // Built per call around the package object. Rows are matched by package id, so all
            // history rows sharing that id receive the same values.
            IModifierQuery updateServiceDef
            = Update<cicpackagehist>
            .Set.DataObject(updatepackage)
                .Where.Column(cicpackagehist.Columns.CICPACKAGEID).Equals.Value
            .EndQuery;
            // The package id taken from the object itself is what selects the rows to update.
            return _context.Execute(updateServiceDef, updatepackage.cicpackageid);
        }


        #endregion

        #region SignalRDocSubmitter
        public cicconfigsettings GetCredentials(long versionid)
        {
            // Returns null when no settings row exists for the version.
            return _context.Execute(_getCredentials, versionid).Select(x => x.GetDataObject<cicconfigsettings>()).FirstOrDefault();
        }
        /// <summary>
        /// gets credentials from Db for given InstituteId
        /// </summary>
        /// <param name="versionid"></param>
        /// <param name="InstituteId"></param>
        /// <returns></returns>
        public cicconfigsettings GetDSCredentials(long versionid, long InstituteId)
        {
            // InstituteId is bound to the auth-method column placeholder, after versionid.
            return _context.Execute(_getDSCredentials, versionid, InstituteId).Select(x => x.GetDataObject<cicconfigsettings>()).FirstOrDefault();
        }

        public IEnumerable<cicconfigsettings> GetAllDSCredentials(long versionId)
        {
            // Returns every settings row for the version, without narrowing by auth method.
            return _context.Execute(_dsallcredsQuery, versionId).Select(x => x.GetDataObject<cicconfigsettings>());
        }

        /// <summary>
        /// Gets CICDoctypeConfig data for given itemtypenum
        /// </summary>
        /// <param name="itemtypenum"></param>
        /// <returns></returns>
        public cicdoctypeconfig GetCICDocTypeConfig(long itemtypenum)
        {
            // Keeps the first matching row, or null when the item type has no configuration.
            return _context.Execute(_getCICDocTypeConfig, itemtypenum).Select(x => x.GetDataObject<cicdoctypeconfig>()).FirstOrDefault();
        }

        public IEnumerable<dstemplaterole> GetRolesForTemplate(string templateid)
        {
            // templateid is matched against the template-id column of the role table.
            return _context.Execute(_getRolesForTemplate, templateid).Select(x => x.GetDataObject<dstemplaterole>());
        }

        public bool InsertCicPackageHist(cicpackagehist cph)
        {
            // Returns the boolean that Insert reports, passing false as its second argument.
            return _context.Insert<cicpackagehist>(cph, false);
        }

        public bool InsertCicItemxPackage(cicitemxpackage cip)
        {
            // Same insert call as InsertCicPackageHist, applied to the item-to-package table.
            return _context.Insert<cicitemxpackage>(cip, false);
        }
        #endregion
    }
}
