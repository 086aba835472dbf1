/*
 * Looks up medical-records data for one data source through static query objects that are built
 * once per type and filled with positional values. Each public-facing method opens a new data
 * operation and passes its arguments in the order the query's `.Value` placeholders appear. The
 * results become domain objects tied to `_dataSource`: physicians, orphan documents, document type
 * lists and consulting-physician access lists. Only the session-based constructor sets `_session`,
 * and that session is what `OnSessionAttach` hands on and what `GetChartlessDocument` gives each
 * orphan document.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Interfaces;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using UserType = Meldanix.UserType;

namespace Meldanix.Core.MedicalRecords.Data;

internal class DataAccess : DataAccessBase
{
    /// <summary>
    /// Stays null when the instance is built from a data source name alone, so `OnSessionAttach`
    /// does nothing and `GetChartlessDocument` passes null to `OrphanDocument`.
    /// </summary>
    private Session _session;

    /// <summary>
    /// Given to every `Physician` built here and to the document type and group lookups, so all
    /// results stay bound to the same data source.
    /// </summary>
    private string _dataSource = string.Empty;

    /// <summary>
    /// Takes one value, the document's ITEMNUM; the join to itemdata supplies the item name and
    /// type alongside the chartless record.
    /// </summary>
    private static IQuery _getChartlessDocumentForDocumentIDQuery = Select.Columns(itemdata.Columns.ITEMNUM, itemdata.Columns.ITEMNAME, itemdata.Columns.ITEMTYPENUM, chartlessdocs.Columns.All)
                                                                          .From<chartlessdocs>()
                                                                          .InnerJoin<itemdata>()
                                                                          .On.Column(chartlessdocs.Columns.ITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
                                                                          .Where.Column(chartlessdocs.Columns.ITEMNUM).Equals.Value
                                                                          .EndQuery;

    /// <summary>
    /// Each of the four consulting-access queries takes the cutoff time as its first value and
    /// keeps rows whose ACCESSEXPIREDATE is on or after it, so only grants still in force at call
    /// time are returned.
    /// </summary>
    private static IQuery _getConsultingPhysicianAccessListQuery = Select.From<consltphysacc>()
                                                                        .Where.Column(consltphysacc.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                                                                        .EndQuery;

    /// <summary>
    /// Values go in the order cutoff time, physician number, chart number, which the first branch
    /// of `GetConsultingPhysicianAccessList` follows.
    /// </summary>
    private static IQuery _getConsultingPhysicianAccessListWithPhysicianIDAndChartIDQuery =
        Select.From<consltphysacc>()
              .Where.Column(consltphysacc.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
              .And.Column(consltphysacc.Columns.CONSULTPHYSNUM).Equals.Value
              .And.Column(consltphysacc.Columns.CHTNUM).Equals.Value
              .EndQuery;

    private static IQuery _getConsultingPhysicianAccessListWithPhysicianIDQuery = Select.From<consltphysacc>()
                                                                                        .Where.Column(consltphysacc.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                                                                                        .And.Column(consltphysacc.Columns.CONSULTPHYSNUM).Equals.Value
                                                                                        .EndQuery;

    private static IQuery _getConsultingPhysicianAccessListWithChartIDQuery = Select.From<consltphysacc>()
                                                                                    .Where.Column(consltphysacc.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value
                                                                                    .And.Column(consltphysacc.Columns.CHTNUM).Equals.Value
                                                                                    .EndQuery;

    /// <summary>
    /// USERNAME is compared for exact equality, so `GetPhysicianByUserName` uppercases its input
    /// first; utility-type accounts never match.
    /// </summary>
    private static IQuery _getPhysicianByUserNameQuery = Select.From<physicianinfo>()
                                                               .InnerJoin<useraccount>()
                                                               .On.Column(useraccount.Columns.USERNUM).Equals.Column(physicianinfo.Columns.USERNUM)
                                                               .Where.Column(useraccount.Columns.USERNAME).Equals.Value
                                                               .And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Utility)
                                                               .EndQuery;

    /// <summary>
    /// Keeps only physicians whose account has DISABLELOGIN false and fetches just five
    /// physicianinfo columns, so physicians mapped from it carry only those fields.
    /// </summary>
    private static IQuery _getActivePhysicians = Select.Columns(physicianinfo.Columns.USERNUM, physicianinfo.Columns.FULLPHYSNAME, physicianinfo.Columns.PHYSNUMBER,
                                                                 physicianinfo.Columns.PROVSPECIALTYNUM, physicianinfo.Columns.SIGNPHYSNAME)
                                                       .From<physicianinfo>()
                                                       .InnerJoin<useraccount>()
                                                       .On.Column(physicianinfo.Columns.USERNUM).Equals
                                                       .Column(useraccount.Columns.USERNUM)
                                                       .Where.Column(useraccount.Columns.DISABLELOGIN).Equals.ConstantValue(false)
                                                       .OrderAscendingBy.Column(physicianinfo.Columns.FULLPHYSNAME)
                                                       .EndQuery;

    /// <summary>
    /// Distinct is needed because a physician in several user groups linked to the same facility
    /// would otherwise come back once per group. Nothing joins useraccount, so login state does not
    /// filter the result.
    /// </summary>
    private static IQuery _physicianFacilityQuery = Select.Distinct.Columns(physicianinfo.Columns.USERNUM, physicianinfo.Columns.FULLPHYSNAME, physicianinfo.Columns.PHYSNUMBER,
                                                                             physicianinfo.Columns.PROVSPECIALTYNUM, physicianinfo.Columns.SIGNPHYSNAME)
                                                          .From<physicianinfo>()
                                                          .InnerJoin<userxusergroup>().On.Column(physicianinfo.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
                                                          .InnerJoin<usergfacility>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergfacility.Columns.USERGROUPNUM)
                                                          .Where.Column(usergfacility.Columns.FACILITYNUM).Equals.Value
                                                          .OrderAscendingBy.Column(physicianinfo.Columns.FULLPHYSNAME)
                                                          .EndQuery;

    /// <summary>
    /// Values in order: deficiency type, a RESASSIGNEDNUM lower bound (strictly greater), then two
    /// status values that match as alternatives inside the scope. Distinct collapses a resident
    /// with several matching deficiencies into one row.
    /// </summary>
    private static IQuery _getResidentsWithTranscriptionsQuery =
        Select.Distinct.From<physicianinfo>()
              .InnerJoin<docdeficiency>()
              .On.Column(docdeficiency.Columns.RESASSIGNEDNUM).Equals.Column(physicianinfo.Columns.USERNUM)
              .Where.Column(docdeficiency.Columns.DFCYTYPE).Equals.Value
              .And.Column(docdeficiency.Columns.RESASSIGNEDNUM).GreaterThan.Value
              .And.BeginScope.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
              .Or.Column(docdeficiency.Columns.DFCYSTATUS).Equals.Value
              .EndScope
              .OrderAscendingBy.Column(physicianinfo.Columns.FULLPHYSNAME)
              .EndQuery;

    /// <summary>
    /// Values in order: the UI preference number, then two FLAGS values of which either one
    /// matches.
    /// </summary>
    private static IQuery _getDocumentTypesForOtherUITabQuery =
        Select.From<tabxitemtype>()
              .InnerJoin<uitab>()
              .On.Column(uitab.Columns.TABNUM).Equals.Column(tabxitemtype.Columns.TABNUM)
              .Where.Column(uitab.Columns.UIPREFNUM).Equals.Value
              .And.BeginScope.Column(uitab.Columns.FLAGS).Equals.Value
              .Or.Column(uitab.Columns.FLAGS).Equals.Value
              .EndScope
              .EndQuery;

    /// <summary>
    /// Has no placeholders and returns every non-utility physician with both full records, ordered
    /// by full name.
    /// </summary>
    private static IQuery _getPhysiciansWithUserAccountInfoQuery =
        Select.Columns(useraccount.Columns.All, physicianinfo.Columns.All)
              .From<physicianinfo>()
              .InnerJoin<useraccount>()
              .On.Column(physicianinfo.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
              .Where.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Utility)
              .OrderAscendingBy.Column(physicianinfo.Columns.FULLPHYSNAME)
              .EndQuery;

    private static IQuery _getPhysicianByUserIDWithAccountInfoQuery =
        Select.Columns(useraccount.Columns.All, physicianinfo.Columns.All)
              .From<physicianinfo>()
              .InnerJoin<useraccount>()
              .On.Column(physicianinfo.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
              .Where.Column(physicianinfo.Columns.USERNUM).Equals.Value
              .And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Utility)
              .EndQuery;

    private static IQuery _getPhysicianByPhysicianIDQuery =
        Select.Columns(useraccount.Columns.All, physicianinfo.Columns.All)
              .From<physicianinfo>()
              .InnerJoin<useraccount>()
              .On.Column(physicianinfo.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
              .Where.Column(physicianinfo.Columns.PHYSNUMBER).Equals.Value
              .And.Column(useraccount.Columns.USERTYPE).NotEquals.ConstantValue(UserType.Utility)
              .EndQuery;

    /// <summary>
    /// Same facility path and Distinct as `_physicianFacilityQuery`, plus a join to useraccount so
    /// login and license columns come back with each physician.
    /// </summary>
    private static IQuery _physicianFacilityWithUserAccountInfoQuery =
        Select.Distinct.Columns(useraccount.Columns.DISABLELOGIN, useraccount.Columns.LICENSEFLAG, useraccount.Columns.LICENSEFLAG2, useraccount.Columns.USERPREF3,
                                 physicianinfo.Columns.USERNUM, physicianinfo.Columns.FULLPHYSNAME, physicianinfo.Columns.PHYSNUMBER, physicianinfo.Columns.PROVSPECIALTYNUM,
                                 physicianinfo.Columns.SIGNPHYSNAME)
              .From<physicianinfo>()
              .InnerJoin<useraccount>().On.Column(physicianinfo.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
              .InnerJoin<userxusergroup>().On.Column(useraccount.Columns.USERNUM).Equals.Column(userxusergroup.Columns.USERNUM)
              .InnerJoin<usergfacility>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(usergfacility.Columns.USERGROUPNUM)
              .Where.Column(usergfacility.Columns.FACILITYNUM).Equals.Value
              .OrderAscendingBy.Column(physicianinfo.Columns.FULLPHYSNAME)
              .EndQuery;

    public DataAccess(string datasourceName): base(datasourceName)
    {
        _dataSource = datasourceName;
    }

    public DataAccess(Session session) : base(session.DataSourceName)
    {
        _session    = session;
        _dataSource = session.DataSourceName;
    }

    /// <summary>
    /// Puts this instance's session onto the session state only when one was supplied; the
    /// name-only constructor leaves the state unchanged.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
        if (_session != null)
        {
            obj.SessionObject = _session;
        }
    }

    #region document type queries

    internal DocumentTypeList GetDocTypesForOtherUITab(long uiprefID)
    {
        // The two trailing arguments fill the two FLAGS placeholders, so tabs with either flag
        // value are matched for this UI preference.
        var result = _getDocumentTypesForOtherUITabQuery.ExecuteList(NewDataOperation(), uiprefID, 0, 16);
        // Collects the item type numbers mapped to the matched tabs; these types are left out of
        // the result.
        var itemTypesNotToInclude = new HashSet<long>();
        foreach (var ado in result)
        {
            if(!itemTypesNotToInclude.Contains(ado.GetDataObject<tabxitemtype>().itemtypenum))
            {
                itemTypesNotToInclude.Add(ado.GetDataObject<tabxitemtype>().itemtypenum);
            }
        }

        var documentTypes = new DocumentTypeList();

        // Loaded once so each document type below can be resolved to its group with `Find` instead
        // of a query per type.
        var documentTypeGroups = DocumentTypeGroup.GetDocumentTypeGroups(_dataSource);

        foreach(var mrDocType in DocumentType.GetDocumentTypes(_dataSource))
        {
            var foundDocTypeGroup = documentTypeGroups.Find(mrDocType.DocumentTypeGroupID);
            // A type is kept only when its group exists, that group is a medical-records group and
            // the type is not excluded. For example, a type whose group ID has no match in the
            // list is dropped.
            if(foundDocTypeGroup != null && foundDocTypeGroup.IsMedicalRecordsType() && !itemTypesNotToInclude.Contains(mrDocType.ID))
            {
                documentTypes.Add(mrDocType);
            }
        }

        // Sorting by ID makes the order independent of the order in which `GetDocumentTypes`
        // yields the types.
        documentTypes.SortByID();
        return documentTypes;
    }
    #endregion

    #region chartlessdoc queries

    internal IOrphanDocument GetChartlessDocument(Int64 onbaseDocID)
    {
        // Reads the single row for this document number and builds the orphan document from both
        // joined records plus the current session.
        var result = _getChartlessDocumentForDocumentIDQuery.Execute(NewDataOperation(), onbaseDocID);

        return new OrphanDocument(_session, result.GetDataObject<chartlessdocs>(), result.GetDataObject<itemdata>());
    }

    #endregion

    #region physician queries

    internal Physician GetPhysicianByUserID(long userID)
    {
        // `Execute` yields null when no physician matches the user number or the account is a
        // utility type; the method then returns null.
        var result = _getPhysicianByUserIDWithAccountInfoQuery.Execute(NewDataOperation(), userID);

        if(result != null)
        {
            return new Physician(_dataSource, result.GetDataObject<physicianinfo>(), result.GetDataObject<useraccount>());
        }

        return null;
    }

    internal Physician GetPhysicianByPhysicianID(string physicianID)
    {
        var result = _getPhysicianByPhysicianIDQuery.Execute(NewDataOperation(), physicianID);

        if (result != null)
        {
            return new Physician(_dataSource, result.GetDataObject<physicianinfo>(), result.GetDataObject<useraccount>());
        }

        return null;
    }

    internal Physician GetPhysicianByUserName(string userName)
    {
        // A null userName throws at `ToUpper`; uppercasing makes a lookup such as "jsmith" match
        // the stored uppercase name.
        var result = _getPhysicianByUserNameQuery.Execute(NewDataOperation(), userName.ToUpper());

        if(result != null)
        {
            // Maps only the physicianinfo record and sets its data source; unlike the ID lookups,
            // no useraccount record is passed to the `Physician`.
            return result.As<physicianinfo, Physician>(p => p.DataSourceName = _dataSource);
        }

        return null;
    }

    internal PhysicianList GetAllPhysicians()
    {
        var physicians = new PhysicianList();

        // Rows arrive ordered by full name, and each one yields a `Physician` holding both its
        // physician and account records.
        var result = _getPhysiciansWithUserAccountInfoQuery.ExecuteList(NewDataOperation());
        foreach(var ado in result)
        {
            var phy = new Physician(_dataSource, ado.GetDataObject<physicianinfo>(), ado.GetDataObject<useraccount>());
            physicians.Add(phy);
        }

        return physicians;
    }

    internal PhysicianList GetPhysiciansForFacilityID(long facilityID)
    {
        var physicians = new PhysicianList();

        // `As` converts each row's physicianinfo into a `Physician` and stamps it with this data
        // source before it is added.
        var result = _physicianFacilityQuery.ExecuteList(NewDataOperation(), facilityID)
                                            .As<physicianinfo, Physician>(p => p.DataSourceName = _dataSource);
        foreach (var ado in result)
        {
            physicians.Add(ado);
        }

        return physicians;
    }

    internal PhysicianList GetPhysiciansAndUserForFacilityID(long facilityID)
    {
        var physicians = new PhysicianList();

        // The facility number fills the single FACILITYNUM placeholder. Each distinct row becomes
        // a `Physician` that carries the selected account columns.
        var result = _physicianFacilityWithUserAccountInfoQuery.ExecuteList(NewDataOperation(), facilityID);
        foreach (var ado in result)
        {
            var phy = new Physician(_dataSource, ado.GetDataObject<physicianinfo>(), ado.GetDataObject<useraccount>());
            physicians.Add(phy);
        }

        return physicians;
    }

    internal PhysicianList GetActivePhysicians()
    {
        var physicians = new PhysicianList();

        // Only disabled-login-false physicians come back, each with the five selected columns and
        // this data source set.
        var result = _getActivePhysicians.ExecuteList(NewDataOperation())
                                          .As<physicianinfo, Physician>(p => p.DataSourceName = _dataSource);
        foreach (var ado in result)
        {
            physicians.Add(ado);
        }

        return physicians;
    }

    #endregion

    #region consultingphysicianaccess queries

    internal ConsultingPhysicianAccessList GetConsultingPhysicianAccessList(long physicianID, long chartID)
    {
        // One operation and one timestamp serve whichever branch runs below.
        var op = NewDataOperation();
        // Local time is used as the cutoff; a grant expiring exactly at this instant still passes
        // the greater-or-equal test.
        var now = DateTime.Now;

        // A value of zero or less means "no filter" for that argument. For example, physicianID 12
        // with chartID 0 takes the physician-only branch, and both at zero or below return every
        // unexpired grant.
        if(physicianID > 0 && chartID > 0)
        {
            return _getConsultingPhysicianAccessListWithPhysicianIDAndChartIDQuery.ExecuteListAs<ConsultingPhysicianAccessList>(op, now, physicianID, chartID);
        }
        else if(physicianID > 0)
        {
            return _getConsultingPhysicianAccessListWithPhysicianIDQuery.ExecuteListAs<ConsultingPhysicianAccessList>(op, now, physicianID);
        }
        else if(chartID > 0)
        {
            return _getConsultingPhysicianAccessListWithChartIDQuery.ExecuteListAs<ConsultingPhysicianAccessList>(op, now, chartID);
        }
        else
        {
            return _getConsultingPhysicianAccessListQuery.ExecuteListAs<ConsultingPhysicianAccessList>(op, now);
        }
    }

    #endregion
}
