using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.Data;
using Meldanix.Public;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Defines the contract specifying a strongly-typed class that represents an IServiceMethodHandler for Report Engine.</para>
    /// <para/>
    /// </summary>
    public interface IServiceMethodHandler
    {

        /// <summary>
        /// Gets currency formats.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <returns>Array of currency formats.</returns>
        IEnumerable<ICurrencyFormat> GetCurrencyFormats(ISession session);

        /// <summary>
        /// Gets Dashboard XML for respective admin component
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="dashboardID">ID of dashboard</param>
        /// <param name="adminType">admin component requesting the Dashboard configuration</param>
        /// <param name="version">V11, V12 The version of the xml to return.</param>
        /// <param name="keys">The keys that are already owned</param>
        IElement GetDashboardConfiguration(ISession session, long dashboardID, AdministrationDashboardType adminType, OnBaseVersion version, string keys);

        /// <summary>
        /// Gets the Xml of the dashboard for OSME usage
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="dashboardId">ID of dashboard</param>
        /// <param name="includeCustomization">If true includes the customization element in xml</param>
        /// <param name="fullScreenCustomization">If true creates an osmeClientConfiguration with full-screen=true</param>
        /// <param name="devExpressString">String representation of the DevExpress report to be used as the viewer document source</param>
        /// <returns>The XML for a DevExpress report viewer serializer.</returns>
        string GetDashboardXml(ISession session, long dashboardId, bool includeCustomization, bool fullScreenCustomization, string devExpressString);

        /// <summary>
        /// Resolves matching values from a target column in a selfreferential dataprovider.
        /// </summary>
        /// <param name="session">valid session.</param>
        /// <param name="dataProviderID">data provider associated with targetCol</param>
        /// <param name="targetColumnID">column to return results from the data provider.</param>
        /// <param name="paramElementList">element list of input parameters.</param>
        /// <param name="targetDataType">target data type</param>
        /// <returns>ElementList of unique values for targetCol</returns>
        /// <exception cref="T:System.ArgumentNullException">session, targetCol is null</exception>
        /// <exception cref="T:System.UnauthorizedAccessException">user does not have permission to access auto fill selfreference- restricted dataprovider instance</exception>
        /// <exception cref="T:System.InvalidOperationException">targetCol could not be found, dataprovider has no input restrictions</exception>
        ElementList ResolveValuesDomain(ISession session, long dataProviderID, string targetColumnID, ElementList paramElementList, InputDataType targetDataType);

        /// <summary>
        /// Determines the specified timeZone and sets it in the cache to be used for the current session.
        /// </summary>
        /// <param name="session">valid session.</param>
        /// <param name="utcOffsetMs">UTC offset in milliseconds to set.</param>
        /// <exception cref="T:System.FormatException">The string representation of <paramref name="utcOffsetMs"/> is not valid.</exception>
        void UpdateTimeZone(ISession session, string utcOffsetMs);

        /// <summary>
        /// Creates an element representation of an item (currently, this will return either a report or a dashboard).
        /// </summary>
        /// <param name="session">valid session.</param>
        /// <param name="itemId">id of requested item.</param>
        /// <param name="itemType">type of the specified item.</param>
        /// <param name="keys">a set of keys that are already owned by the client</param>
        /// <returns>The specified item's XML representation as an element.</returns>
        IElement GetItemConfiguration(ISession session, long itemId, ConfigLockType itemType, string keys);

        /// <summary>
        /// Gets the items display options for the session.
        /// </summary>
        /// <param name="session">valid session.</param>
        /// <param name="itemId">id of requested item.</param>
        /// <param name="configType">ConfigLockType</param>
        /// <returns>element list of ItemDisplayOptions</returns>
        IElement GetItemDisplayActions(ISession session, long itemId, long configType);

        /// <summary>
        /// Gets the report params associated with user session (required and optional).
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="reportId">The report Id.</param>
        /// <returns>Collection of params.</returns>
        IEnumerable<DataProviderInputDefinitions> GetReportParamsDef(ISession session, long reportId);

        /// <summary>
        /// Gets the dashboard params associated with user session (required and optional).
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="dashboardId">The dashboard Id.</param>
        /// <returns>Collection of params.</returns>
        IEnumerable<DataProviderInputDefinitions> GetDashboardParamsDef(ISession session, long dashboardId);

        /// <summary>
        /// Gets the users privileges for the specified item id.
        /// Currently, only dashboard types are supported
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="itemId">The id.</param>
        /// <param name="itemType">The type of item</param>
        /// <param name="priv">Out param that will be populated with the calculated privs for the specified item.</param>
        /// <returns>The associated information with the requested item including access information.</returns>
        DataObject GetUserAccess(ISession session, long itemId, ConfigLockType itemType, out ProductPrivilegeFlags priv);

        /// <summary>
        /// Exports the dashboard to excel and converts to a collection of streams.
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="itemId">id of dashboard to be exported to Excel</param>
        /// <param name="itemType">The type of item</param>
        /// <param name="reportIfTruncated">Flag indicating if the export should report back on truncated items.</param>
        /// <param name="continueIfTruncated">Flag instructing the export to continue even if a row truncation occurs.</param>
        /// <param name="inputParameters">Input parameters used to serve the report.</param>
        /// <param name="getOutputStream">Callback to obtain an output stream where the excel report should be sent through.</param>
        /// <param name="missingParams">List of input parameters that are missing from the input parameters if the method returned false; otherwise null.</param>
        /// <param name="truncations">null if no truncations occurred, otherwise the collection of data providers that truncated.</param>
        /// <returns>true if the export occurred successfully, otherwise false</returns>
        bool ExportItemToExcel(ICoreAbsSession session, long itemId, ConfigLockType itemType, bool reportIfTruncated, bool continueIfTruncated, InputParameterPackage inputParameters, Func<Stream> getOutputStream, out List<DataProviderInputDefinitions> missingParams, out List<ExportTruncation> truncations);

        /// <summary>
        /// Exports the dashboard to excel and converts to a collection of streams.
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="itemId">id of dashboard to be exported to Excel</param>
        /// <param name="itemType">The type of item</param>
        /// <param name="reportIfTruncated">Flag indicating if the export should report back on truncated items.</param>
        /// <param name="continueIfTruncated">Flag instructing the export to continue even if a row truncation occurs.</param>
        /// <param name="inputParameters">Input parameters used to serve the report.</param>
        /// <param name="streamedFile">The instance containing a stream for reading excel byte data.</param>
        /// <param name="missingParams">List of input parameters that are missing from the input parameters if the method returned false; otherwise null.</param>
        /// <param name="truncations">null if no truncations occurred, otherwise the collection of data providers that truncated.</param>
        /// <returns>true if the export occurred successfully, otherwise false</returns>
        bool ExportItemToExcel(ISession session, long itemId, ConfigLockType itemType, bool reportIfTruncated, bool continueIfTruncated, InputParameterPackage inputParameters, out StreamedFile streamedFile, out List<DataProviderInputDefinitions> missingParams, out List<ExportTruncation> truncations);

        /// <summary>
        /// Saves the DashboardXMl for the given dashboard
        /// </summary>
        /// <param name="session">Valid V2 session.</param>
        /// <param name="dashboardId">ID of dashboard</param>
        /// <param name="xml">Dashboard XML</param>
        /// <returns>DevExpress XMl that was saved</returns>
        string SaveDashboardXml(ISession session, long dashboardId, string xml);

        /// <summary>
        /// Determines whether the client request needs to request a dashboard with input parameters or not
        /// </summary>
        /// <param name="session">valid session.</param>
        /// <param name="itemID">dashboard instance dashboard num</param>
        /// <param name="itemType">type of the specified item.</param>
        /// <param name="inputPackage">params user puts in on client request</param>
        /// <param name="firstRequest">indicating whether the client wants the process of creating input over</param>
        /// <returns>
        /// true to send user to prompting window or input helper
        /// </returns>
        bool RequiredParametersMissing(ISession session, long itemID, ConfigLockType itemType, InputParameterPackage inputPackage, bool firstRequest);

        /// <summary>
        /// Determines whether config locks are taken correctly as indicated to acquire rather then simply returning requested keys
        /// from a client request. This works in tandem with <see cref="ReleaseConfigLock"/>
        /// </summary>
        /// <param name="session">valid session</param>
        /// <param name="id">item whos indicated key is being requested</param>
        /// <param name="itemType">type of the specified item.</param>
        /// <param name="configKeys">config item type whose key is being requested</param>
        /// <param name="status">Status indicating lock value, user name, lock aquisition time</param>
        /// <param name="updatePackage">returns a package that will hold associate admin types and their dashboard representation </param>
        void AcquireConfigLock(ISession session, long id, ConfigLockType itemType, string[] configKeys, out Element status, out Element updatePackage);

        /// <summary>
        /// Releases a lock on a specified key
        /// </summary>
        /// <param name="session">valid session to determine which user is on which config lock, also gives access to configModule</param>
        /// <param name="id">The unique ID of instance that is on lock</param>
        /// <param name="itemType">type of the specified item.</param>
        void ReleaseConfigLock(ISession session, long id, ConfigLockType itemType);

        /// <summary>
        /// Indicates if the session is valid
        /// </summary>
        /// <param name="session">valid session</param>
        /// <exception cref="ArgumentNullException">session is null</exception>
        /// <exception cref="Meldanix.Types.ExpiredSessionException">session is disabled or expired</exception>
        void GuardSession(ISession session);

        /// <summary>
        /// Determines whether the specified session (in the client request context) has license access.
        /// </summary>
        /// <param name="session">session instance</param>
        /// <exception cref="ArgumentNullException">session is null</exception>
        /// <exception cref="System.UnauthorizedAccessException">The session user does not have access to the report features.</exception>
        /// <exception cref="Meldanix.Types.UnauthorizedSessionException">The session user does not have access to the report features.</exception>
        void GuardLicensed(ISession session);

        /// <summary>
        /// Indicates if the user has been granted rights to access the technology via the Module Group
        /// </summary>
        /// <param name="session">valid session</param>
        /// <exception cref="ArgumentNullException">session is null</exception>
        /// <exception cref="System.ArgumentException">session DataSourceName is null.</exception>
        void GuardModuleAccess(ISession session);

        /// <summary>
        /// Indicates if session's DataSourceName is configured as the ReportingDataSource in the the moduleSettings
        /// </summary>
        /// <param name="session">valid session</param>
        /// <exception cref="ArgumentNullException">session is null</exception>
        /// <exception cref="System.ArgumentException">session DataSourceName is null.</exception>
        void GuardReportingDataSource(ISession session);

    }
}
