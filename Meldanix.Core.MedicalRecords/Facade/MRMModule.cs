/*
 * Gathers the shared privilege, client-permission, configuration-right and license checks for the
 * medical records modules, and exposes those modules through one facade that builds each module on
 * demand. MRMModuleBase stores the session first and then runs a context privilege check from its
 * constructor, so a module that fails that check is never created. Most checks come in pairs: a
 * Has member returns a bool, and a Check member throws an exception with the same localized
 * insufficient-privileges text. The license and client-permission checks pass when any one input
 * is granted, but CheckUser needs every right. MRMModule keeps one lazily created instance of each
 * module, and every instance shares the session the facade was given.
 */
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Batch;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.Facade.Burn;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Localization;
using Newtonsoft.Json.Linq;

namespace Meldanix.Core.MedicalRecords.Facade
{
  /// <summary>
  /// The base class for all of the MRM Modules.  Contains methods to check the MRM licensing and privileges
  /// </summary>
  internal class MRMModuleBase
  {
    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    internal MRMModuleBase( Session session, params MedicalRecordsContextType[] supportsOneOfTheseContexts )
    {
      // Session is assigned before the privilege check because CheckPrivilege reads Session and
      // Session.User.ID. If these two lines were reversed, the check would read a null session.
      Session = session;
      // A failed check throws out of the constructor, so no instance exists for a caller without
      // the context's privileges. When no contexts are passed, as MRMModule does, the params array
      // is empty rather than null, and the outcome depends on what GetRequiredPrivileges returns
      // for it.
      CheckPrivilegeForContext( supportsOneOfTheseContexts );
    }
    #endregion

    #region Properties

    /// <summary>
    ///  Gets the session object
    /// </summary>
    internal Session Session
    {
      get;
      // The setter is private, so the session is fixed at construction and every check in this
      // class reads the same one.
      private set;
    }

    #endregion

    #region Member Methods

    /// <summary>
    /// The base returns a new empty array on every read. GetDisplayColumnsList therefore throws for
    /// every UIContextType unless a derived class overrides this with the contexts it serves, and
    /// MRMModule does not override it.
    /// </summary>
    protected virtual Meldanix.Common.Core.Healthcare.UIContextType[] AllowedDisplayColumns
    {
      get
      {
        return new Meldanix.Common.Core.Healthcare.UIContextType[]
        {
        };
      }
    }

    /// <summary>
    /// Gets the display columns that will display for each MRM view
    /// </summary>
    internal DisplayColumnList GetDisplayColumnsList( UIContextType uiContextType )
    {
      // Example: with the base's empty list, Contains is false for any input, so the exception
      // below is raised before any metadata lookup.
      if ( !AllowedDisplayColumns.Contains( uiContextType ) )
      {
        throw new Exception( "Invalid UIContextType to retrieve display columns" );
      }

      // The column metadata is looked up by both the UI context and the session's data source
      // name.
      return DisplayColumns.GetMetaDataDisplayColumns( uiContextType, Session.DataSourceName );
    }



    /// <summary>
    /// This method is used by the core MRM module to determine if a user can create deficiencies
    /// </summary>
    internal bool CanCreateDeficiencies
    {
      get
      {
        bool canCreate = false;

        // Three routes grant creation, tried in order: CreateDeficiencies and RequestDeficiencies
        // together; or either ModifyChartIndexing or CreateChart; or scan queue access plus
        // CreateTranscriptionReviewRequest. Example: a user holding only CreateDeficiencies fails
        // the first route and gets true only if a later route holds.
        if ( HasPrivilege( MedicalRecordsPrivilegeType.CreateDeficiencies ) &&
             HasPrivilege( MedicalRecordsPrivilegeType.RequestDeficiencies ) )
        {
          canCreate = true;
        }
        else if ( HasPrivilege( MedicalRecordsPrivilegeType.ModifyChartIndexing ) ||
                  HasPrivilege( MedicalRecordsPrivilegeType.CreateChart ) )
        {
          canCreate = true;
        }
        else if ( HasIndexingAndScanQueueAccess && HasPrivilege( MedicalRecordsPrivilegeType.CreateTranscriptionReviewRequest ) )
        {
          canCreate = true;
        }

        return canCreate;
      }
    }

    /// <summary>
    /// A helper method to check privileges that are required by a given MRM context
    /// </summary>
    internal void CheckPrivilegeForContext( params MedicalRecordsContextType[] supportsOneOfTheseContexts )
    {
      // GetRequiredPrivileges maps the contexts to the privileges they need. A null result means
      // no check is made at all, while any non-null result is sent to CheckPrivilege.
      IEnumerable<MedicalRecordsPrivilegeType> requiredPrivs = supportsOneOfTheseContexts.GetRequiredPrivileges();

      if ( requiredPrivs != null )
      {
        // ToArray turns the sequence into an array for the params call. If that array is empty,
        // CheckPrivilege throws rather than passing.
        CheckPrivilege( requiredPrivs.ToArray() );
      }
    }

    /// <summary>
    /// Checks to see if the user has at least one of the privileges in the list
    /// </summary>
    internal bool HasPrivilege( params MedicalRecordsPrivilegeType[] requiresOneOfThesePrivileges )
    {
      // no privs are required to call a method or none were passed in
      if ( requiresOneOfThesePrivileges == null || requiresOneOfThesePrivileges.Length == 0 )
      {
        // A null or empty list yields false, so an empty list cannot be used to mean that nothing
        // is required.
        return false;
      }

      // Check privs
      if ( !Privilege.CheckPrivilege( Session, Session.User.ID, requiresOneOfThesePrivileges ) )
      {
        return false;
      }

      // The session, the user's ID and the whole list go to Privilege.CheckPrivilege, and its
      // answer alone decides the result.
      return true;
    }

    /// <summary>
    ///   Checks to see whether a product is licensed
    /// </summary>
    /// <param name="requiresOneOfTheseProductTypes"> The licenses to check for </param>
    internal void CheckLicense( params ProductType[] requiresOneOfTheseProductTypes )
    {
      // Starts false, so a null list, an empty list, or a list with no licensed product all end in
      // the exception below.
      var hasLicense = false;

      if ( requiresOneOfTheseProductTypes != null )
      {
        foreach ( var productType in requiresOneOfTheseProductTypes )
        {
          // The loop stops at the first licensed product, and later entries are not queried.
          if ( IsLicensed( productType ) )
          {
            hasLicense = true;
            break;
          }
        }
      }

      if ( !hasLicense )
      {
        // A missing license reports the same insufficient-privileges text as a missing privilege,
        // so the message does not tell the two apart.
        throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
      }
    }

    /// <summary>
    /// Checks to see if a product is licensed
    /// </summary>
    /// <param name="productType"> The productType to check </param>
    /// <returns> True if licensed, false if not </returns>
    internal bool IsLicensed(ProductType productType)
    {
      // A license manager is fetched on each call for the session's data source, so licensing is
      // judged by data source, not by user.
      return Meldanix.Core.License.LicenseManager.GetLicenseManager( Session.DataSourceName ).IsProductLicensed( productType );
    }

    /// <summary>
    /// Checks to see if the user has at least one of the privileges in the list, and throws an exception otherwise
    /// </summary>
    internal void CheckPrivilege( params MedicalRecordsPrivilegeType[] requiresOneOfThesePrivileges )
    {
      // This is the throwing counterpart of HasPrivilege: the null or empty input that makes
      // HasPrivilege return false makes this method throw.
      if ( requiresOneOfThesePrivileges == null || requiresOneOfThesePrivileges.Length == 0 )
      {
        throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
      }

      // Check privs
      if ( !Privilege.CheckPrivilege( Session, Session.User.ID, requiresOneOfThesePrivileges ) )
      {
        // Both failure paths raise the same localized message, so a caller cannot tell an empty
        // requirement from a denied one.
        throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
      }
    }

    /// <summary>
    ///   Checks to see if the user has any of the client privileges
    /// </summary>
    /// <param name="privs"> The client privileges </param>
    /// <returns> True if user has at least one of the privileges, false otherwise </returns>
    internal bool HasClientPrivilege( params Meldanix.ClientPrivilege[] privs )
    {
      // Count calls AccessPermissions for every privilege, even after one succeeds. The result is
      // true when at least one is granted, and an empty array gives a count of 0 and so false.
      if ( privs == null || privs.Count( p => User.AccessPermissions( Session, p ) ) == 0 )
      {
        return false;
      }

      return true;
    }

    /// <summary>
    ///   Checks to see if the user has any of the client privileges
    /// </summary>
    /// <param name="privs"> The client privileges </param>
    internal void CheckClientPrivilege( params Meldanix.ClientPrivilege[] privs )
    {
      // Uses the same test as HasClientPrivilege, but a null list, an empty list, or no granted
      // privilege throws instead of returning false.
      if ( privs == null || privs.Count( p => User.AccessPermissions( Session, p ) ) == 0 )
      {
        throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
      }
    }

    /// <summary>
    /// Checks to see whether a user has indexing and scan queue access
    /// </summary>
    internal void CheckIndexingAndScanQueues()
    {
      // Delegates to HasIndexingAndScanQueueAccess, so each call reloads the scan queue list.
      if ( !HasIndexingAndScanQueueAccess )
      {
        throw new Exception( Strings.GetString( "STR_RC_INSUFFICIENTPRIVILEGES" ) );
      }
    }

    /// <summary>
    /// Checks to see whether a user has indexing and scan queue access
    /// </summary>
    internal bool HasIndexingAndScanQueueAccess
    {
      get
      {
        // Both conditions must hold: the IndexDepartment client permission, and at least one scan
        // queue returned for the session. Without the permission, the queues are never loaded.
        if ( User.AccessPermissions( Session, ClientPrivilege.IndexDepartment ) )
        {
          ScanQueueList scanQueues = ScanQueue.GetScanQueues( Session );

          // A null list is treated like an empty one, and either gives false.
          return scanQueues != null && scanQueues.HasItems();
        }

        return false;
      }
    }

    /// <summary>
    /// Determines if the user has the proper rights to modify the system configuration.
    /// </summary>
    /// <param name="rights">The collection of rights being checked</param>
    internal void CheckUser(params ConfigurationRight[] rights)
    {
      // An empty or null rights array is treated as missing rights and throws; otherwise every
      // right passed in must be held.
      if (rights == null || rights.Length == 0)
      {
        throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
      }

      foreach (var element in rights)
      {
        var dummy = element;

        // Unlike the license and client-permission checks, this one requires every right. The loop
        // throws on the first missing right, and rights after it are not checked.
        if (!User.AccessPermissions(Session, element))
        {
          throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// A MedicalRecords.Facade module providing access to the MRM modules
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Facade! see doc on Recreatable")]
  internal class MRMModule : MRMModuleBase
  {
    /// <summary>
    /// Each field caches one module instance and stays null until its property is first read. The
    /// class defines no Dispose for these fields, which is the subject of the analysis rule
    /// suppressed above.
    /// </summary>
    private AnalysisAdminModule _analysisAdminModule;
    private AnalysisModule _analysisModule;
    private AnalystReviewNotesModule _analystReviewNotesModule;
    private BurnErrorsAdminModule _burnErrorsAdminModule;
    private ChartAccessAdminModule _chartAccessAdminModule;
    private ChartHoldAdminModule _chartHoldAdminModule;
    private ChartHoldModule _chartHoldModule;
    private ChartSearchModule _chartSearchModule;
    private ChartlessDocumentsModule _chartlessDocumentsModule;
    private CodingAdminModule _codingAdminModule;
    private CodingModule _codingModule;
    private CommonModule _commonModule;
    private CompletionDeficiencyModule _completionDeficiencyModule;
    private CompletionModule _completionModule;
    private ConfidentialityCodesModule _confidentialityCodesModule;
    private CorrectionModule _correctionModule;
    private CorrectionTaskModule _correctionTaskModule;
    private CorrectionsAdminModule _correctionsAdminModule;
    private DeficiencyAdminModule _deficiencyAdminModule;
    private DeficiencyCreatorCommonModule _deficiencyCreatorCommonModule;
    private DeficiencyCreatorModule _deficiencyCreatorModule;
    private DeficiencyCreatorStagedModule _deficiencyCreatorStagedModule;
    private DeficiencyReanalysisAdminModule _deficiencyReanalysisAdminModule;
    private DeficiencyReanalysisModule _deficiencyReanalysisModule;
    private GrantChartAccessAdminModule _grantChartAccessAdminModule;
    private InternalMailModule _internalMailModule;
    private MRMConfigurationModule _mrmConfigurationModule;
    private PatientCensusModule _patientCensusModule;
    private PhysicianAdminModule _physicianAdminModule;
    private PhysicianModule _physicianModule;
    private PreAnalysisModule _preAnalysisModule;
    private ProxyCompletionDeficiencyModule _proxyCompletionDeficiencyModule;
    private ProxyCompletionModule _proxyCompletionModule;
    private ReanalysisAdminModule _reanalysisAdminModule;
    private ReanalysisModule _reanalyisModule;
    private ReviewQueueAdminModule _reviewQueueAdminModule;
    private ReviewQueueModule _reviewQueueModule;
    private SystemNotificationsAdminModule _systemNotificationsAdminModule;
    private WorkflowModule _workflowModule;
    private BurnActionModule _burnActionModule;
    /// <summary>
    /// Holds the same session passed to the base constructor. Every module created below receives
    /// this one, so the modules and the base checks all work against a single session.
    /// </summary>
    private Session _session;

    /// <summary>
    /// The facade itself asks no context privilege; each module checks its own when it is built.
    /// </summary>
    internal MRMModule( Session session )
      : base( session )
    {
      _session = session;
    }

    #region Properties

    /// <summary>
    /// Every property below follows one pattern: on first read it builds the module with _session
    /// and caches it, and later reads return that same instance. If a module constructor throws,
    /// the field stays null and the next read tries again.
    /// </summary>
    internal AnalysisModule Analysis
    {
      get
      {
        if ( _analysisModule == null )
        {
          _analysisModule = new AnalysisModule( _session );
        }
        return _analysisModule;
      }
    }

    internal AnalysisAdminModule AnalysisAdmin
    {
      get
      {
        if ( _analysisAdminModule == null )
        {
          _analysisAdminModule = new AnalysisAdminModule( _session );
        }
        return _analysisAdminModule;
      }
    }

    internal AnalystReviewNotesModule AnalystReviewNotes
    {
      get
      {
        if ( _analystReviewNotesModule == null )
        {
          _analystReviewNotesModule = new AnalystReviewNotesModule( _session );
        }
        return _analystReviewNotesModule;
      }
    }

    internal BurnErrorsAdminModule BurnErrorsAdmin
    {
      get
      {
        if ( _burnErrorsAdminModule == null )
        {
          _burnErrorsAdminModule = new BurnErrorsAdminModule( _session );
        }
        return _burnErrorsAdminModule;
      }
    }

    internal ChartAccessAdminModule ChartAccessAdmin
    {
      get
      {
        if ( _chartAccessAdminModule == null )
        {
          _chartAccessAdminModule = new ChartAccessAdminModule( _session );
        }
        return _chartAccessAdminModule;
      }
    }

    /// <summary>
    /// The property has the same name as its type. Inside the getter, C# resolves that name to the
    /// type for the constructor call, as it allows when a member and its type share a name.
    /// </summary>
    internal ChartHoldAdminModule ChartHoldAdminModule
    {
      get
      {
        if ( _chartHoldAdminModule == null )
        {
          _chartHoldAdminModule = new ChartHoldAdminModule( _session );
        }
        return _chartHoldAdminModule;
      }
    }

    internal ChartHoldModule ChartHoldModule
    {
      get
      {
        if ( _chartHoldModule == null )
        {
          _chartHoldModule = new ChartHoldModule( _session );
        }
        return _chartHoldModule;
      }
    }

    internal ChartlessDocumentsModule ChartlessDocuments
    {
      get
      {
        if ( _chartlessDocumentsModule == null )
        {
          _chartlessDocumentsModule = new ChartlessDocumentsModule( _session );
        }
        return _chartlessDocumentsModule;
      }
    }

    internal ChartSearchModule ChartSearch
    {
      get
      {
        if ( _chartSearchModule == null )
        {
          _chartSearchModule = new ChartSearchModule( _session );
        }
        return _chartSearchModule;
      }
    }

    internal CodingModule Coding
    {
      get
      {
        if ( _codingModule == null )
        {
          _codingModule = new CodingModule( _session );
        }
        return _codingModule;
      }
    }

    internal CodingAdminModule CodingAdmin
    {
      get
      {
        if ( _codingAdminModule == null )
        {
          _codingAdminModule = new CodingAdminModule( _session );
        }
        return _codingAdminModule;
      }
    }

    /// <summary>
    /// Reading Common builds only the CommonModule and creates no other module.
    /// </summary>
    internal CommonModule Common
    {
      get
      {
        if ( _commonModule == null )
        {
          _commonModule = new CommonModule( _session );
        }
        return _commonModule;
      }
    }

    internal CompletionDeficiencyModule CompletionDeficiencyModule
    {
      get
      {
        if ( _completionDeficiencyModule == null )
        {
          _completionDeficiencyModule = new CompletionDeficiencyModule( _session );
        }
        return _completionDeficiencyModule;
      }
    }

    internal CompletionModule CompletionModule
    {
      get
      {
        if ( _completionModule == null )
        {
          _completionModule = new CompletionModule( _session );
        }
        return _completionModule;
      }
    }

    internal ConfidentialityCodesModule ConfidentialityCodeModule
    {
      get
      {
        if ( _confidentialityCodesModule == null )
        {
          _confidentialityCodesModule = new ConfidentialityCodesModule( _session );
        }
        return _confidentialityCodesModule;
      }
    }

    internal CorrectionModule CorrectionModule
    {
      get
      {
        if ( _correctionModule == null )
        {
          _correctionModule = new CorrectionModule( _session );
        }
        return _correctionModule;
      }
    }

    internal CorrectionsAdminModule CorrectionsAdminModule
    {
      get
      {
        if ( _correctionsAdminModule == null )
        {
          _correctionsAdminModule = new CorrectionsAdminModule( _session );
        }
        return _correctionsAdminModule;
      }
    }

    internal CorrectionTaskModule CorrectionTask
    {
      get
      {
        if ( _correctionTaskModule == null )
        {
          _correctionTaskModule = new CorrectionTaskModule( _session );
        }
        return _correctionTaskModule;
      }
    }

    internal DeficiencyAdminModule DeficiencyAdminModule
    {
      get
      {
        if ( _deficiencyAdminModule == null )
        {
          _deficiencyAdminModule = new DeficiencyAdminModule( _session );
        }
        return _deficiencyAdminModule;
      }
    }

    /// <summary>
    /// The three deficiency creator modules are separate cached instances, and reading one does not
    /// build the other two.
    /// </summary>
    internal DeficiencyCreatorCommonModule DeficiencyCreatorCommonModule
    {
      get
      {
        if ( _deficiencyCreatorCommonModule == null )
        {
          _deficiencyCreatorCommonModule = new DeficiencyCreatorCommonModule( _session );
        }
        return _deficiencyCreatorCommonModule;
      }
    }

    internal DeficiencyCreatorModule DeficiencyCreatorModule
    {
      get
      {
        if ( _deficiencyCreatorModule == null )
        {
          _deficiencyCreatorModule = new DeficiencyCreatorModule( _session );
        }
        return _deficiencyCreatorModule;
      }
    }

    internal DeficiencyCreatorStagedModule DeficiencyCreatorStagedModule
    {
      get
      {
        if ( _deficiencyCreatorStagedModule == null )
        {
          _deficiencyCreatorStagedModule = new DeficiencyCreatorStagedModule( _session );
        }
        return _deficiencyCreatorStagedModule;
      }
    }

    internal DeficiencyReanalysisAdminModule DeficiencyReanalysisAdmin
    {
      get
      {
        if ( _deficiencyReanalysisAdminModule == null )
        {
          _deficiencyReanalysisAdminModule = new DeficiencyReanalysisAdminModule( _session );
        }
        return _deficiencyReanalysisAdminModule;
      }
    }

    /// <summary>
    /// DeficiencyReanalysis and DeficiencyReanalysisAdmin keep separate fields, so using one does
    /// not create the other.
    /// </summary>
    internal DeficiencyReanalysisModule DeficiencyReanalysis
    {
      get
      {
        if ( _deficiencyReanalysisModule == null )
        {
          _deficiencyReanalysisModule = new DeficiencyReanalysisModule( _session );
        }
        return _deficiencyReanalysisModule;
      }
    }

    internal GrantChartAccessAdminModule GrantChartAccessAdmin
    {
      get
      {
        if ( _grantChartAccessAdminModule == null )
        {
          _grantChartAccessAdminModule = new GrantChartAccessAdminModule( _session );
        }
        return _grantChartAccessAdminModule;
      }
    }

    internal InternalMailModule InternalMailModule
    {
      get
      {
        if ( _internalMailModule == null )
        {
          _internalMailModule = new InternalMailModule( _session );
        }
        return _internalMailModule;
      }
    }

    internal MRMConfigurationModule MRMConfigurationModule
    {
      get
      {
        if ( _mrmConfigurationModule == null )
        {
          _mrmConfigurationModule = new MRMConfigurationModule( _session );
        }
        return _mrmConfigurationModule;
      }
    }

    internal PatientCensusModule PatientCensusModule
    {
      get
      {
        if ( _patientCensusModule == null )
        {
          _patientCensusModule = new PatientCensusModule( _session );
        }
        return _patientCensusModule;
      }
    }

    internal PhysicianAdminModule PhysicianAdmin
    {
      get
      {
        if ( _physicianAdminModule == null )
        {
          _physicianAdminModule = new PhysicianAdminModule( _session );
        }
        return _physicianAdminModule;
      }
    }

    internal PhysicianModule PhysicianModule
    {
      get
      {
        if ( _physicianModule == null )
        {
          _physicianModule = new PhysicianModule( _session );
        }
        return _physicianModule;
      }
    }

    internal PreAnalysisModule PreAnalysis
    {
      get
      {
        if ( _preAnalysisModule == null )
        {
          _preAnalysisModule = new PreAnalysisModule( _session );
        }
        return _preAnalysisModule;
      }
    }

    internal ProxyCompletionModule ProxyCompletion
    {
      get
      {
        if ( _proxyCompletionModule == null )
        {
          _proxyCompletionModule = new ProxyCompletionModule( _session );
        }
        return _proxyCompletionModule;
      }
    }

    internal ProxyCompletionDeficiencyModule ProxyCompletionDeficiencyModule
    {
      get
      {
        if ( _proxyCompletionDeficiencyModule == null )
        {
          _proxyCompletionDeficiencyModule = new ProxyCompletionDeficiencyModule( _session );
        }
        return _proxyCompletionDeficiencyModule;
      }
    }

    internal ReanalysisModule Reanalysis
    {
      get
      {
        // The field _reanalyisModule backs Reanalysis and is separate from _reanalysisAdminModule,
        // which backs ReanalysisAdmin.
        if ( _reanalyisModule == null )
        {
          _reanalyisModule = new ReanalysisModule( _session );
        }
        return _reanalyisModule;
      }
    }

    internal ReanalysisAdminModule ReanalysisAdmin
    {
      get
      {
        if ( _reanalysisAdminModule == null )
        {
          _reanalysisAdminModule = new ReanalysisAdminModule( _session );
        }
        return _reanalysisAdminModule;
      }
    }

    internal ReviewQueueModule ReviewQueue
    {
      get
      {
        if ( _reviewQueueModule == null )
        {
          _reviewQueueModule = new ReviewQueueModule( _session );
        }
        return _reviewQueueModule;
      }
    }

    internal ReviewQueueAdminModule ReviewQueueAdmin
    {
      get
      {
        if ( _reviewQueueAdminModule == null )
        {
          _reviewQueueAdminModule = new ReviewQueueAdminModule( _session );
        }
        return _reviewQueueAdminModule;
      }
    }

    internal SystemNotificationsAdminModule SystemNotificationsAdmin
    {
      get
      {
        if ( _systemNotificationsAdminModule == null )
        {
          _systemNotificationsAdminModule = new SystemNotificationsAdminModule( _session );
        }
        return _systemNotificationsAdminModule;
      }
    }

    internal WorkflowModule Workflow
    {
      get
      {
        if ( _workflowModule == null )
        {
          _workflowModule = new WorkflowModule( _session );
        }
        return _workflowModule;
      }
    }

    internal BurnActionModule BurnAction
    {
      get
      {
        // BurnActionModule comes from the Burn namespace imported above, but it is built and
        // cached the same way as the other modules.
        if ( _burnActionModule == null )
        {
          _burnActionModule = new BurnActionModule( _session );
        }
        return _burnActionModule;
      }
    }
    #endregion
  }
}
