/*
 * Reads and writes plan-review invitations in the eplaninvitation table and links them to
 * projects, project groups and portal users through joins. Simple lookups build a WhereClause on
 * each call. The joined queries are static IQuery objects built once, then run on a fresh data
 * operation from NewDataOperation, with the call's values filling their placeholders in order.
 * Each result row is wrapped in a PlanProjectInvitation or PlanProject carrying the constructor's
 * session, and joined names are copied onto it. Privilege checks reach a user from the
 * invitation's ECGROUPNUM through ecuserxgroup to ecuser, and Accept and Revoke move an invitation
 * out of New.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core;
using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Data
{
  /// <summary>
  /// Data access for invitations, bound to one Session. The Session's data source name goes to the
  /// base class, and the Session itself is handed to the domain objects built here.
  /// </summary>
  public class PlanProjectInvitationDataAccess : DataAccessBase
  {
    /// <summary>
    /// Held for the life of this instance; passed into each PlanProjectInvitation and PlanProject
    /// created below and supplied again in OnSessionAttach.
    /// </summary>
    private Session _session;

    /// <summary>
    /// session must not be null, since its DataSourceName is read before the body runs.
    /// </summary>
    public PlanProjectInvitationDataAccess(Session session)
      : base(session.DataSourceName)
    {
      _session = session;
    }

    /// <summary>
    /// Supplies the stored session to the state object; when _session is null the state's existing
    /// SessionObject is left as it was.
    /// </summary>
    protected internal override void OnSessionAttach(ISessionState obj)
    {
      if (_session != null)
        obj.SessionObject = _session;
    }

    /// <summary>
    /// Single-row lookup by the invitation number, run through Select on a new data operation.
    /// </summary>
    public PlanProjectInvitation GetProjectInvitation(long invitationID)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.EPINVITATIONNUM, invitationID);
      return this.NewDataOperation().Select<PlanProjectInvitation>(clause);
    }

    /// <summary>
    /// Matches on project number plus request email. The address is passed upper-cased, so a row
    /// matches only if its stored address equals that upper-cased form under the database's
    /// comparison; a null emailAddress throws from ToUpper.
    /// </summary>
    public PlanProjectInvitation GetProjectInvitation(long projectID, string emailAddress)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.EPPROJECTNUM, projectID);
      clause.Add(eplaninvitation.Columns.EPREQUESTEMAIL, emailAddress.ToUpper());
      return this.NewDataOperation().Select<PlanProjectInvitation>(clause);
    }

    /// <summary>
    /// Same as the project lookup but keyed on the project group number, with the same upper-casing
    /// of the address.
    /// </summary>
    public PlanProjectInvitation GetProjectGroupInvitation(long projectGroupID, string emailAddress)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.EPPROJECTGROUPNUM, projectGroupID);
      clause.Add(eplaninvitation.Columns.EPREQUESTEMAIL, emailAddress.ToUpper());
      return this.NewDataOperation().Select<PlanProjectInvitation>(clause);
    }

    /// <summary>
    /// Matches only when the invitation is recorded under the given user number as well as having
    /// the given id; Revoke relies on this so it acts only on that user's invitation.
    /// </summary>
    public PlanProjectInvitation GetProjectInvitation(long userID, long invitationID)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.ECUSERNUM, userID);
      clause.Add(eplaninvitation.Columns.EPINVITATIONNUM, invitationID);
      return this.NewDataOperation().Select<PlanProjectInvitation>(clause);
    }

    #region Portal Queries

    /// <summary>
    /// Every invitation recorded under one user number, with its project's name and identifier. The
    /// inner join drops invitations whose project number has no row in eplanproject.
    /// </summary>
    private static IQuery _getProjectInvitationsByUserID =
            Select
            .Columns(FenteLor.eplaninvitation.Columns.All,
              eplanproject.Columns.EPPROJNAME,
              eplanproject.Columns.EPPROJIDENTIFIER)
            .From<eplaninvitation>()
            .InnerJoin<FenteLor.eplanproject>()
            .On(eplaninvitation.Columns.EPPROJECTNUM)
            .Equals(eplanproject.Columns.EPPROJECTNUM)
            .Where.Column(eplaninvitation.Columns.ECUSERNUM).Equals.Value
            .EndQuery;

    /// <summary>
    /// userID fills the query's single placeholder. For each row the invitation part becomes a
    /// PlanProjectInvitation and the project part supplies name and identifier; the null check
    /// keeps the invitation in the list even if no project part is returned.
    /// </summary>
    public PlanProjectInvitationList GetUserProjectInvitations(long userID)
    {
      var invitations = _getProjectInvitationsByUserID.ExecuteList(this.NewDataOperation(), userID);
      PlanProjectInvitationList invitationList = new PlanProjectInvitationList();
      foreach (var dataObject in invitations)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
        eplanproject project = dataObject.GetDataObject<eplanproject>();
        if (project != null)
        {
          invitation.Project = project.epprojname;
          invitation.ProjectIdentifier = project.epprojidentifier;
        }
        invitationList.Add(invitation);
      }

      return invitationList;
    }

    /// <summary>
    /// Email-and-id lookup used by Accept, so an invitation can be accepted only by giving the
    /// address it was sent to; the address is upper-cased as in the other email lookups.
    /// </summary>
    public PlanProjectInvitation GetProjectInvitation(string emailAddress, long invitationID)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.EPINVITATIONNUM, invitationID);
      clause.Add(eplaninvitation.Columns.EPREQUESTEMAIL, emailAddress.ToUpper());
      return this.NewDataOperation().Select<PlanProjectInvitation>(clause);
    }

    #endregion

    #region Portal UI Query

    /// <summary>
    /// Pending invitations for one address: status is fixed to New as a constant, and the single
    /// placeholder receives the upper-cased email.
    /// </summary>
    private static IQuery _getWaitingProjectInvitationsByEmail = 
            Select
            .Columns(eplanproject.Columns.EPPROJNAME,
              FenteLor.eplaninvitation.Columns.All)
            .From<eplaninvitation>()
            .InnerJoin<FenteLor.eplanproject>()
            .On(eplaninvitation.Columns.EPPROJECTNUM)
            .Equals(eplanproject.Columns.EPPROJECTNUM)
            .Where.Column(FenteLor.eplaninvitation.Columns.EPREQUESTEMAIL).Equals.Value
            .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue((long)InvitationStatus.New)
            .EndQuery;

    /// <summary>
    /// Same shape as the project query but joined to eplanprojectgroup on the project group number,
    /// returning the group's name instead of a project name.
    /// </summary>
    private static IQuery _getWaitingProjectGroupInvitationsByEmail =
            Select
            .Columns(eplanprojectgroup.Columns.EPPROJECTGROUPNAME,
              FenteLor.eplaninvitation.Columns.All)
            .From<eplaninvitation>()
            .InnerJoin<FenteLor.eplanprojectgroup>()
            .On(eplaninvitation.Columns.EPPROJECTGROUPNUM)
            .Equals(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
            .Where.Column(FenteLor.eplaninvitation.Columns.EPREQUESTEMAIL).Equals.Value
            .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue((long)InvitationStatus.New)
            .EndQuery;


    /// <summary>
    /// Project invitations come first, then group invitations from a second query are appended, so
    /// one address costs two database round trips. Example: two pending project invitations and one
    /// pending group invitation give a list of three, with the group's name held in Project.
    /// </summary>
    public PlanProjectInvitationList GetWaitingProjectInvitations(string emailAddress)
    {
      var userInvitations = _getWaitingProjectInvitationsByEmail.ExecuteList(this.NewDataOperation(),emailAddress.ToUpper());
      PlanProjectInvitationList invitationList = new PlanProjectInvitationList();
      foreach(var dataObject in userInvitations)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<FenteLor.eplaninvitation>());
        eplanproject project = dataObject.GetDataObject<eplanproject>();
        if(project != null)
        {
          invitation.Project = project.epprojname;
        }
        invitationList.Add(invitation);
      }
      //add group data
      invitationList.AddRange(GetWaitingProjectGroupInvitations(emailAddress));
      return invitationList;
    }

    /// <summary>
    /// Group counterpart of the waiting-invitation lookup; the group name goes into the Project
    /// property so callers can show both kinds the same way.
    /// </summary>
    private PlanProjectInvitationList GetWaitingProjectGroupInvitations(string emailAddress)
    {
      var userInvitations = _getWaitingProjectGroupInvitationsByEmail.ExecuteList(this.NewDataOperation(), emailAddress.ToUpper());
      PlanProjectInvitationList invitationList = new PlanProjectInvitationList();
      foreach (var dataObject in userInvitations)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<FenteLor.eplaninvitation>());
        eplanprojectgroup group = dataObject.GetDataObject<eplanprojectgroup>();
        if (group != null)
        {
          invitation.Project = group.epprojectgroupname;
        }
        invitationList.Add(invitation);
      }

      return invitationList;
    }

    #endregion

    #region Plan Manager Queries

    /// <summary>
    /// Invitations recorded under a user number for one project. The left outer joins from the
    /// invitation's ECGROUPNUM through ecuserxgroup to ecuser keep invitations with no matching
    /// group member, while a group with several users yields one row per user. The inner join
    /// requires the project row to exist.
    /// </summary>
    private static IQuery _getProjectInvitations =
          Select
          .Columns(eplaninvitation.Columns.All,
              ecuser.Columns.ECUSERNAME,
              eplanproject.Columns.EPPROJNAME,
              eplanproject.Columns.EPPROJIDENTIFIER)
          .From<eplaninvitation>()
          .LeftOuterJoin<ecuserxgroup>()
          .On(eplaninvitation.Columns.ECGROUPNUM)
          .Equals(ecuserxgroup.Columns.ECGROUPNUM)
          .LeftOuterJoin<ecuser>()
          .On(ecuserxgroup.Columns.ECUSERNUM)
          .Equals(ecuser.Columns.ECUSERNUM)
          .InnerJoin<eplanproject>()
          .On(eplaninvitation.Columns.EPPROJECTNUM)
          .Equals(eplanproject.Columns.EPPROJECTNUM)
          .Where.Column(eplaninvitation.Columns.ECUSERNUM).Equals.Value
          .And.Column(eplaninvitation.Columns.EPPROJECTNUM).Equals.Value
          .EndQuery;

    /// <summary>
    /// Group version of the query above: the same left joins supply the user name, an inner join
    /// reaches the project group, and rows are filtered by user number and project group number.
    /// </summary>
    private static IQuery _getProjectGroupInvitations =
          Select
          .Columns(eplaninvitation.Columns.All,
              ecuser.Columns.ECUSERNAME,
              eplanprojectgroup.Columns.EPPROJECTGROUPNAME)
          .From<eplaninvitation>()
          .LeftOuterJoin<ecuserxgroup>()
          .On(eplaninvitation.Columns.ECGROUPNUM)
          .Equals(ecuserxgroup.Columns.ECGROUPNUM)
          .LeftOuterJoin<ecuser>()
          .On(ecuserxgroup.Columns.ECUSERNUM)
          .Equals(ecuser.Columns.ECUSERNUM)
          .InnerJoin<eplanprojectgroup>()
          .On(eplaninvitation.Columns.EPPROJECTGROUPNUM)
          .Equals(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
          .Where.Column(eplaninvitation.Columns.ECUSERNUM).Equals.Value
          .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).Equals.Value
          .EndQuery;

    /// <summary>
    /// Placeholders are filled in order, portalUserId then projectID. ResolvedUserName is set only
    /// when a user row was joined. Group invitations for projectGroupID are then appended, so the
    /// list mixes both kinds; a group with no matching invitations adds nothing.
    /// </summary>
    public PlanProjectInvitationList GetProjectInvitations(long portalUserId, long projectID, long projectGroupID)
    {
      var invitations = _getProjectInvitations.ExecuteList(this.NewDataOperation(), portalUserId, projectID);
      PlanProjectInvitationList invitationList = new PlanProjectInvitationList();
      foreach (var dataObject in invitations)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
        ecuser user = dataObject.GetDataObject<ecuser>();
        if (user != null)
        {
          invitation.ResolvedUserName = user.ecusername;
        }
        eplanproject project = dataObject.GetDataObject<eplanproject>();
        if (project != null)
        {
          invitation.Project = project.epprojname;
          invitation.ProjectIdentifier = project.epprojidentifier;
        }
        invitationList.Add(invitation);
      }
      //add group data
      invitationList.AddRange(GetProjectGroupInvitations(portalUserId, projectGroupID));
      return invitationList;
    }

    /// <summary>
    /// Placeholders are filled as portalUserId then projectGroupID. Besides being public, it
    /// supplies the group rows that GetProjectInvitations appends.
    /// </summary>
    public PlanProjectInvitationList GetProjectGroupInvitations(long portalUserId, long projectGroupID)
    {
      var invitations = _getProjectGroupInvitations.ExecuteList(this.NewDataOperation(), portalUserId, projectGroupID);
      PlanProjectInvitationList invitationList = new PlanProjectInvitationList();
      foreach (var dataObject in invitations)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
        ecuser user = dataObject.GetDataObject<ecuser>();
        if (user != null)
        {
          invitation.ResolvedUserName = user.ecusername;
        }
        eplanprojectgroup group = dataObject.GetDataObject<eplanprojectgroup>();
        if (group != null)
        {
          invitation.Project = group.epprojectgroupname;
        }
        invitationList.Add(invitation);
      }

      return invitationList;
    }

    #endregion //Plan Manager Queries

    #region Portal Service Queries

    /// <summary>
    /// Direct project grant: the user reaches the invitation through its ECGROUPNUM in
    /// ecuserxgroup. Only invitations with project group number 0, status Accepted and privileges
    /// other than None count. Ordering by invitation number descending puts the highest-numbered
    /// grant first.
    /// </summary>
    private static IQuery _findProjectInvitationGrantedPrivileges = Select
            .From<eplaninvitation>()
            .InnerJoin<ecuserxgroup>()
            .On(eplaninvitation.Columns.ECGROUPNUM)
            .Equals(ecuserxgroup.Columns.ECGROUPNUM)
            .InnerJoin<ecuser>()
            .On(ecuserxgroup.Columns.ECUSERNUM)
            .Equals(ecuser.Columns.ECUSERNUM)
            .InnerJoin<eplanproject>()
            .On(eplaninvitation.Columns.EPPROJECTNUM)
            .Equals(eplanproject.Columns.EPPROJECTNUM)
            .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
            .And.Column(eplaninvitation.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).Equals.ConstantValue(0)
            .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue((long)InvitationStatus.Accepted)
            .And.Column(eplaninvitation.Columns.EPPRIVILEGES).NotEquals.ConstantValue((long)PlanProjectPrivileges.Privilege.None)
            .OrderDescendingBy.Column(eplaninvitation.Columns.EPINVITATIONNUM)
            .EndQuery;

    /// <summary>
    /// Projects the user holds an accepted, non-None direct invitation for. It returns the
    /// invitation's privileges beside the project columns used to build a PlanProject, and a
    /// project with several such invitations comes back once per invitation.
    /// </summary>
    private static IQuery _findInvitedProjects =
            Select
                .Columns(eplaninvitation.Columns.EPPRIVILEGES,
                eplanproject.Columns.EPPROJECTNUM,
                  FenteLor.eplanproject.Columns.EPPROJDATE,
                  eplanproject.Columns.FLAGS,
                  eplanproject.Columns.EPPROJNAME,
                  eplanproject.Columns.EPPROJEXTID,
                  eplanproject.Columns.EPPROJIDENTIFIER,
                  eplanproject.Columns.EPREVIEWTYPENUM,
                  eplanproject.Columns.EPSTATUS,
                  eplanproject.Columns.STATUS,
                  eplanproject.Columns.EPPROJECTGROUPNUM,
                  eplanproject.Columns.FORMITEMNUM
                )
            .From<eplaninvitation>()
            .InnerJoin<ecuserxgroup>()
            .On(eplaninvitation.Columns.ECGROUPNUM)
            .Equals(ecuserxgroup.Columns.ECGROUPNUM)
            .InnerJoin<ecuser>()
            .On(ecuserxgroup.Columns.ECUSERNUM)
            .Equals(ecuser.Columns.ECUSERNUM)
            .InnerJoin<eplanproject>()
            .On(eplaninvitation.Columns.EPPROJECTNUM)
            .Equals(eplanproject.Columns.EPPROJECTNUM)
            .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
            .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue((long)InvitationStatus.Accepted)
            .And.Column(eplaninvitation.Columns.EPPRIVILEGES).NotEquals.ConstantValue((long)PlanProjectPrivileges.Privilege.None)
            .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).Equals.ConstantValue(0)
            .EndQuery;

    /// <summary>
    /// All project-group invitations a user reaches through group membership, in any status; a
    /// project group number above 0 separates them from direct project invitations.
    /// </summary>
    private static IQuery _findProjectGroupInvitations =
            Select
            .From<eplaninvitation>()
            .InnerJoin<eplanprojectgroup>()
            .On(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
            .Equals(eplaninvitation.Columns.EPPROJECTGROUPNUM)
            .InnerJoin<ecuserxgroup>()
            .On(eplaninvitation.Columns.ECGROUPNUM)
            .Equals(ecuserxgroup.Columns.ECGROUPNUM)
            .InnerJoin<ecuser>()
            .On(ecuserxgroup.Columns.ECUSERNUM)
            .Equals(ecuser.Columns.ECUSERNUM)
            .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
            .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).GreaterThan.ConstantValue(0)
            .EndQuery;

    /// <summary>
    /// Same as the query above, but status is a second placeholder, filled after the user number.
    /// </summary>
    private static IQuery _findProjectGroupInvitationsByStatus =
        Select
        .From<eplaninvitation>()
        .InnerJoin<eplanprojectgroup>()
        .On(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
        .Equals(eplaninvitation.Columns.EPPROJECTGROUPNUM)
        .InnerJoin<ecuserxgroup>()
        .On(eplaninvitation.Columns.ECGROUPNUM)
        .Equals(ecuserxgroup.Columns.ECGROUPNUM)
        .InnerJoin<ecuser>()
        .On(ecuserxgroup.Columns.ECUSERNUM)
        .Equals(ecuser.Columns.ECUSERNUM)
        .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
        .And.Column(eplaninvitation.Columns.STATUS).Equals.Value
        .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).GreaterThan.ConstantValue(0)
        .EndQuery;


    /// <summary>
    /// Group invitations that actually grant something: status Accepted and privileges other than
    /// None.
    /// </summary>
    private static IQuery _findGrantedProjectGroupInvitations =
        Select
        .From<eplaninvitation>()
        .InnerJoin<eplanprojectgroup>()
        .On(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
        .Equals(eplaninvitation.Columns.EPPROJECTGROUPNUM)
        .InnerJoin<ecuserxgroup>()
        .On(eplaninvitation.Columns.ECGROUPNUM)
        .Equals(ecuserxgroup.Columns.ECGROUPNUM)
        .InnerJoin<ecuser>()
        .On(ecuserxgroup.Columns.ECUSERNUM)
        .Equals(ecuser.Columns.ECUSERNUM)
        .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
        .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue(InvitationStatus.Accepted)
        .And.Column(eplaninvitation.Columns.EPPRIVILEGES).NotEquals.ConstantValue((long)PlanProjectPrivileges.Privilege.None)
        .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).GreaterThan.ConstantValue(0)
        .EndQuery;

    /// <summary>
    /// Starts from the project group and joins to the projects inside it, so a project number finds
    /// the grant made on its enclosing group. The filters match the direct check (Accepted,
    /// privileges not None) with a project group number above 0, and the highest invitation number
    /// comes first.
    /// </summary>
    private static IQuery _findProjectGroupGrantedPrivileges = Select
            .Columns(eplanprojectgroup.Columns.EPPROJECTGROUPNUM,
            eplaninvitation.Columns.EPPRIVILEGES)
            .From<eplanprojectgroup>()
            .InnerJoin<FenteLor.eplanproject>()
            .On(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
            .Equals(eplanproject.Columns.EPPROJECTGROUPNUM)
            .InnerJoin<eplaninvitation>()
            .On(eplanprojectgroup.Columns.EPPROJECTGROUPNUM)
            .Equals(eplaninvitation.Columns.EPPROJECTGROUPNUM)
            .InnerJoin<ecuserxgroup>()
            .On(eplaninvitation.Columns.ECGROUPNUM)
            .Equals(ecuserxgroup.Columns.ECGROUPNUM)
            .InnerJoin<ecuser>()
            .On(ecuserxgroup.Columns.ECUSERNUM)
            .Equals(ecuser.Columns.ECUSERNUM)
            .Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
            .And.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Value
            .And.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue((long)InvitationStatus.Accepted)
            .And.Column(eplaninvitation.Columns.EPPRIVILEGES).NotEquals.ConstantValue((long)PlanProjectPrivileges.Privilege.None)
            .And.Column(eplaninvitation.Columns.EPPROJECTGROUPNUM).GreaterThan.ConstantValue(0)
            .OrderDescendingBy.Column(eplaninvitation.Columns.EPINVITATIONNUM)
            .EndQuery;

    #endregion //Portal Service Queries

    #region PlanProject

    /// <summary>
    /// True only when a direct accepted grant exists; grants through a project group are checked by
    /// UserHasPrivilegesForProjectGroup instead.
    /// </summary>
    public bool UserHasPrivilegesForProject(long portalUserId, long projectID)
    {
			return _findProjectInvitationGrantedPrivileges.Execute(this.NewDataOperation(), portalUserId, projectID) != null;
    }

    /// <summary>
    /// Each row yields a project whose ProjectAccess holds the invitation's privileges cast to
    /// long, so the same project can appear more than once with different access values.
    /// </summary>
    public PlanProjectList GetInvitedProjectsForUser(long portalUserId)
    {
			var dataObjects = _findInvitedProjects.ExecuteList(this.NewDataOperation(), portalUserId);
      PlanProjectList projectList = new PlanProjectList();
      foreach (var dataObject in dataObjects)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
        PlanProject project = new PlanProject(_session, dataObject.GetDataObject<eplanproject>());
        project.ProjectAccess = (long)invitation.Privileges;
        projectList.Add(project);
      }
      return projectList;
    }

    /// <summary>
    /// A direct project grant wins, and the group query runs only when none is found. Example: a
    /// direct grant of one privilege and a group grant of a wider one on the same project return
    /// the direct grant's privilege. With neither, None is returned.
    /// </summary>
    public PlanProjectPrivileges.Privilege GetUserPrivilegesForProject(long portalUserId, long projectID)
    {
      PlanProjectPrivileges.Privilege privalege = PlanProjectPrivileges.Privilege.None;
		  var dataObject = _findProjectInvitationGrantedPrivileges.Execute(this.NewDataOperation(), portalUserId, projectID);
      if (dataObject != null)
      {
        PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
        privalege = invitation.Privileges;
      }
      else
      {
				dataObject = _findProjectGroupGrantedPrivileges.Execute(this.NewDataOperation(), portalUserId, projectID);
        if(dataObject != null)
        {
          PlanProjectInvitation invitation = new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>());
          privalege = invitation.Privileges;
        }
      }
      return privalege;
    }

    #endregion //PlanProject

    #region PlanProjectGroup

     /// <summary>
     /// Any status; each row is wrapped as a PlanProjectInvitation without joined names.
     /// </summary>
     public PlanProjectInvitationList GetProjectGroupInvitations(long portalUserId)
     {
			 var dataObjects = _findProjectGroupInvitations.ExecuteList(this.NewDataOperation(), portalUserId);
        PlanProjectInvitationList invitations = new PlanProjectInvitationList();
        foreach(var dataObject in dataObjects)
        {
          invitations.Add(new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>()));
        }
        return invitations;
     }

    /// <summary>
    /// The enum is cast to long to fill the status placeholder after the user number.
    /// </summary>
    public  PlanProjectInvitationList GetProjectGroupInvitations(long portalUserId, InvitationStatus status)
    {
			var dataObjects = _findProjectGroupInvitationsByStatus.ExecuteList(this.NewDataOperation(), portalUserId, (long)status);
      PlanProjectInvitationList invitations = new PlanProjectInvitationList();
      foreach (var dataObject in dataObjects)
      {
        invitations.Add(new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>()));
      }
      return invitations;
    }

     /// <summary>
     /// Accepted group invitations with privileges other than None, wrapped without joined names.
     /// </summary>
     public PlanProjectInvitationList GetGrantedProjectGroupInvitations(long portalUserId)
     {
			 var dataObjects = _findGrantedProjectGroupInvitations.ExecuteList(this.NewDataOperation(), portalUserId);
       PlanProjectInvitationList invitations = new PlanProjectInvitationList();
       foreach (var dataObject in dataObjects)
       {
         invitations.Add(new PlanProjectInvitation(_session, dataObject.GetDataObject<eplaninvitation>()));
       }
       return invitations;
     }
     
    /// <summary>
    /// projectID is a project number; the query maps it to its enclosing group, so this is true
    /// when a group grant covers that project.
    /// </summary>
    public bool UserHasPrivilegesForProjectGroup(long portalUserId, long projectID)
    {
		  return _findProjectGroupGrantedPrivileges.Execute(this.NewDataOperation(), portalUserId, projectID) != null;
    }

    #endregion //PlanProjectGroup

    #region CRUD

    /// <summary>
    /// Builds a new invitation in status New from the given values and inserts it on a fresh data
    /// operation; the email is assigned exactly as passed.
    /// </summary>
    public void Create(long portalUserId, long projectID, string emailAddress, long projectGroupID, PlanProjectPrivileges.Privilege privileges)
    {
      PlanProjectInvitation invitation = new PlanProjectInvitation(_session);
      invitation.PortalUserID = portalUserId;
      invitation.ProjectID = projectID;
      invitation.EmailAddress = emailAddress;
      invitation.ProjectGroupID = projectGroupID;
      invitation.Status = InvitationStatus.New;
      invitation.Privileges = privileges;

      this.NewDataOperation().Insert<PlanProjectInvitation>(invitation);
    }

    /// <summary>
    /// Writes the whole invitation object back, keyed by its ID on the invitation number column.
    /// </summary>
    public void Update(PlanProjectInvitation invitation)
    {
      WhereClause clause = new WhereClause();
      clause.Add(eplaninvitation.Columns.EPINVITATIONNUM, invitation.ID);
      this.NewDataOperation().Update<PlanProjectInvitation>(invitation, clause);
    }

    /// <summary>
    /// Sets status to Revoked for the row matching both placeholders: user number first, then
    /// invitation number.
    /// </summary>
    private static IModifierQuery<eplaninvitation> _revokeProjectInvitations =
    Meldanix.Data.Update<eplaninvitation>.Set.Column(eplaninvitation.Columns.STATUS).Equals.ConstantValue(InvitationStatus.Revoked)
    .Where.Column(eplaninvitation.Columns.ECUSERNUM).Equals.Value.And.Column(eplaninvitation.Columns.EPINVITATIONNUM).Equals.Value
    .EndQuery;

    /// <summary>
    /// Reads first, so a missing invitation or one already Revoked causes no write; the update then
    /// applies the same user and invitation filter.
    /// </summary>
    public void Revoke(long portalUserId, long invitationID)
    {
      PlanProjectInvitation userInvite = this.GetProjectInvitation(portalUserId, invitationID);
      if (userInvite != null && userInvite.Status != InvitationStatus.Revoked)
        _revokeProjectInvitations.Execute(this.NewDataOperation(), portalUserId, invitationID);
    }

    /// <summary>
    /// Looks the invitation up by address and id; if it is missing or Revoked nothing changes and
    /// false is returned. Otherwise, even if it is already Accepted or Rejected, the status is
    /// recomputed, the group is recorded, the row is updated and true is returned.
    /// </summary>
    public bool Accept(long invitationID, string userEmail, long groupID)
    {
      bool bAccept = false;
      PlanProjectInvitation userInvite = this.GetProjectInvitation(userEmail, invitationID);
      if (userInvite != null && userInvite.Status != InvitationStatus.Revoked)
      {
        // Zero privileges turn acceptance into Rejected, and any other value gives Accepted; both
        // cases still count as handled, so the method returns true.
        if ((long)userInvite.Privileges == 0)
          userInvite.Status = InvitationStatus.Rejected;
        else
          userInvite.Status = InvitationStatus.Accepted;
        // Set before Update so that one write stores the new status and group number together.
        userInvite.PortalGroupID = groupID;
        this.Update(userInvite);
        bAccept = true;
      }
      return bAccept;
    }

    #endregion //CRUD
  }
}
