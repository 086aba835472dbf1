/*
 * Answers two yes/no membership questions against a named data source: whether a user belongs to a
 * user group, optionally within one institution, and whether a user holds a role. Each check picks
 * one of three prebuilt select queries held in static fields. It runs that query through a new
 * database context, with the IDs supplied positionally, and treats any returned row as membership.
 * The queries are built once and shared by every call, so only the parameter values change between
 * calls.
 */
#nullable enable
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using ICoreObjectIndexedById = Meldanix.ICoreObjectIndexedById;
using IRole = Meldanix.IRole;
using IUser = Meldanix.IUser;
using IUserGroup = Meldanix.IUserGroup;
using FenteLor;
using RoleFlags = Meldanix.RoleFlags;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data;

/// <summary>
/// Registered as a singleton for its interface; it has no instance fields, and each method opens
/// its own database context.
/// </summary>
[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
[DependencyInjected(ServiceLifetime.Singleton, typeof(ITaskExecutionDataAccess))]
internal class TaskExecutionDataAccess : DataAccessBase, ITaskExecutionDataAccess
{
    #region Statically constructed queries

    /// <summary>
    /// Joins user accounts to their group links; the two Value placeholders are filled in order
    /// with the user ID, then the group ID.
    /// </summary>
    private static readonly IQuery _isUserMemberOfUGQuery = Select
                                                            .From<useraccount>()
                                                            .InnerJoin<userxusergroup>()
                                                            .On.Column(userxusergroup.Columns.USERNUM)
                                                            .Equals.Column(useraccount.Columns.USERNUM)
                                                            .Where.Column(useraccount.Columns.USERNUM)
                                                            .Equals.Value
                                                            .And.Column(userxusergroup.Columns.USERGROUPNUM)
                                                            .Equals.Value
                                                            .EndQuery;

    /// <summary>
    /// Same join with an extra institution filter on the account row; the placeholders are user ID,
    /// institution ID and group ID, in that order, and the caller must match it.
    /// </summary>
    private static readonly IQuery _isUserMemberOfUGWithInstitutionQuery = Select
                                                                           .From<useraccount>()
                                                                           .InnerJoin<userxusergroup>()
                                                                           .On.Column(userxusergroup.Columns.USERNUM)
                                                                           .Equals.Column(useraccount.Columns.USERNUM)
                                                                           .Where.Column(useraccount.Columns.USERNUM)
                                                                           .Equals.Value
                                                                           .And.Column(useraccount.Columns.INSTITUTION)
                                                                           .Equals.Value
                                                                           .And.Column(userxusergroup.Columns.USERGROUPNUM)
                                                                           .Equals.Value
                                                                           .EndQuery;

    /// <summary>
    /// Only role links whose FLAGS column equals RoleFlags.None count, so a link row carrying any
    /// flag is not treated as membership; the placeholders are user ID, then role ID.
    /// </summary>
    private static readonly IQuery _isUserMemberOfRoleQuery = Select
                                                              .From<useraccount>()
                                                              .InnerJoin<userxrole>()
                                                              .On.Column(userxrole.Columns.USERNUM)
                                                              .Equals.Column(useraccount.Columns.USERNUM)
                                                              .Where.Column(useraccount.Columns.USERNUM)
                                                              .Equals.Value
                                                              .And.Column(userxrole.Columns.ROLENUM)
                                                              .Equals.Value
                                                              .And.Column(userxrole.Columns.FLAGS)
                                                              .Equals.ConstantValue(RoleFlags.None)
                                                              .EndQuery;

    #endregion

    /// <summary>
    /// A null institutionID means the institution is not checked at all, not that the account must
    /// lack one.
    /// </summary>
    public bool IsUserMemberOf(string dataSourceName, IUser? user, IUserGroup? userGroup, long? institutionID)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);
        Guard.VerifyArgumentNotNull(user, nameof(user));
        Guard.VerifyArgumentNotNull(userGroup, nameof(userGroup));
        Guard.DoNotVerify(institutionID);

        AggregateDataObject? result = null;
        DatabaseContext db = NewDatabaseContext(dataSourceName);
        if (institutionID.HasValue)
        {
            // The argument order here must follow the placeholder order of the institution query;
            // swapping the institution and group IDs would compare the wrong columns without any
            // error.
            result = db.Execute(_isUserMemberOfUGWithInstitutionQuery, user!.ID, institutionID.Value, ((ICoreObjectIndexedById)userGroup!).ID).FirstOrDefault();
        }
        else
        {
            result = db.Execute(_isUserMemberOfUGQuery, user!.ID, ((ICoreObjectIndexedById)userGroup!).ID).FirstOrDefault();
        }
        // FirstOrDefault yields null when no row matches, so an empty result gives false; a
        // returned row gives true only if it carries a useraccount part.
        return result?.GetDataObject<useraccount>() != null;
    }

    /// <summary>
    /// Role membership has no institution variant; the flag filter lives in the query itself.
    /// </summary>
    public bool IsUserMemberOf(string dataSourceName, IUser? user, IRole? role)
    {
        Guard.StringIsNotNullOrWhitespace(dataSourceName);
        Guard.VerifyArgumentNotNull(user, nameof(user));
        Guard.VerifyArgumentNotNull(role, nameof(role));

        // The user and role are guarded as non-null above, which is why the null-forgiving
        // operators are used; the role is cast to ICoreObjectIndexedById to read its ID.
        AggregateDataObject? result = NewDatabaseContext(dataSourceName)
                                      .Execute(_isUserMemberOfRoleQuery, user!.ID, ((ICoreObjectIndexedById)role!).ID)
                                      .FirstOrDefault();
        return result?.GetDataObject<useraccount>() != null;
    }
}
