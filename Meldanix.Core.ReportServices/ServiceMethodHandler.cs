/*
 * Guards and dispatches reporting-dashboard service requests for a session. Most public methods
 * first call GuardSession, which checks module access, licensing and a configured reporting data
 * source, and then delegate to Module, to the injected item, category and data provider services,
 * or to the static Dashboard and Report types. Work that depends on the item type is routed by
 * ConfigLockType switches, such as configuration serialization, access lookup and locking, and
 * unsupported types raise ArgumentException. Lock requests go through ProcessItemLock, and
 * acquiring a lock also returns the item's configuration. Excel export writes into a temp file
 * created on demand, which is handed to a shared stream pool on success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Logging.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Core.Services;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Services;
using static Meldanix.Services.Extensions;
using Meldanix.Types;
using CoreAbsSession = Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession;
using ICoreAbsSession = Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsSession;
using ISession = Meldanix.ISession;
using ICurrencyFormat = Meldanix.ICurrencyFormat;
using ICoreAbsLicenseManager = Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core.ICoreAbsLicenseManager;
using Guard = Meldanix.Common.Guard;
using Flags = Meldanix.Common.Core.ReportServices.Flags;

namespace Meldanix.Core.ReportServices
{
  public class ServiceMethodHandler : IServiceMethodHandler
  {
    private readonly IModule _module;
    private readonly ICoreAbsStrings _coreAbsStrings;
    private readonly ICoreAbsLicenseManager _coreAbsLicenseManager;
    private readonly IItemService _itemService;
    private readonly ICategoryService _categoryService;
    private readonly IDataProviderService _dataProviderService;
    private readonly IItemDataAccess _itemDataAccess;
    private readonly IDashboardProvider _dashboardProvider;
    private readonly IReportingDashboardsLoggingService _loggingService;
    private readonly IProductAccessService _productAccessService;

    /// <summary>
    /// Every dependency is null-checked before any field is set, so a constructed handler never
    /// holds a null collaborator.
    /// </summary>
    public ServiceMethodHandler(ICoreAbsStrings coreAbsString, ICoreAbsLicenseManager coreAbsLicenseManager, IModule module,
      IItemService itemService, ICategoryService categoryService, IDataProviderService dataProviderService,
      IItemDataAccess itemDataAccess, IReportingDashboardsLoggingService loggingService,
      IDashboardProvider dashboardProvider, IProductAccessService productAccessService )
    {
      Guard.VerifyArgumentNotNull(module, nameof(module));
      Guard.VerifyArgumentNotNull(coreAbsString, nameof(coreAbsString));
      Guard.VerifyArgumentNotNull(coreAbsLicenseManager, nameof(coreAbsLicenseManager));
      Guard.VerifyArgumentNotNull(itemService, nameof(itemService));
      Guard.VerifyArgumentNotNull(categoryService, nameof(categoryService));
      Guard.VerifyArgumentNotNull(dataProviderService, nameof(dataProviderService));
      Guard.VerifyArgumentNotNull(itemDataAccess, nameof(itemDataAccess));
      Guard.VerifyArgumentNotNull(loggingService, nameof(loggingService));
      Guard.VerifyArgumentNotNull(dashboardProvider, nameof(dashboardProvider));
      Guard.VerifyArgumentNotNull(productAccessService, nameof(productAccessService));
      _module = module;
      _coreAbsStrings = coreAbsString;
      _coreAbsLicenseManager = coreAbsLicenseManager;
      _itemService = itemService;
      _categoryService = categoryService;
      _dataProviderService = dataProviderService;
      _itemDataAccess = itemDataAccess;
      _loggingService = loggingService;
      _dashboardProvider = dashboardProvider;
      _productAccessService = productAccessService;
    }

    public IEnumerable<ICurrencyFormat> GetCurrencyFormats( ISession session )
    {
      GuardSession( session );
      // The collection initializer appends the data source's default format after all formats from
      // the session's provider, so the default is always the last entry.
      return new List<ICurrencyFormat>( session.CurrencyFormatProvider.GetCurrencyFormats() )
      {
        Meldanix.Common.Core.CurrencyFormat.GetDefault( session.DataSourceName )
      };
    }

    public ElementList ResolveValuesDomain( ISession session, long dataProviderID,
      string targetColumnID, ElementList paramElementList, InputDataType targetDataType )
    {
      GuardSession( session );
      InputParameter[] inputParams = paramElementList
        .Select( e => new InputParameter( e ) ).ToArray();

      IDataProvider dataProvider;
      List<InputParameter> inputParameterList;
      // A provider ID of -1 means no stored provider is used: the helper derives one from the
      // input parameters and may rewrite targetColumnID through the ref argument.
      if( dataProviderID == -1 )
      {
        dataProvider = UtilityMethods.PrepareInputParametersForResolution( session,
          ref targetColumnID,
          inputParams, out inputParameterList );
      }
      else
      {
        dataProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>()
          .FromID( session, dataProviderID );
        // For a stored provider, the converted input parameters are used as given.
        inputParameterList = new List<InputParameter>( inputParams );
      }

      // Stays null when no provider is found or resolution returns null, so callers receive null
      // rather than an empty list.
      ElementList element = null;
      if( dataProvider != null )
      {
        IEnumerable<ReportingDashboards.Shared.Structs.LabeledValue> resolved =
          Module.ResolveValuesDomain( session, dataProvider, targetColumnID, inputParameterList.ToArray() );

        if( resolved != null )
          element = Utilities.ConvertToElementList( resolved, targetDataType );
      }

      return element;
    }

    public Public.IElement GetDashboardConfiguration( ISession session, long dashboardID, AdministrationDashboardType adminType,
       OnBaseVersion version, string keys )
    {
      GuardSession( session );
      Dashboard dashboard;
      // ID 0 selects the built-in administration dashboard for adminType and version rather than a
      // stored dashboard.
      if( dashboardID == 0 )
      {
        dashboard = Dashboard.FromID( session, adminType, version );
      }
      else
      {
        dashboard = Dashboard.FromID( session, dashboardID );
      }

      if( dashboard == null )
      {
        // The error carries the requested ID, which is 0 when the administration lookup fails.
        throw new ItemNotFoundError( ConfigLockType.Dashboard, dashboardID );
      }

      // Keys arrive comma-separated, so "a,b" becomes ["a","b"], while null or "" asks for no
      // specific keys.
      string[] configkeys = string.IsNullOrEmpty( keys ) ? new string[0] : keys.Split( ',' );
      // Uses the ID of the loaded dashboard, because the requested ID may be 0.
      return GetConfiguration( session, dashboard.ID, ConfigLockType.Dashboard, configkeys );
    }

    public string GetDashboardXml( ISession session, long dashboardId, bool includeCustomization, bool fullScreenCustomization, string devExpressString )
    {
      GuardSession( session );
      // A null or empty version string falls back to DevExpress18_1.
      DevExpressVersion devExpressVersion = GetDevExpressVersion( devExpressString );
      return Module.GetDashboardXML( session, dashboardId, devExpressVersion, includeCustomization, fullScreenCustomization );
    }

    public bool RequiredParametersMissing( ISession session, long itemID, ConfigLockType itemType,
       InputParameterPackage inputPackage, bool firstRequest )
    {
      GuardSession( session );
      return Module.RequiredParametersMissing( session, itemID, itemType, inputPackage, firstRequest );
    }

    public void UpdateTimeZone( ISession session, string utcOffsetMs )
    {
      GuardSession( session );
      // The offset is sent as a millisecond string parsed with double.Parse, so "-18000000"
      // becomes minus five hours, and text that is not numeric throws before the session is
      // changed.
      _module.SetSessionUtcOffset( session, TimeSpan.FromMilliseconds( double.Parse( utcOffsetMs ) ) );
    }

    public Public.IElement GetItemConfiguration( ISession session, long itemId,
      ConfigLockType itemType, string keys )
    {
      GuardSession( session );
      // Same comma-splitting rule as GetDashboardConfiguration, with the item's type passed
      // through to the serializer.
      string[] configkeys = string.IsNullOrEmpty( keys ) ? new string[0] : keys.Split( ',' );
      return GetConfiguration( session, itemId, itemType, configkeys );
    }

    public Public.IElement GetItemDisplayActions( ISession session, long itemId, long configType )
    {
      GuardSession( session );
      // The numeric type is cast without a range check, so an undefined value reaches the switch
      // and ends in the ArgumentException below.
      ConfigLockType type = (ConfigLockType)configType;
      switch( type )
      {
        case ConfigLockType.Dashboard:
        case ConfigLockType.Report:
          // Only the "dashboardaction" configuration key is requested, so the result holds just
          // the display actions.
          string[] actionstr = new string[] { "dashboardaction" };
          return GetConfiguration( session, itemId, type, actionstr );
      }
      throw new ArgumentException( $"Item type {type} was expected to be Dashboard or Report for the GetItemDisplayActions service method" );
    }
    public IEnumerable<DataProviderInputDefinitions> GetReportParamsDef( ISession session, long reportId )
    {
      GuardSession( session );
      return Module.GetReportParametersDefinition( session, reportId );
    }

    public IEnumerable<DataProviderInputDefinitions> GetDashboardParamsDef( ISession session, long dashboardId )
    {
      GuardSession( session );
      return Module.GetDashboardParametersDefinition( session, dashboardId );
    }

    public DataObject GetUserAccess( ISession session, long itemId, ConfigLockType itemType, out ProductPrivilegeFlags priv )
    {
      GuardSession( session );
      // The product privilege is read before the type switch, so the out value is set on every
      // normal return.
      priv = _productAccessService.GetProductPrivilege( session );
      switch( itemType )
      {
        case ConfigLockType.Dashboard:
        case ConfigLockType.Report:
          // Dashboards and reports share the item service check, while categories and data
          // providers use their own services keyed by data source name.
          return _itemService.GetUserAccessForItem( session, itemId, session.User.ID, itemType );
        case ConfigLockType.Category:
          return _categoryService.GetUserAccessForCategory( session.DataSourceName, itemId, session.User.ID );
        case ConfigLockType.DataProvider:
          return _dataProviderService.GetUserAccessForDataProvider( session.DataSourceName, itemId, session.User.ID );
        default:
          throw new ArgumentException( $"Unknown configuration lock type: {itemType}" );
      }
    }

    public bool ExportItemToExcel( ICoreAbsSession session, long itemId, ConfigLockType itemType, bool reportIfTruncated, bool continueIfTruncated,
      InputParameterPackage inputParameters, Func<System.IO.Stream> getOutputStream, out List<DataProviderInputDefinitions> missingParams, out List<ExportTruncation> truncations )
    {
      // The out values are cleared first so they have a value before the guard and permission
      // checks can throw.
      missingParams = null;
      truncations = null;
      GuardSession( session );

      // Exporting needs the design flag on the item, not just read access.
      if( !Item.CheckUserPermissions( session, itemId, Flags.ItemXUserFlags.ItemXUserFlagDesign, itemType ) )
      {
        throw new InsufficientPrivilegeError( _coreAbsStrings.GetString( "STR_RS_INSUFFICIENT_PRIVILEGE" ) );
      }

      return Module.ExportToExcel( session, itemId, itemType, reportIfTruncated, continueIfTruncated, inputParameters,
        getOutputStream, out truncations, out missingParams );
    }

    /// <summary>
    /// Wraps the stream-callback overload for callers that need a pooled StreamedFile. The temp
    /// file is created only when the export asks for an output stream, and either ownership passes
    /// to the stream pool or the finally block disposes what was opened.
    /// </summary>
    public bool ExportItemToExcel( ISession session, long itemId, ConfigLockType itemType, bool reportIfTruncated, bool continueIfTruncated,
       InputParameterPackage inputParameters, out StreamedFile streamedFile, out List<DataProviderInputDefinitions> missingParams,
       out List<ExportTruncation> truncations )
    {
      TempFileStorage.TempFile tmpFile = null;
      System.IO.Stream outStream = null;
      System.IO.Stream streamedFileWrapper = null;

      Session realSession = CoreAbsSession.SafelyCastToSession( session );

      try
      {
        // Captures the temp file and stream in locals so they can be finalized or disposed after
        // the export returns.
        Func<System.IO.Stream> outputStreamGetter = () =>
        {
          tmpFile = CoreUtility.GetTempFileStorage( realSession ).CreateNewTempFile();
          outStream = tmpFile.GetStream( false );
          return outStream;
        };

        bool cachedFile = ExportItemToExcel( new CoreAbsSession( session ), itemId, itemType, reportIfTruncated, continueIfTruncated,
          inputParameters, outputStreamGetter, out missingParams, out truncations );

        if( cachedFile )
        {
          // cachedFile only returns true if outputStreamGetter has been called and fulfilled
          outStream.Flush();
          // The stream is closed before wrapping so the wrapper reads the completed file and its
          // Length is final.
          outStream.Close();
          streamedFileWrapper = UtilityMethods.CreateDisposableStreamWrapper( tmpFile, false );
          streamedFile = new StreamedFile( streamedFileWrapper )
          {
            Length = streamedFileWrapper.Length
          };

          StreamService.AddStreamedFileToPool( streamedFile );
          // Clearing both locals hands ownership to the pool, so the finally block does not
          // dispose streams the pool now holds.
          outStream = null;
          streamedFileWrapper = null;
        }
        else
        {
          // A false export result, such as missing parameters or a truncation stop, returns no
          // file, and any stream that was opened is disposed in the finally block.
          streamedFile = null;
        }

        return cachedFile;
      }
      finally
      {
        if( outStream != null )
        {
          outStream.Dispose();
        }

        if( streamedFileWrapper != null )
        {
          streamedFileWrapper.Dispose();
        }
      }
    }

    public string SaveDashboardXml( ISession session, long dashboardId, string xml )
    {
      GuardSession( session );

      // Modify rights are checked before the dashboard is loaded, so a user without rights learns
      // nothing about whether the ID exists.
      if( !_itemService.CheckUserAccessLevel( session, dashboardId, ItemAccessLevel.Modify, ConfigLockType.Dashboard ) )
      {
        throw new MeldanixException( _coreAbsStrings.GetString( "STR_RS_USER_DOES_NOT_HAVE_MODIFY_RIGHTS" ), "NO_RIGHTS" );
      }

      IItem dashboard = _dashboardProvider.FromID( session, dashboardId );
      if( dashboard == null )
      {
        throw new ItemNotFoundError( ConfigLockType.Dashboard, dashboardId );
      }

      // The layout is rejected only when the dashboard is neither normal nor public.
      if( !dashboard.IsNormal && !dashboard.IsPublic )
      {
        throw new MeldanixException( _coreAbsStrings.GetString( "STR_RS_DASHBOARD_NEEDS_TO_BE_NORMAL_PUBLIC" ), "INCORRECT_MODE" );
      }

      // The order is save layout, bump the modification date, write the audit entry, then return
      // the freshly generated full XML rather than echoing the input.
      _itemService.SaveXmlLayout( session, dashboard, xml );
      _itemDataAccess.UpdateDashboardModificationDate( session.DataSourceName, dashboardId );
      _loggingService.LogDashboardConfigurationUpdated( session, dashboardId );
      return _itemService.GetXml( session.DataSourceName, dashboard, session.User.ID, false, true ).FullXml;
    }

    public void AcquireConfigLock( ISession session, long id, ConfigLockType itemType,
       string[] configKeys, out Element status, out Element updatePackage )
    {
      GuardSession( session );
      status = new Element( "Status" );
      try
      {
        // Passing true makes ProcessItemLock attempt to acquire the lock.
        ConfigLockStatus lockStatus = ProcessItemLock( session, id, itemType, true );
        status["obtained"] = lockStatus.LockObtained;
        status["locktime"] = lockStatus.LockTime;
        // A null lock holder, which AdaptUserInfo can return, leaves the lockuser field unset.
        if( lockStatus.UserWithLock != null )
        {
          // The lock holder is only reported when known, which for categories and data providers
          // depends on the user still resolving by ID.
          status["lockuser"] = lockStatus.UserWithLock.DisplayName;
        }
      }
      catch( InsufficientPrivilegeError )
      {
      }
      catch( ReportingDashboards.Core.ServiceErrors.InsufficientPrivilegeError )
      {
      }
      finally
      {
        // Runs in finally, so the configuration is read even when the lock attempt fails; after a
        // swallowed privilege error the caller gets a Status with no fields plus the
        // configuration, while other exceptions still propagate.
        updatePackage = Configuration.ConfigurationSerializer.GetItemConfiguration( session, id, itemType, configKeys );
      }
    }

    public void ReleaseConfigLock( ISession session, long id, ConfigLockType itemType )
    {
      GuardSession( session );
      // Releasing ignores the returned status, which is null for unlocks anyway.
      ProcessItemLock( session, id, itemType, false );
    }

    public void GuardSession( ISession session )
    {
      // Checks run in this order, and the first failure throws, so a user without module access
      // gets that error even on an unlicensed system.
      GuardModuleAccess(session);
      GuardLicensed( session );
      GuardReportingDataSource( session );
    }

    public void GuardLicensed( ISession session )
    {
      // Licensing is checked per data source, so the same handler can pass for one data source and
      // fail for another.
      if( !_coreAbsLicenseManager.IsProductLicensed( session.DataSourceName, ProductType.ReportingDashboards ) )
      {
        throw new InvalidLicensingException( _coreAbsStrings.GetString( "STR_RC_RS_SYSTEM_NOT_LICENSED_FOR_REPORTING_DASHBOARD" ) );
      }
    }

    public void GuardModuleAccess( ISession session )
    {
      if( !_productAccessService.HasAdminPrivilegeOrProductAccess( session ) )
      {
        throw new MeldanixException( _coreAbsStrings.GetString( "STR_RC_USER_HAS_NO_ACCESS_TO_RPT_DASHBOARDS" ), "STR_NO_MODULE_ACCESS" );
      }
    }

    public void GuardReportingDataSource( ISession session )
    {
      if(!_module.IsReportingDataSourceSet( session.DataSourceName ))
      {
        throw new MeldanixException( _coreAbsStrings.GetString( "STR_RS_REPORTING_DATASOURCE_MUST_BE_CONFIGURED" ), "STR_NO_REPORTING_DATASOURCE" );
      }
    }

    /// <summary>
    /// Gets config keys and returns the serialized element corresponding to the id
    /// </summary>
    /// <param name="session">The user's current session</param>
    /// <param name="itemId">Item Id</param>
    /// <param name="itemType">The type of the item</param>
    /// <param name="configkeys">Config keys</param>
    /// <returns>An unpacked element for the given Item</returns>
    private Public.IElement GetConfiguration( ISession session, long itemId, ConfigLockType itemType, string[] configkeys )
    {
      // Dashboards and reports serialize through the item service, while categories and data
      // providers use their own services.
      switch( itemType )
      {
        case ConfigLockType.Dashboard:
          return _itemService.SerializeDashboard( session, itemId, configkeys );
        case ConfigLockType.Report:
          return _itemService.SerializeReport( session, itemId, configkeys );
        case ConfigLockType.Category:
          return _categoryService.SerializeCategory( session, itemId, configkeys );
        case ConfigLockType.DataProvider:
          return _dataProviderService.SerializeDataProvider( session, itemId, configkeys );
        default:
          throw new ArgumentException( $"Unknown item type: {itemType}" );
      }
    }

    /// <summary>
    /// Dashboards and reports lock through their own static types, while categories and data
    /// providers go through the lock scope service and are adapted to this ConfigLockStatus. The
    /// returned status is null when releasing a lock.
    /// </summary>
    private static ConfigLockStatus ProcessItemLock( ISession session, long id, ConfigLockType type, bool acquireLock )
    {
      ConfigLockStatus status = null;
      switch( type )
      {
        case ConfigLockType.Dashboard:
          if( acquireLock )
          {
            Dashboard.TryLock( session, id, out status );
          }
          else
          {
            Dashboard.Unlock( session, id );
          }

          break;
        case ConfigLockType.Category:
        case ConfigLockType.DataProvider:
          if( acquireLock )
          {
            // The lock scope service returns a status of a different type, so it is converted
            // here.
            status = AdaptTryLockObject( session, id, type );
          }
          else
          {
            // A new CoreAbsSession is built around the session for each call to the scope service.
            GetLockScopeService().UnlockObject( new ConfigLockScope( id, type ), new CoreAbsSession( session ) );
          }

          break;
        case ConfigLockType.Report:
          if( acquireLock )
          {
            Report.TryLock( session, id, out status );
          }
          else
          {
            Report.Unlock( session, id );
          }

          break;
        default:
          throw new ArgumentException( "type" );
      }

      return status;
    }

    private static ConfigLockStatus AdaptTryLockObject( ISession session, long id, ConfigLockType type )
    {
      ReportingDashboards.ConfigLockStatus lockStatus;
      GetLockScopeService().TryLock( new ConfigLockScope( id, type ), new CoreAbsSession( session ), out lockStatus );

      return new ConfigLockStatus
      {
        LockObtained = lockStatus.LockObtained,
        LockTime = lockStatus.LockTime,
        UserWithLock = AdaptUserInfo( session.DataSourceName, lockStatus.UserWithLock )
      };
    }

    private static UserInfo AdaptUserInfo( string dataSourceName, ReportingDashboards.CoreAbstractions.Meldanix.Core.ICoreAbsUserInfo absUserInfo )
    {
      UserInfo userInfo = null;

      // Returns null when there is no holder or no user with that ID exists in the data source.
      if(absUserInfo != null)
      {
        User user = User.FromID( dataSourceName, absUserInfo.ID );
        if(user != null)
        {
          userInfo = new UserInfo( user );
        }
      }

      return userInfo;
    }

    private static IConfigLockScopeService GetLockScopeService()
    {
      // The service is resolved from the provider on every call instead of being stored in a
      // field.
      return ReportingDashboardsProvider.GetRequiredService<IConfigLockScopeService>();
    }

    private DevExpressVersion GetDevExpressVersion( string devExpressString )
    {
      if( StringUtils.IsNullOrEmpty( devExpressString ) )
      {
        return DevExpressVersion.DevExpress18_1;
      }

      return Utilities.FromString( devExpressString );
    }
  }
}
