/*
 * Decides whether a session's user may reach a dashboard category and serializes a category's
 * configuration rows into an Element tree. Access is resolved from the user's category rows: a
 * user-specific row is used first, otherwise a group row is picked, with ADMIN preferred. The
 * guard methods look for such a row, then separate "category does not exist" from "no privilege"
 * errors, and let system administrators through even when they have no row. SerializeCategory runs
 * the guard inside a transaction and trace context, then loads only the tables named by the
 * caller, or all three when none are named.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Public;
using Meldanix.ReportingDashboards.Core.ServiceErrors;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.ReportingDashboards.Core.Services
{
    public class CategoryService : ICategoryService
    {
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IProductAccessService _productAccessService;
        private readonly ITraceService _traceService;

        private readonly ICategoryDataAccess _categoryDataAccess;
        private readonly IConfigDataAccess _configDataAccess;

        /// <summary>
        /// Each dependency is checked for null here so a missing registration fails when the
        /// service is built rather than on first use.
        /// </summary>
        public CategoryService(ICoreAbsStrings strings, IProductAccessService productAccessService,
            ITraceService traceService, ICategoryDataAccess dataAccess, IConfigDataAccess configDataAccess )
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( strings, nameof(strings) );
            Meldanix.Common.Guard.VerifyArgumentNotNull( productAccessService, nameof(productAccessService) );
            Meldanix.Common.Guard.VerifyArgumentNotNull( traceService, nameof(traceService) );
            Meldanix.Common.Guard.VerifyArgumentNotNull( dataAccess, nameof(dataAccess) );
            Meldanix.Common.Guard.VerifyArgumentNotNull( configDataAccess, nameof(configDataAccess) );

            _coreAbsStrings = strings;
            _productAccessService = productAccessService;
            _traceService = traceService;
            _categoryDataAccess = dataAccess;
            _configDataAccess = configDataAccess;
        }

        /// <summary>
        /// Returns if the given user has access to the provided category
        /// </summary>
        /// <param name="session"></param>
        /// <param name="categoryID"></param>
        /// <param name="flag"></param>
        /// <returns>Flag set for user access on category for dataSourceName.</returns>
        public bool HasAccessLevel( ISession session, long categoryID, CategoryXUserFlags flag )
        {
            // System Administrator
            ProductPrivilegeFlags productFlags = _productAccessService.GetProductPrivilege( session );

            // A system administrator passes for every category and flag without any lookup of
            // category rows.
            if ( Meldanix.Common.FlagUtility.IsFlagSet( productFlags, ProductPrivilegeFlags.RPT_SYSADMIN ) )
            {
                return true;
            }

            // Check if user has user access to category
            long? userFlag = _categoryDataAccess.GetUserAccessFlagsForCategory( session.DataSourceName, categoryID,
                                    session.User.ID );

            // No row for the user means no access; otherwise the requested bits must be set in the
            // stored flags.
            return userFlag.HasValue && Meldanix.Common.FlagUtility.IsFlagSet( userFlag.Value, flag );
        }

        /// <summary>
        /// Unlike the overload below, this one reads flags through the category data access and
        /// opens no transaction; a system administrator with no row returns normally with
        /// userAccessFlags still null.
        /// </summary>
        public void GuardVerifyUserCanAccess( ISession session, long categoryID, out long? userAccessFlags )
        {
            userAccessFlags = _categoryDataAccess.GetUserAccessFlagsForCategory(
                    session.DataSourceName, 
                    categoryID, 
                    session.User.ID );

            // The user has no access so throw an exception.
            if ( !userAccessFlags.HasValue )
            {
                // Throw an exception if no such category exists, else throw an exception for lack of privilege
                dashboardcategory category = _categoryDataAccess.GetConfigurationByID( session.DataSourceName, categoryID );

                // A missing category is reported as not found before privilege is checked, so a
                // nonexistent ID never yields an insufficient-privilege error.
                if ( category == null )
                {
                    throw new ItemNotFoundError( _coreAbsStrings, ConfigLockType.CATEGORY, categoryID );
                }

                // This is so that we can throw an exception and the user knows that they have no privileges to the
                // category.
                if ( !Meldanix.Common.FlagUtility.IsFlagSet( _productAccessService.GetProductPrivilege( session ),
                    ProductPrivilegeFlags.RPT_SYSADMIN ) )
                {
                    // Reached only when a category exists, the user has no row for it, and the
                    // user is not a system administrator.
                    throw new InsufficientPrivilegeError( _coreAbsStrings, ConfigLockType.CATEGORY, categoryID );
                }
            }
        }

        /// <summary>
        /// Returns the resolved access row when one exists, throws not found or insufficient
        /// privilege otherwise, and returns null for a system administrator who has no row.
        /// </summary>
        public dashboardcategoryxuser GuardVerifyUserCanAccess( ISession session, long categoryID )
        {
            dashboardcategoryxuser userAccessFlags;

            using ( _configDataAccess.BeginTransaction( session.DataSourceName ) )
            {
                // The row comes from the user/group resolution below, so a group grant counts as
                // access here.
                userAccessFlags = GetUserAccessForCategory( session.DataSourceName, categoryID, session.User.ID );

                if ( userAccessFlags != null )
                {
                    return userAccessFlags;
                }

                Where where =
                    Where.Column( dashboardcategory.Columns.CATEGORYNUM ).Equals.ConstantValue( categoryID )
                        .End;

                // Only existence matters at this point, so the category rows are counted rather
                // than loaded.
                if ( _configDataAccess.GetCount<dashboardcategory>( session.DataSourceName, where.AsEnumerable() ) < 1 )
                {
                    throw new ItemNotFoundError( _coreAbsStrings, ConfigLockType.CATEGORY, categoryID );
                }
                
                if ( !Meldanix.Common.FlagUtility.IsFlagSet( _productAccessService.GetProductPrivilege( session ),
                    ProductPrivilegeFlags.RPT_SYSADMIN ) )
                {
                    throw new InsufficientPrivilegeError( _coreAbsStrings, ConfigLockType.CATEGORY, categoryID );
                }
            }

            // Only reached on the system-administrator path, so the value returned here is null.
            return userAccessFlags;
        }

        /// <summary>
        /// dbTables selects which of "dashboardcategory", "dashboardcategoryxuser" and
        /// "dashboardxcategory" are written; an empty array writes all three, and names are matched
        /// exactly, with case mattering.
        /// </summary>
        public IElement SerializeCategory( ISession session, long categoryID, params string[] dbTables )
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull( session, "Session" );

            // The root element is built outside the transaction, and it is returned even if none
            // of the requested table names match.
            Element document = new Element( "Category" );

            // The access guard runs first inside this scope, so a denied or missing category
            // throws before any table is read.
            using ( _configDataAccess.BeginTransaction( session.DataSourceName ) )
            using ( _traceService.BeginTraceContext( "Serialize configuration", LogLevel.Debug, 0, false ) )
            {
                //NOTE:
                //The dashboardcategory element is a custom element that contains the Category, 
                //and the UserCategoryAccess for the user.
                dashboardcategoryxuser userCategoryAccess =
                    GuardVerifyUserCanAccess( session, categoryID );

                // When the category row is not found, neither it nor the _useraccess element is
                // added.
                if ( dbTables.Length == 0 || dbTables.Contains( "dashboardcategory" ) )
                {
                    _traceService.Write( LogLevel.Debug,
                        new LazyTraceMsg( "loading dranerel.dashboardcategory" ), 0, "", false );

                    Where where =
                        Where.Column( dashboardcategory.Columns.CATEGORYNUM ).Equals.ConstantValue( categoryID )
                            .End;

                    dashboardcategory category = _configDataAccess.Get<dashboardcategory>( session.DataSourceName,
                        where.AsEnumerable() );

                    if ( category != null )
                    {
                        document["dashboardcategory"] = DataObjectUtils.ToElement( category, DataObjectUtils.SerializationDefault );
                        // The caller's resolved access row is stored next to the category under
                        // _useraccess; for a system administrator without a row this value is
                        // null.
                        document["_useraccess"] = DataObjectUtils.ToElement( userCategoryAccess, DataObjectUtils.SerializationDefault );
                    }
                }

                if ( dbTables.Length == 0 || dbTables.Contains( "dashboardcategoryxuser" ) )
                {
                    _traceService.Write( LogLevel.Debug,
                        new LazyTraceMsg( "loading dranerel.dashboardcategoryxuser" ), 0, "", false );

                    // Rows from this table are collected into one list keyed by the table name.
                    ElementList list = new ElementList( "dashboardcategoryxuser" );

                    Where where =
                        Where.Column( dashboardcategoryxuser.Columns.CATEGORYNUM ).Equals.ConstantValue( categoryID )
                            .End;

                    IEnumerable<dashboardcategoryxuser> dashboardcategoryxusers =
                        _configDataAccess.GetAll<dashboardcategoryxuser>( session.DataSourceName, where.AsEnumerable() );

                    foreach ( dashboardcategoryxuser categoryxuser in dashboardcategoryxusers )
                    {
                        list.AddFast( DataObjectUtils.ToElement( categoryxuser, DataObjectUtils.SerializationDefault ) );
                    }

                    // The list is assigned even when no rows matched, so a requested table always
                    // appears, possibly empty.
                    document["dashboardcategoryxuser"] = list;
                }

                if ( dbTables.Length == 0 || dbTables.Contains( "dashboardxcategory" ) )
                {
                    _traceService.Write( LogLevel.Debug,
                        new LazyTraceMsg( "loading dranerel.dashboardxcategory" ), 0, "", false );

                    ElementList list = new ElementList( "dashboardxcategory" );

                    Where where =
                        Where.Column( dashboardxcategory.Columns.CATEGORYNUM ).Equals.ConstantValue( categoryID )
                            .End;

                    IEnumerable<dashboardxcategory> dashboardxcategories =
                        _configDataAccess.GetAll<dashboardxcategory>( session.DataSourceName, where.AsEnumerable() );

                    foreach ( dashboardxcategory xcategory in dashboardxcategories )
                    {
                        list.AddFast( DataObjectUtils.ToElement( xcategory, DataObjectUtils.SerializationDefault ) );
                    }

                    // Same pattern as above for the dashboard-to-category link rows.
                    document["dashboardxcategory"] = list;
                }
            }

            return document;
        }

        /// <summary>
        /// Get the CategoryXUser's setting specific to the user.
        /// If not found, it returns the settings from group, where the higher level access wins out (i.e. if Admin is set 
        /// for any group, Admin is returned).
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="userId"></param>
        /// <param name="categoryId"></param>
        /// <returns>CategoryXUser's setting specific to the user or group</returns>
        public dashboardcategoryxuser GetUserAccessForCategory( string dataSourceName, long categoryId, long userId )
        {
            // Stays null when the data access yields no rows, and null is what the caller then
            // receives.
            dashboardcategoryxuser specificUserAccess = null;

            foreach ( dashboardcategoryxuser categoryUserAccess in _categoryDataAccess.GetCategoryXUserForUser(
                dataSourceName,
                categoryId, userId ) )
            {
                // A row of user type wins outright and ends the scan, whatever rows came before
                // it.
                if ( categoryUserAccess.usertype == (long)RPTUserorGroupXObjType.RPOXT_USER )
                {
                    specificUserAccess = categoryUserAccess;
                    break;
                }

                // Among group rows, the first row seen is kept unless a later one carries ADMIN,
                // and then the last ADMIN row is kept; for group rows [A plain, B ADMIN, C plain]
                // the result is B.
                if ( specificUserAccess == null ||
                     ( categoryUserAccess.flags & (long)CategoryXUserFlags.ADMIN ) !=
                     0 )
                {
                    specificUserAccess = categoryUserAccess;
                }
            }

            return specificUserAccess;
        }
    }
}
