using System;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Core.HostedSigning.Data;
using Meldanix.Core.CIC;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
	public class CICDataAccess : DataAccessBase, ICICDataAccess
    {
        /// <summary>
        /// Each static query is built once and shared by all instances. A trailing Value is a
        /// placeholder filled by the arguments of each ExecuteListAs call, so the query objects
        /// hold no per-call state.
        /// </summary>
        private static IQuery _cicsigQuery =
            Select
                .From<cicsigconfig>()
                .Where
                .Column(cicsigconfig.Columns.ITEMTYPENUM)
                .Equals
                .Value
                .EndQuery;

        private static IQuery _cicpkghistQuery =
            Select
                .From<cicpackagehist>()
                .Where
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Lists every document row for one envelope. GetEnvelopeItems fills the placeholder with
        /// the envelope ID.
        /// </summary>
        private static IQuery _cicitemxpkgQuery =
            Select
                .From<cicitemxpackage>()
                .Where
                .Column(cicitemxpackage.Columns.CICPACKAGEID)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Filtered only by VERSIONID, so every institution's configuration row for that version is
        /// returned.
        /// </summary>
        private static IQuery _dsallcredsQuery =
            Select
                .From<cicconfigsettings>()
                .Where
                .Column(cicconfigsettings.Columns.VERSIONID)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Pending here means any status other than completed or voided, and only for the
        /// hosted-signing version. The single placeholder is matched against USERNUM, and callers
        /// pass an institution ID.
        /// </summary>
        private static IQuery _cicpendingpkgQuery =
            Select
                .From<cicpackagehist>()
                .Where
                .Column(cicpackagehist.Columns.USERNUM)
                .Equals
                .Value
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED)
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                .And
                .Column(cicpackagehist.Columns.VERSIONID)
                .Equals
                .ConstantValue((int)DocuSignConfigSData.HOSTED_SIGNING_VERSIONID)
                .EndQuery;

        private static IQuery _cicpendingpkgQueryNonInst =
            Select
                .From<cicpackagehist>()
                .Where
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .NotEquals.ConstantValue(3)
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                .And
                .Column(cicpackagehist.Columns.VERSIONID)
                .Equals
                .ConstantValue((int)DocuSignConfigSData.HOSTED_SIGNING_VERSIONID)
                .EndQuery;

        /// <summary>
        /// This query has no placeholder and no row cap. Every signature-service document not
        /// voided, completed or purged is returned, whatever its institution.
        /// </summary>
        private static IQuery _dsuploadeddocQuery =
            Select
                .From<cicitemxpackage>()
                .Where
                .Column(cicitemxpackage.Columns.VERSIONID)
                .Equals
                .ConstantValue(DocuSignConfigSData.eSigningServiceType.DOCUSIGN_SIGNATURE)
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS)
                .NotEquals
                .ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS)
                .NotEquals
                .ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED)
                .And
                .Column(cicitemxpackage.Columns.CICDOCSTATUS)
                .NotEquals
                .ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_PURGED)
                .EndQuery;

        private static IQuery _dscompletedQuery =
            Select
                .From<cicpackagehist>()
                .Where
                .Column(cicpackagehist.Columns.USERNUM)
                .Equals
                .Value
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .Equals
                .ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED)
                .And
                .Column(cicpackagehist.Columns.VERSIONID)
                .Equals
                .ConstantValue((int)DocuSignConfigSData.HOSTED_SIGNING_VERSIONID)
                .Or
                .Column(cicpackagehist.Columns.USERNUM)
                .Equals
                .Value
                .And
                .Column(cicpackagehist.Columns.CICPACKAGESTATUS)
                .Equals
                .ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                .And
                .Column(cicpackagehist.Columns.VERSIONID)
                .Equals
                .ConstantValue((int)DocuSignConfigSData.HOSTED_SIGNING_VERSIONID)
                .EndQuery;
        private const int DOCUSIGN_MAX_RESULTS_SET = 1000; // Any documents above this are not retrieved since processing cicitemxpackage above 1000 rows is very intensive

        /// <summary>
        /// This field is only set by the Session constructor. Built from a data source name, it
        /// stays null, and every method that reads _session.User or _session.DataSourceName throws
        /// NullReferenceException.
        /// </summary>
        private Session _session;
        private string _dataSourceName;

        public CICDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        /// <summary>
        /// Objects built here must not call the institution-aware, pending, completed or
        /// DS-credential methods, because those dereference _session.
        /// </summary>
        public CICDataAccess(string datasourcename)
            : base(datasourcename)
        {
            _dataSourceName = datasourcename;

        }

        /// <summary>
        /// The delete is keyed on ITEMNUM alone. If one item is linked to several envelopes, every
        /// one of its rows matches, not just the row for the envelope on the passed record.
        /// </summary>
        public bool DeleteItemEntry(CICItemXPackage item)
        {            
            var wc = new WhereClause();
            wc.Add(Schema.cicitemxpackage.Columns.ITEMNUM, item.itemnum);
            return NewDataOperation().Delete(item, wc);
        }

        /// <summary>
        /// Get all the uploaded documents based on a user id and a date range, the userid tell us who uploaded the docs and the date range tells us when
        /// This method specificially grabs CICITEMXPACKAGE records that have no more pending documents thus they are assumed as signed/completed
        /// </summary>
        /// <param name="fromDate">Filter for a start date, items uploaded on or after this date will be included</param>
        /// <param name="toDate">Filter for a end date, items uptoded on or before this date will be included</param>
        /// <returns></returns>
        public CICItemXPackageList GetCompletedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate)
        {
            // The placeholders are filled in the order they appear across the whole statement, and
            // this subquery holds all three. So the first argument given to ExecuteListAs is
            // matched against USERNUM, the second is the lower UPLOADDATE bound and the third the
            // upper bound. The outer query uses only constants, so it takes no arguments.
            var query =
                    Select
                        .Columns(
                        new DatabaseColumn[] { Schema.cicpackagehist.Columns.CICPACKAGEID })
                        .From<cicpackagehist>()
                        .Where.Column(cicpackagehist.Columns.USERNUM)
                        .Equals.Value
                        .And.Column(cicpackagehist.Columns.UPLOADDATE)
                        .GreaterThanEquals.Value
                        .And.Column(cicpackagehist.Columns.UPLOADDATE)
                        .LessThanEquals.Value.EndQuery;

            // At most DOCUSIGN_MAX_RESULTS_SET (1000) rows come back. When more documents match,
            // the rest are dropped without any signal to the caller, so a full list of exactly
            // 1000 may be incomplete.
            IQuery query1 = Select
                            .From<cicitemxpackage>()
                                .Where.MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                                .And.Column(cicitemxpackage.Columns.VERSIONID)
                                .Equals.ConstantValue(DocuSignConfigSData.eSigningServiceType.DOCUSIGN_SIGNATURE)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_CREATED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_NEW)
                                .And.Column(cicitemxpackage.Columns.CICPACKAGEID)
                                .InQuery(query).EndQuery;

            // Arguments must stay in the order of the Value placeholders: the InstitutionID value
            // is compared to USERNUM, then fromDate and toDate. Both date bounds are inclusive, so
            // with fromDate equal to toDate only rows carrying exactly that UPLOADDATE value
            // match. Swapping fromDate and toDate gives an empty list rather than an error.
            return query1.ExecuteListAs<CICItemXPackageList>(NewDataOperation(), _session.User.InstitutionID, fromDate, toDate);
        }
        /// <summary>
        /// Get all the uploaded documents based on a user id and a date range, the userid tell us who uploaded the docs and the date range tells us when
        /// This method specificially grabs CICITEMXPACKAGE records that are still pending, i.e. not voided, purged or completed
        /// </summary>
        /// <param name="fromDate">Filter for a start date, items uploaded on or after this date will be included</param>
        /// <param name="toDate">Filter for a end date, items uptoded on or before this date will be included</param>
        /// <returns></returns>
        public CICItemXPackageList GetUploadedDocsInDateRangeInstitutionAware(DateTime fromDate, DateTime toDate)
        {
            // Same subquery as in the completed-documents variant, with the same positional
            // argument order: USERNUM value, lower date, upper date.
            var query =
                    Select
                        .Columns(
                        new DatabaseColumn[] { Schema.cicpackagehist.Columns.CICPACKAGEID })
                        .From<cicpackagehist>()
                        .Where.Column(cicpackagehist.Columns.USERNUM)
                        .Equals.Value
                        .And.Column(cicpackagehist.Columns.UPLOADDATE)
                        .GreaterThanEquals.Value
                        .And.Column(cicpackagehist.Columns.UPLOADDATE)
                        .LessThanEquals.Value.EndQuery;


            // Only the status filter differs from the completed variant. Here voided, purged and
            // completed documents are removed, so only documents still awaiting signature remain.
            // Results are still capped at 1000 rows.
            IQuery query1 = Select
                            .From<cicitemxpackage>()
                                .Where.MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                                .And.Column(cicitemxpackage.Columns.VERSIONID)
                                .Equals.ConstantValue(DocuSignConfigSData.eSigningServiceType.DOCUSIGN_SIGNATURE)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_PURGED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED)
                                .And.Column(cicitemxpackage.Columns.CICPACKAGEID)
                                .InQuery(query).EndQuery;

            // Argument order must match the subquery placeholders: the value compared to USERNUM,
            // then fromDate, then toDate.
            return query1.ExecuteListAs<CICItemXPackageList>(NewDataOperation(), _session.User.InstitutionID, fromDate, toDate);
        }

        /// <summary>
        /// Query to retrieve System and DocuSign config data for a given itemtypenum, the query returns a list since a querystring can have the * wildcard
        /// </summary>
        /// <param name="itemtypenum"></param>
        /// <returns></returns>
        public CICSigConfigList GetSigConfigData(long itemtypenum)
        {
            // Returns a list because several configuration rows can match one item type.
            return _cicsigQuery.ExecuteListAs<CICSigConfigList>(NewDataOperation(), itemtypenum);
        }

        /// <summary>
        /// Entry in CIC package hist table given the CICPKGHISTNUM, this is what identifies the envelope in DocuSign
        /// </summary>
        /// <param name="cicpkghistnum"></param>
        /// <returns></returns>
        public CICPackageHist GetPackageHist(long cicpkghistnum)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicpackagehist.Columns.CICPKGHISTNUM, cicpkghistnum);
            // Looks up by the numeric history key. The string overload below looks up by envelope
            // ID.
            return NewDataOperation().Select<CICPackageHist>(wc);
        }

        /// <summary>
        /// Entry in CIC package hist table given the CICPACKAGEID, this is what identifies the envelope in DocuSign
        /// </summary>
        /// <param name="cicpackageid"></param>
        /// <returns></returns>
        public CICPackageHist GetPackageHist(string cicpackageid)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicpackagehist.Columns.CICPACKAGEID, cicpackageid);
            return NewDataOperation().Select<CICPackageHist>(wc);
        }

        /// <summary>
        /// Based on the envelope/package hist status return a list of CICPackageHist
        /// </summary>
        /// <param name="statusCode"></param>
        /// <returns></returns>
        public CICPackageHistList GetPackagesOfStatus(long statusCode)
        {
            return _cicpkghistQuery.ExecuteListAs<CICPackageHistList>(NewDataOperation(), statusCode);
        }

        /// <summary>
        /// Get all pending pacakges hist in a user's own institution
        /// </summary>
        /// <returns>list of pending packages in a user's institution</returns>
        public CICPackageHistList GetPendingPackages()
        {
            SystemProperties sp = SystemProperties.GetSystemProperties(_session.DataSourceName);
            // An InstitutionLevel of 2 or above makes the pending list filter by the user's
            // InstitutionID. Below 2 the list spans every user and institution.
            if (sp.InstitutionLevel >= Meldanix.InstitutionLevel.Level2)
                return _cicpendingpkgQuery.ExecuteListAs<CICPackageHistList>(NewDataOperation(), _session.User.InstitutionID);
            else
                return _cicpendingpkgQueryNonInst.ExecuteListAs<CICPackageHistList>(NewDataOperation()); // non-institution aware DB then every pending document is returned
        }

        /// <summary>
        /// Get a list of all packages whose status is complete for the given institution
        /// </summary>
        /// <returns></returns>
        public CICPackageHistList GetCompletedPackages()
        {
            // Both placeholders in _dscompletedQuery take the InstitutionID and are compared
            // to USERNUM.
            return _dscompletedQuery.ExecuteListAs<CICPackageHistList>(NewDataOperation(), _session.User.InstitutionID, _session.User.InstitutionID);
        }

        /// <summary>
        /// Get a list of pending packages ONLY for a desired user' instutition returned, used on utility configure screen
        /// </summary>
        /// <param name="institution"></param>
        /// <returns></returns>
        public CICPackageHistList GetPendingPackagesForInstitution(long institution)
        {
            // Uses the same query as the institution-aware branch of GetPendingPackages, but it
            // does not check InstitutionLevel. The list is filtered by whatever value is passed,
            // whatever the database's institution level.
            return _cicpendingpkgQuery.ExecuteListAs<CICPackageHistList>(NewDataOperation(), institution);
        }

        /// <summary>
        /// Fetch one CICItemXPackage record given a item num
        /// </summary>
        /// <param name="itemnum"></param>
        /// <returns></returns>
        public CICItemXPackage GetUploadedItem(long itemnum)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicitemxpackage.Columns.ITEMNUM, itemnum);
            return NewDataOperation().Select<CICItemXPackage>(wc);
        }

        /// <summary>
        /// Fetch uploaded item based on the OB item num and the envelope id
        /// </summary>
        /// <param name="itemnum"></param>
        /// <param name="envelopeid"></param>
        /// <returns></returns>
        public CICItemXPackage GetUploadedItem(long itemnum, string envelopeid)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicitemxpackage.Columns.ITEMNUM, itemnum);
            wc.Add(cicitemxpackage.Columns.CICPACKAGEID, envelopeid);
            // Both the item number and the envelope ID must match, so the same item in a different
            // envelope is not returned.
            return NewDataOperation().Select<CICItemXPackage>(wc);
        }
        /// <summary>
        /// Get a count of how many CICIteMXPackage records match a given envelope id
        /// </summary>
        /// <param name="envelopeID"></param>
        /// <returns></returns>
        public long DocumentsInEnvelope(string envelopeID)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicitemxpackage.Columns.CICPACKAGEID, envelopeID);
            // Counts rows rather than loading them. An unknown envelope ID gives 0, not an error.
            return NewDataOperation().SelectCount<CICItemXPackage>(wc);
        }

        public CICItemXPackageList GetEnvelopeItems(string envelopeID)
        {
            return _cicitemxpkgQuery.ExecuteListAs<CICItemXPackageList>(NewDataOperation(), envelopeID);
        }

        /// <summary>
        /// Get all uploaded docs without regard to hosted signing institutions
        /// </summary>
        /// <returns></returns>
        public CICItemXPackageList GetUploadedDocs()
        {
            // Unlike the institution-aware variants, this list is not limited to
            // DOCUSIGN_MAX_RESULTS_SET rows.
            return _dsuploadeddocQuery.ExecuteListAs<CICItemXPackageList>(NewDataOperation());
        }

        /// <summary>
        /// Get all uploaded documents that belong to the user's institution and have a pending signature
        /// </summary>
        /// <returns></returns>
        public CICItemXPackageList GetUploadedDocsInstitutionAware()
        {
            // The subquery selects package IDs whose USERNUM equals the one argument passed below.
            // Its result feeds the InQuery filter on CICPACKAGEID.
            var query =
                Select
                    .Columns(
                    new DatabaseColumn[] { Schema.cicpackagehist.Columns.CICPACKAGEID })
                    .From<cicpackagehist>()
                    .Where.Column(cicpackagehist.Columns.USERNUM)
                    .Equals.Value.EndQuery;

            // Limited to 1000 rows. Voided, purged and completed documents are excluded, so only
            // those still pending signature are listed.
            IQuery query1 = Select
                            .From<cicitemxpackage>()
                                .Where.MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                                .And.Column(cicitemxpackage.Columns.VERSIONID)
                                .Equals.ConstantValue(DocuSignConfigSData.eSigningServiceType.DOCUSIGN_SIGNATURE)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_VOIDED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_PURGED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_COMPLETED)
                                .And.Column(cicitemxpackage.Columns.CICPACKAGEID)
                                .InQuery(query).EndQuery;

            return query1.ExecuteListAs<CICItemXPackageList>(NewDataOperation(), _session.User.InstitutionID);
        }

        /// <summary>
        /// Get all uploaded documents that belong to the user's institution and have been signed/completed
        /// </summary>
        /// <returns></returns>
        public CICItemXPackageList GetCompletedDocsInstitutionAware()
        {
            // Same package-ID subquery as in GetUploadedDocsInstitutionAware. The only argument
            // passed is compared to USERNUM.
            var query =
                Select
                    .Columns(
                    new DatabaseColumn[] { Schema.cicpackagehist.Columns.CICPACKAGEID })
                    .From<cicpackagehist>()
                    .Where.Column(cicpackagehist.Columns.USERNUM)
                    .Equals.Value.EndQuery;

            // Documents that are neither created nor new are treated as completed here. Every
            // later status, including voided and purged, is therefore included.
            IQuery query1 = Select
                            .From<cicitemxpackage>()
                                .Where.MAXROWCOUNT(DOCUSIGN_MAX_RESULTS_SET)
                                .And.Column(cicitemxpackage.Columns.VERSIONID)
                                .Equals.ConstantValue(DocuSignConfigSData.eSigningServiceType.DOCUSIGN_SIGNATURE)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_CREATED)
                                .And.Column(cicitemxpackage.Columns.CICDOCSTATUS)
                                .NotEquals.ConstantValue(DocuSignConfigSData.eCICPackageStatus.DOCUSIGN_NEW)
                                .And.Column(cicitemxpackage.Columns.CICPACKAGEID)
                                .InQuery(query).EndQuery;

            return query1.ExecuteListAs<CICItemXPackageList>(NewDataOperation(), _session.User.InstitutionID);
        }
     
        /// <summary>
        /// Matches on ITEMNUM only, so every cicitemxpackage row for that item receives the same
        /// values. The return value is the count reported by the update and may be above 1.
        /// </summary>
        public long UpdateDocStatus(CICItemXPackage updateitem)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicitemxpackage.Columns.ITEMNUM, updateitem.itemnum);
            return NewDataOperation().Update(updateitem, wc);
        }

        /// <summary>
        /// Rows are matched by CICPACKAGEID, the envelope identifier, not by CICPKGHISTNUM. Every
        /// history row sharing that envelope ID is updated.
        /// </summary>
        public long UpdatePackageStatus(CICPackageHist updatepackage)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicpackagehist.Columns.CICPACKAGEID, updatepackage.cicpackageid);
            return NewDataOperation().Update(updatepackage, wc);
        }

        /// <summary>
        /// Returns Hosted signing configuration settings for a given version ID
        /// </summary>
        /// <param name="versionid"></param>
        /// <returns></returns>
        public CICConfigSettings GetCredentials(long versionid)
        {

            WhereClause wc = new WhereClause();
            wc.Add(cicconfigsettings.Columns.VERSIONID, versionid);
            return NewDataOperation().Select<CICConfigSettings>(wc);
        }

        /// <summary>
        /// Get DocuSign configuration data based on the version ID and the user's institution ID
        /// </summary>
        /// <param name="versionid"></param>
        /// <returns></returns>
        public CICConfigSettings GetDSCredentials(long versionid)
        {

            WhereClause wc = new WhereClause();
            wc.Add(cicconfigsettings.Columns.VERSIONID, versionid);
            // The user's InstitutionID is used as a second filter on the AUTHMETHOD column. A user
            // without a matching row gets nothing back even when the version exists.
            wc.Add(cicconfigsettings.Columns.AUTHMETHOD, _session.User.InstitutionID);
            return NewDataOperation().Select<CICConfigSettings>(wc);
        }

        public DSImporterSettings GetDSImporterSettings(long institution)
        {
            WhereClause wc = new WhereClause();
            wc.Add(dsimportersettings.Columns.INSTITUTION, institution);
            return NewDataOperation().Select<DSImporterSettings>(wc);
        }
        /// <summary>
        /// Get all DocuSign Configuration records
        /// </summary>
        /// <returns></returns>
        public CICConfigSettingsList GetAllDSCredentials()
        {
            // HOSTED_SIGNING_VERSIONID fills the VERSIONID placeholder, so only hosted-signing
            // credentials are listed.
            return _dsallcredsQuery.ExecuteListAs<CICConfigSettingsList>(NewDataOperation(), DocuSignConfigSData.HOSTED_SIGNING_VERSIONID);
        }

        /// <summary>
        /// Get document type specific information
        /// </summary>
        /// <param name="itemtypenum"></param>
        /// <returns></returns>
        public CICDocTypeConfig GetCICDocTypeConfig(long itemtypenum)
        {
            WhereClause wc = new WhereClause();
            wc.Add(cicdoctypeconfig.Columns.ITEMTYPENUM, itemtypenum);
            return NewDataOperation().Select<CICDocTypeConfig>(wc);
        }

        /// <summary>
        /// Get all roles configured for DocuSign per DocuSign Template
        /// </summary>
        /// <param name="templateid"></param>
        /// <returns></returns>
        public DSTemplateRoleList GetRolesForTemplate(string templateid)
        {
            WhereClause wc = new WhereClause();
            wc.Add(dstemplaterole.Columns.DSTEMPLATEID, templateid);
            // One template can have several roles, so a list is returned. An unknown template
            // gives whatever SelectList yields for no rows.
            return NewDataOperation().SelectList<DSTemplateRoleList>(wc);
        }

        /// <summary>
        /// These wrappers expose the base Insert methods through ICICDataAccess. Each insert runs
        /// on its own data operation.
        /// </summary>
        public bool Insert(CICPackageHist cicPackage)
        {
            return base.Insert(cicPackage);
        }

        public bool Insert(CICItemXPackage uploadedDoc)
        {
            return base.Insert(uploadedDoc);
        }
        /// <summary>
        /// Attaches the stored session to the session state. When the data-source-name constructor
        /// was used, the attached object is null.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }
    }
}
