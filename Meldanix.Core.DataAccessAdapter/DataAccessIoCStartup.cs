/*
 * Supplies adapter factories to per-area registries, with one public static method for each area.
 * Each method reads a registry's Instance singleton, constructs a new adapter factory, casts it to
 * the factory interface that registry takes, and passes it to InitializeFactory. Nothing is stored
 * here, so control returns to the caller as soon as that call ends. Most registries and interfaces
 * are written with their full namespace. Several are left short and depend on name lookup through
 * the enclosing Meldanix.Core namespaces and the using list. That list includes a using static
 * import of DocumentDataProvider, which exposes its nested types as well.
 */
using Meldanix.Core.BusinessCalendars.Data;
using Meldanix.Core.Check21;
using Meldanix.Core.CustomerInformation;
using Meldanix.Core.Data;
using Meldanix.Core.Data.Canvas;
using Meldanix.Core.DICOM.Data;
using Meldanix.Core.Distribution.Data;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.GIS.Data;
using Meldanix.Core.ImageProcessing.Data;
using Meldanix.Core.IRD;
using Meldanix.Core.Media.Data;
using Meldanix.Core.Notifications;
using Meldanix.Core.PasswordPolicy;
using Meldanix.Core.Providers;
using Meldanix.Core.Records;
using Meldanix.Core.Scanning.Data;
using Meldanix.Core.Signatures;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Core.UnityForms.Data;
using Meldanix.Core.WorkstationKey.Data;
using Meldanix.Core.XMLUserConfig.Data;
using Meldanix.Core.Deployment;
using static Meldanix.Core.DocumentDataProvider;
namespace Meldanix.Core.DataAccessAdapter
{
	/// <summary>
	/// Each method hands one registry singleton a new adapter factory, so business code asks the
	/// registry for data access instead of building it. The methods share no state and none calls
	/// another, so nothing here fixes an order; the caller chooses which areas to wire and in what
	/// sequence. An area whose method is never called has no factory given to its registry by this
	/// class.
	/// </summary>
	public class DataAccessIoCStartup
	{
		/// <summary>
		/// Every call builds a fresh adapter factory. Calling a method twice hands the registry a
		/// second instance; what the registry does with it is up to InitializeFactory.
		/// </summary>
		public static void InitializeTopazSignatureDataAccess()
		{
			// The explicit cast to the factory interface also compiles against a non-sealed class
			// that lacks the interface, and then fails only at run time with InvalidCastException.
			// Keep each adapter implementing the interface named in its cast, so the mismatch
			// shows up as a build error once the cast is dropped.
			Meldanix.Core.Data.TopazSignatureDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ITopazSignatureDataAccessFactory)new TopazSignatureDataAccessAdapterFactory());
		}
		/// <summary>
		/// Like every method here, this one takes no arguments and returns nothing. The only sign
		/// of failure a caller sees is an exception from the registry's Instance getter, from the
		/// adapter constructor or from InitializeFactory.
		/// </summary>
		public static void InitializeBatchLogHistoryDataAccess()
		{
			// C# evaluates the receiver before the arguments.
			// BatchLogHistoryDataAccessRegistry.Instance is read first and the adapter is
			// constructed second, so if Instance throws, no adapter is ever built.
			Meldanix.Core.Data.BatchLogHistoryDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IBatchLogHistoryDataAccessFactory)new BatchLogHistoryDataAccessAdapterFactory());
		}
		public static void InitializeNoteTypeDataAccess()
		{
			// If the NoteType adapter constructor throws, InitializeFactory is never reached, so
			// the registry keeps whatever state it had before this call.
			Meldanix.Core.Data.NoteTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.INoteTypeDataAccessFactory)new NoteTypeDataAccessAdapterFactory());
		}
		public static void InitializeUserGroupFileTypeDataAccess()
		{
			// The registry, interface and adapter all share the UserGroupFileType stem. That
			// shared stem, not the method name, is what ties the three together, as the methods
			// further down whose names differ from their registries show.
			Meldanix.Core.Data.UserGroupFileTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IUserGroupFileTypeDataAccessFactory)new UserGroupFileTypeDataAccessAdapterFactory());
		}
		public static void InitializeScriptHookDataAccess()
		{
			// The fully qualified Meldanix.Core.Data names keep this line independent of the using
			// list, so removing a using directive cannot break it.
			Meldanix.Core.Data.ScriptHookDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScriptHookDataAccessFactory)new ScriptHookDataAccessAdapterFactory());
		}
		public static void InitializeDocumentTypeXMergeItemsDataAccess()
		{
			// When adding an area by copying one of these lines, change the registry, the
			// interface and the adapter together. A stale registry paired with a new interface
			// fails to build when InitializeFactory takes a different interface. A stale method
			// name still compiles and leads callers to the wrong area.
			Meldanix.Core.Data.DocumentTypeXMergeItemsDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocumentTypeXMergeItemsDataAccessFactory)new DocumentTypeXMergeItemsDataAccessAdapterFactory());
		}
		public static void InitializeScanBarcodeFieldDataAccess()
		{
			// Three barcode areas in Meldanix.Core.Data differ in capitalisation: ScanBarcodeField
			// here, and ScanBarCodeProcess and ScanBarCodeDocumentType below. C# names are
			// case-sensitive, so each spelling must match its type exactly.
			Meldanix.Core.Data.ScanBarcodeFieldDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanBarcodeFieldDataAccessFactory)new ScanBarcodeFieldDataAccessAdapterFactory());
		}
		/// <summary>
		/// MergeItemDataAccessRegistry and IMergeItemDataAccessFactory are written without a
		/// namespace and resolve through the using directives above. A new using that brings in
		/// another type with either name makes the reference ambiguous and stops the build, so
		/// qualify them if that happens.
		/// </summary>
		public static void InitializeMergeItemDataAccess()
		{
			// Name lookup checks Meldanix.Core.DataAccessAdapter, then Meldanix.Core, then
			// Meldanix, and only then the file-level using directives. A type of either name
			// declared directly in one of those namespaces is therefore picked silently, with no
			// ambiguity error.
			MergeItemDataAccessRegistry.Instance.InitializeFactory((IMergeItemDataAccessFactory)new MergeItemDataAccessAdapterFactory());
		}
		
		public static void InitializeCrossReferenceDataAccess()
		{
			// The cast also fixes the argument's static type. If InitializeFactory is overloaded,
			// the overload taking ICrossReferenceDataAccessFactory is the one chosen.
			Meldanix.Core.Data.CrossReferenceDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICrossReferenceDataAccessFactory)new CrossReferenceDataAccessAdapterFactory());
		}
		public static void InitializeNotificationDataAccess()
		{
			// This Notification area lives in Meldanix.Core.Data and is separate from the
			// SystemNotification registries in Meldanix.Core.Notifications further down.
			// Initialising one gives the other no factory.
			Meldanix.Core.Data.NotificationDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.INotificationDataAccessFactory)new NotificationDataAccessAdapterFactory());
		}
		public static void InitializeFolderNoteTypeDataAccess()
		{
			// Folder note types have a registry of their own apart from
			// NoteTypeDataAccessRegistry, so each of the two areas needs its own call.
			Meldanix.Core.Data.FolderNoteTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IFolderNoteTypeDataAccessFactory)new FolderNoteTypeDataAccessAdapterFactory());
		}
		public static void InitializeEnvelopeDataAccess()
		{
			Meldanix.Core.Data.EnvelopeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEnvelopeDataAccessFactory)new EnvelopeDataAccessAdapterFactory());
		}
		public static void InitializeMergeKeysDataAccess()
		{
			// MergeKeys has a registry separate from MergeItem and DocumentTypeXMergeItems. This
			// line is fully qualified, while the MergeItem line relies on lookup.
			Meldanix.Core.Data.MergeKeysDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IMergeKeysDataAccessFactory)new MergeKeysDataAccessAdapterFactory());
		}
		public static void InitializeEFormDataAccess()
		{
			Meldanix.Core.Data.EFormDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEFormDataAccessFactory)new EFormDataAccessAdapterFactory());
		}
		public static void InitializeOverlayDataAccess()
		{
			Meldanix.Core.Data.OverlayDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IOverlayDataAccessFactory)new OverlayDataAccessAdapterFactory());
		}
		public static void InitializePrintFormatDataAccess()
		{
			// PrintFormat, PrintJob and PrintQueue each have their own registry here, so the print
			// areas can be wired in any combination.
			Meldanix.Core.Data.PrintFormatDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IPrintFormatDataAccessFactory)new PrintFormatDataAccessAdapterFactory());
		}
		public static void InitializeTransitionLogDataAccess()
		{
			// The TransitionLog adapter is constructed with no arguments. This class passes it no
			// configuration, so whatever the adapter needs comes from elsewhere.
			Meldanix.Core.Data.TransitionLogDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ITransitionLogDataAccessFactory)new TransitionLogDataAccessAdapterFactory());
		}
		public static void InitializeLockManagerDataAccess()
		{
			Meldanix.Core.Data.LockManagerDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ILockManagerDataAccessFactory)new LockManagerDataAccessAdapterFactory());
		}
		public static void InitializeVbScriptDataAccess()
		{
			Meldanix.Core.Data.VbScriptDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IVbScriptDataAccessFactory)new VbScriptDataAccessAdapterFactory());
		}
		public static void InitializeAllowedFileTypeDataAccess()
		{
			// AllowedFileType, FileType and UserGroupFileType are three distinct registries in
			// Meldanix.Core.Data. Wiring one leaves the other two without a factory from this
			// class.
			Meldanix.Core.Data.AllowedFileTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IAllowedFileTypeDataAccessFactory)new AllowedFileTypeDataAccessAdapterFactory());
		}
		public static void InitializeWebIntegrationSettingsDataAccess()
		{
			Meldanix.Core.Data.WebIntegrationSettingsDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IWebIntegrationSettingsDataAccessFactory)new WebIntegrationSettingsDataAccessAdapterFactory());
		}
		public static void InitializePageReferenceDataAccess()
		{
			Meldanix.Core.Data.PageReferenceDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IPageReferenceDataAccessFactory)new PageReferenceDataAccessAdapterFactory());
		}
		public static void InitializeDocumentHashingDataAccess()
		{
			Meldanix.Core.Data.DocumentHashingDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocumentHashingDataAccessFactory)new DocumentHashingDataAccessAdapterFactory());
		}
		public static void InitializeMonitorDataAccess()
		{
			Meldanix.Core.Data.MonitorDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IMonitorDataAccessFactory)new MonitorDataAccessAdapterFactory());
		}
		public static void InitializeCustomBatchProcessConfigDataAccess()
		{
			// CustomBatchProcessConfig is a registry of its own and does not share one with
			// BatchProcess, even though the names overlap.
			Meldanix.Core.Data.CustomBatchProcessConfigDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICustomBatchProcessConfigDataAccessFactory)new CustomBatchProcessConfigDataAccessAdapterFactory());
		}
		public static void InitializeExtSystemDefDataAccess()
		{
			Meldanix.Core.Data.ExtSystemDefDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IExtSystemDefDataAccessFactory)new ExtSystemDefDataAccessAdapterFactory());
		}
		public static void InitializeDocumentImportProcessorDataAccess()
		{
			Meldanix.Core.Data.DocumentImportProcessorDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocumentImportProcessorDataAccessFactory)new DocumentImportProcessorDataAccessAdapterFactory());
		}
		public static void InitializeUnitySchedulerDataAccess()
		{
			Meldanix.Core.Data.UnitySchedulerDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IUnitySchedulerDataAccessFactory)new UnitySchedulerDataAccessAdapterFactory());
		}
		public static void InitializeFileTypeDataAccess()
		{
			Meldanix.Core.Data.FileTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IFileTypeDataAccessFactory)new FileTypeDataAccessAdapterFactory());
		}
		public static void InitializeFontDataAccess()
		{
			Meldanix.Core.Data.FontDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IFontDataAccessFactory)new FontDataAccessAdapterFactory());
		}
		public static void InitializeCADScopeDataAccess()
		{
			Meldanix.Core.Data.CADScopeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICADScopeDataAccessFactory)new CADScopeDataAccessAdapterFactory());
		}
		public static void InitializeAccessTokenDataAccess()
		{
			// This token area is separate from MediaAccessTokenDataAccessRegistry in
			// Meldanix.Core.Media.Data. The two token registries are wired by different methods.
			Meldanix.Core.Data.AccessTokenDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IAccessTokenDataAccessFactory)new AccessTokenDataAccessAdapterFactory());
		}
		public static void InitializeGeoLocationDataAccess()
		{
			// GeoLocation here sits in Meldanix.Core.Data with a capital L. The GIS workview area
			// uses Meldanix.Core.GIS.Data and spells Geolocation with a lower-case l, so the
			// casing must match each type exactly.
			Meldanix.Core.Data.GeoLocationDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IGeoLocationDataAccessFactory)new GeoLocationDataAccessAdapterFactory());
		}
		/// <summary>
		/// The method name spells "ScanbarCode", while the registry, interface and adapter spell
		/// "ScanBarCode". Callers bind to the method name as written, so renaming it means renaming
		/// every call site.
		/// </summary>
		public static void InitializeScanbarCodeProcessDataAccess()
		{
			Meldanix.Core.Data.ScanBarCodeProcessDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanBarCodeProcessDataAccessFactory)new ScanBarCodeProcessDataAccessAdapterFactory());
		}
		public static void InitializePrintJobDataAccess()
		{
			Meldanix.Core.Data.PrintJobDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IPrintJobDataAccessFactory)new PrintJobDataAccessAdapterFactory());
		}
		public static void InitializeExternalDatabaseConfigurationDataAccess()
		{
			// Like the other Meldanix.Core.Data areas, ExternalDatabaseConfiguration is written in
			// full, so a name clash elsewhere cannot change which registry this line reaches.
			Meldanix.Core.Data.ExternalDatabaseConfigurationDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IExternalDatabaseConfigurationDataAccessFactory)new ExternalDatabaseConfigurationDataAccessAdapterFactory());
		}
		public static void InitializeTemporaryCacheDataAccess()
		{
			Meldanix.Core.Data.TemporaryCacheDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ITemporaryCacheDataAccessFactory)new TemporaryCacheDataAccessAdapterFactory());
		}
		public static void InitializePrintQueueDataAccess()
		{
			Meldanix.Core.Data.PrintQueueDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IPrintQueueDataAccessFactory)new PrintQueueDataAccessAdapterFactory());
		}
		public static void InitializeEISWorkflowMessagingDataAccess()
		{
			// The EIS areas, WorkflowMessaging, MessageBroker and EISGateway near the end, each
			// have a separate registry. EISGateway is also distinct from the plain
			// GatewayDataAccessRegistry.
			Meldanix.Core.Data.EISWorkflowMessagingDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEISWorkflowMessagingDataAccessFactory)new EISWorkflowMessagingDataAccessAdapterFactory());
		}
		public static void InitializeEISMessageBrokerDataAccess()
		{
			Meldanix.Core.Data.EISMessageBrokerDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEISMessageBrokerDataAccessFactory)new EISMessageBrokerDataAccessAdapterFactory());
		}
		public static void InitializeInstitutionDataAccess()
		{
			Meldanix.Core.Data.InstitutionDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IInstitutionDataAccessFactory)new InstitutionDataAccessAdapterFactory());
		}
		/// <summary>
		/// This area and the Check21 forwarding areas below use "Access" rather than "DataAccess"
		/// in their registry and factory names. Searching for "DataAccessRegistry" alone will not
		/// find them.
		/// </summary>
		public static void InitializeHintClassifierOnBaseAccess()
		{
			// Its registry and interface still live in Meldanix.Core.Data and are fully qualified,
			// so only the name suffix sets this area apart from its neighbours.
			Meldanix.Core.Data.HintClassifierOnBaseAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IHintClassifierOnBaseAccessFactory)new HintClassifierOnBaseAccessAdapterFactory());
		}
		/// <summary>
		/// ICheck21IndForwardAccessFactory is left unqualified and resolves through the
		/// Meldanix.Core.Check21 using directive.
		/// </summary>
		public static void InitializeCheck21IndForwardAccess()
		{
			Meldanix.Core.Check21.Check21IndForwardAccessRegistry.Instance.InitializeFactory((ICheck21IndForwardAccessFactory)new Check21IndForwardAccessAdapterFactory());
		}
		public static void InitializeGisGlobalConfigDataAccess()
		{
			// The GIS registries are written with Meldanix.Core.GIS.Data in full.
			// GeolocationWorkview and GeoAddressWorkviewAttributes are the exceptions, because
			// their interfaces are left unqualified.
			Meldanix.Core.GIS.Data.GisGlobalConfigDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.GIS.Data.IGisGlobalConfigDataAccessFactory)new GisGlobalConfigDataAccessAdapterFactory());
		}
		public static void InitializeWOPIDataAccess()
		{
			Meldanix.Core.Data.WOPIDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IWOPIDataAccessFactory)new WOPIDataAccessAdapterFactory());
		}
		public static void InitializeGatewayDataAccess()
		{
			Meldanix.Core.Data.GatewayDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IGatewayDataAccessFactory)new GatewayDataAccessAdapterFactory());
		}
		public static void InitializeCustomerInformationDataAccess()
		{
			// Only the registry is qualified here. ICustomerInformationDataAccessFactory depends
			// on lookup through the enclosing namespaces and the using list, so trimming a using
			// that looks unused can break this line.
			Meldanix.Core.CustomerInformation.CustomerInformationDataAccessRegistry.Instance.InitializeFactory((ICustomerInformationDataAccessFactory)new CustomerInformationDataAccessAdapterFactory());
		}
		public static void InitializeCheck21DataAccess()
		{
			// Check21 has three registries wired by separate methods: this general one, the
			// individual-forward one above and the batch-forward one below. Each needs its own
			// call.
			Meldanix.Core.Check21.Check21DataAccessRegistry.Instance.InitializeFactory((ICheck21DataAccessFactory)new Check21DataAccessAdapterFactory());
		}
		public static void InitializeDocumentImagingLayoutDataAccess()
		{
			Meldanix.Core.Data.DocumentImagingLayoutDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocumentImagingLayoutDataAccessFactory)new DocumentImagingLayoutDataAccessAdapterFactory());
		}
		public static void InitializeBatchProcessDataAccess()
		{
			// BatchLogHistory, CustomBatchProcessConfig, BatchProcess, BatchQueue and Batch are
			// five separate registries in Meldanix.Core.Data, and each is wired by its own method.
			Meldanix.Core.Data.BatchProcessDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IBatchProcessDataAccessFactory)new BatchProcessDataAccessAdapterFactory());
		}
		public static void InitializeGeolocationWorkviewDataAccess()
		{
			// The interface is unqualified here although the registry is fully qualified. It
			// resolves through the using directives, so a same-named interface in another imported
			// namespace would make it ambiguous.
			Meldanix.Core.GIS.Data.GeolocationWorkviewDataAccessRegistry.Instance.InitializeFactory((IGeolocationWorkviewDataAccessFactory)new GeolocationWorkviewDataAccessAdapterFactory());
		}
		public static void InitializeIRDDataAccess()
		{
			Meldanix.Core.IRD.IRDDataAccessRegistry.Instance.InitializeFactory((IIRDDataAccessFactory)new IRDDataAccessAdapterFactory());
		}
		public static void InitializeCalendarDataAccess()
		{
			// Calendar is the only area from Meldanix.Core.BusinessCalendars.Data. Both its
			// registry and interface are written out in full even though that namespace is also
			// imported.
			Meldanix.Core.BusinessCalendars.Data.CalendarDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.BusinessCalendars.Data.ICalendarDataAccessFactory)new CalendarDataAccessAdapterFactory());
		}
		public static void InitializeCheck21BatForwardDataAccess()
		{
			// Unlike the individual-forward area, the batch-forward registry and interface keep
			// the full DataAccess suffix.
			Meldanix.Core.Check21.Check21BatForwardDataAccessRegistry.Instance.InitializeFactory((ICheck21BatForwardDataAccessFactory)new Check21BatForwardDataAccessAdapterFactory());
		}
		public static void InitializeGisEsriFeatureLayerDataAccess()
		{
			Meldanix.Core.GIS.Data.GisEsriFeatureLayerDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.GIS.Data.IGisEsriFeatureLayerDataAccessFactory)new GisEsriFeatureLayerDataAccessAdapterFactory());
		}
		public static void InitializeGisMapConfigurationDataAccess()
		{
			Meldanix.Core.GIS.Data.GisMapConfigurationDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.GIS.Data.IGisMapConfigurationDataAccessFactory)new GisMapConfigurationDataAccessAdapterFactory());
		}
		public static void InitializeImageProcessingConfigDataAccess()
		{
			// This is the only area from Meldanix.Core.ImageProcessing.Data. The registry is
			// qualified, and the interface is found through lookup.
			Meldanix.Core.ImageProcessing.Data.ImageProcessingConfigDataAccessRegistry.Instance.InitializeFactory((IImageProcessingConfigDataAccessFactory)new ImageProcessingConfigDataAccessAdapterFactory());
		}
		public static void InitializeDocumentTypeOrderDataAccess()
		{
			Meldanix.Core.Data.DocumentTypeOrderDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocumentTypeOrderDataAccessFactory)new DocumentTypeOrderDataAccessAdapterFactory());
		}
		public static void InitializeLocalizedConfigObjectDataAccess()
		{
			Meldanix.Core.Data.LocalizedConfigObjectDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ILocalizedConfigObjectDataAccessFactory)new LocalizedConfigObjectDataAccessAdapterFactory());
		}
		public static void InitializeScanBarCodeDocumentTypeDataAccess()
		{
			// ScanBarCodeDocumentType and ScanQueueDocumentType are separate registries. Wiring
			// document types for barcodes does not wire them for scan queues.
			Meldanix.Core.Data.ScanBarCodeDocumentTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanBarCodeDocumentTypeDataAccessFactory)new ScanBarCodeDocumentTypeDataAccessAdapterFactory());
		}
		public static void InitializeViewTemplateDataAccess()
		{
			// ViewTemplate is the only area drawn from Meldanix.Core.DICOM.Data, and its interface
			// is found through lookup rather than written in full.
			Meldanix.Core.DICOM.Data.ViewTemplateDataAccessRegistry.Instance.InitializeFactory((IViewTemplateDataAccessFactory)new ViewTemplateDataAccessAdapterFactory());
		}
		public static void InitializeGeoAddressWorkviewAttributesDataAccess()
		{
			Meldanix.Core.GIS.Data.GeoAddressWorkviewAttributesDataAccessRegistry.Instance.InitializeFactory((IGeoAddressWorkviewAttributesDataAccessFactory)new GeoAddressWorkviewAttributesDataAccessAdapterFactory());
		}
		public static void InitializeMediaCredentialDataAccess()
		{
			// Meldanix.Core.Media.Data holds eight registries wired here: Credential, EventPoint,
			// the base Media one, AccessToken, File, Provider, PublishState and Item. Wiring the
			// base Media area does not wire the other seven.
			Meldanix.Core.Media.Data.MediaCredentialDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaCredentialDataAccessFactory)new MediaCredentialDataAccessAdapterFactory());
		}
		/// <summary>
		/// The method is named for a batch scan queue, but it wires the BatchQueue registry and
		/// adapter. Search by BatchQueue when tracing who supplies this data access.
		/// </summary>
		public static void InitializeBatchScanQueueDataAccess()
		{
			Meldanix.Core.Data.BatchQueueDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IBatchQueueDataAccessFactory)new BatchQueueDataAccessAdapterFactory());
		}
		/// <summary>
		/// "DataAccess" appears twice in this method name; the registry it wires is
		/// MediaEventPointDataAccessRegistry. Callers use the doubled name as it stands.
		/// </summary>
		public static void InitializeMediaEventPointDataAccessDataAccess()
		{
			Meldanix.Core.Media.Data.MediaEventPointDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaEventPointDataAccessFactory)new MediaEventPointDataAccessAdapterFactory());
		}
		public static void InitializeMediaDataAccess()
		{
			Meldanix.Core.Media.Data.MediaDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaDataAccessFactory)new MediaDataAccessAdapterFactory());
		}
		public static void InitializeCICDataAccess()
		{
			Meldanix.Core.Data.CICDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICICDataAccessFactory)new CICDataAccessAdapterFactory());
		}
		/// <summary>
		/// MarkupDataAccessRegistry and IMarkupDataAccessFactory resolve through the using
		/// directives, so an imported namespace that adds either name breaks the build.
		/// </summary>
		public static void InitializeMarkupDataAccess()
		{
			MarkupDataAccessRegistry.Instance.InitializeFactory((IMarkupDataAccessFactory)new MarkupDataAccessAdapterFactory());
		}
		public static void InitializeReverseKeysetLookupDataAccess()
		{
			Meldanix.Core.Data.ReverseKeysetLookupDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IReverseKeysetLookupDataAccessFactory)new ReverseKeysetLookupDataAccessAdapterFactory());
		}
		public static void InitializeScanImageProcessDataAccess()
		{
			// ScanImageProcess, ScanProcess and ScanBarCodeProcess are three separate registries,
			// each with its own method.
			Meldanix.Core.Data.ScanImageProcessDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanImageProcessDataAccessFactory)new ScanImageProcessDataAccessAdapterFactory());
		}
		public static void InitializeMediaAccessTokenDataAccess()
		{
			Meldanix.Core.Media.Data.MediaAccessTokenDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaAccessTokenDataAccessFactory)new MediaAccessTokenDataAccessAdapterFactory());
		}
		public static void InitializeDeploymentFileDataAccess()
		{
			// DeploymentFile is the only area from Meldanix.Core.Deployment. Its names are written
			// in full although that namespace is imported too.
			Meldanix.Core.Deployment.DeploymentFileDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Deployment.IDeploymentFileDataAccessFactory)new DeploymentFileDataAccessAdapterFactory());
		}
		public static void InitializeMediaFileDataAccess()
		{
			Meldanix.Core.Media.Data.MediaFileDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaFileDataAccessFactory)new MediaFileDataAccessAdapterFactory());
		}
		public static void InitializeBWPageProcessTrackingDataAccess()
		{
			Meldanix.Core.Data.BWPageProcessTrackingDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IBWPageProcessTrackingDataAccessFactory)new BWPageProcessTrackingDataAccessAdapterFactory());
		}
		public static void InitializeStatementDataAccess()
		{
			Meldanix.Core.Data.StatementDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IStatementDataAccessFactory)new StatementDataAccessAdapterFactory());
		}
		public static void InitializeMediaProviderDataAccess()
		{
			Meldanix.Core.Media.Data.MediaProviderDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaProviderDataAccessFactory)new MediaProviderDataAccessAdapterFactory());
		}
		public static void InitializeSystemNotificationXUserGroupDataAccess()
		{
			// The registry is qualified with Meldanix.Core.Notifications, but the interface is
			// not. The SystemNotification line further down follows the same split.
			Meldanix.Core.Notifications.SystemNotificationXUserGroupDataAccessRegistry.Instance.InitializeFactory((ISystemNotificationXUserGroupDataAccessFactory)new SystemNotificationXUserGroupDataAccessAdapterFactory());
		}
		public static void InitializeRecordsDataAccess()
		{
			// Records is the only area from Meldanix.Core.Records, and both its registry and
			// interface are fully qualified.
			Meldanix.Core.Records.RecordsDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Records.IRecordsDataAccessFactory)new RecordsDataAccessAdapterFactory());
		}
		public static void InitializeQuestionCategoryDataAccess()
		{
			// Six TestsAndSurveys registries are wired separately: QuestionCategory,
			// QuestionResults, Answer, Question, TestCategory and Test. Of these, only
			// TestCategory leaves its interface unqualified.
			Meldanix.Core.TestsAndSurveys.QuestionCategoryDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.TestsAndSurveys.IQuestionCategoryDataAccessFactory)new QuestionCategoryDataAccessAdapterFactory());
		}
		public static void InitializeMediaPublishStateDataAccess()
		{
			Meldanix.Core.Media.Data.MediaPublishStateDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaPublishStateDataAccessFactory)new MediaPublishStateDataAccessAdapterFactory());
		}
		/// <summary>
		/// DJDEFontDataAccessRegistry and IDJDEFontDataAccessFactory are unqualified and resolve
		/// through the using directives, with the same ambiguity risk as the other unqualified
		/// names.
		/// </summary>
		public static void InitializeDJDEFontDataAccess()
		{
			DJDEFontDataAccessRegistry.Instance.InitializeFactory((IDJDEFontDataAccessFactory)new DJDEFontDataAccessAdapterFactory());
		}
		public static void InitializeScanFormatFavoriteDataAccess()
		{
			// ScanFormatFavorite lives in Meldanix.Core.Scanning.Data, while ScanFormat lives in
			// Meldanix.Core.Data. They are separate registries with separate methods.
			Meldanix.Core.Scanning.Data.ScanFormatFavoriteDataAccessRegistry.Instance.InitializeFactory((IScanFormatFavoriteDataAccessFactory)new ScanFormatFavoriteDataAccessAdapterFactory());
		}
		public static void InitializeQuestionResultsDataAccess()
		{
			Meldanix.Core.TestsAndSurveys.QuestionResultsDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.TestsAndSurveys.IQuestionResultsDataAccessFactory)new QuestionResultsDataAccessAdapterFactory());
		}
		public static void InitializeKeywordScanPositionDataAccess()
		{
			// KeywordScanPosition and KeywordRecordType are independent registries. Wiring one
			// does not provide the other.
			Meldanix.Core.Data.KeywordScanPositionDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IKeywordScanPositionDataAccessFactory)new KeywordScanPositionDataAccessAdapterFactory());
		}
		public static void InitializeMediaItemDataAccess()
		{
			Meldanix.Core.Media.Data.MediaItemDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Media.Data.IMediaItemDataAccessFactory)new MediaItemDataAccessAdapterFactory());
		}
		public static void InitializeAnswerDataAccess()
		{
			Meldanix.Core.TestsAndSurveys.AnswerDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.TestsAndSurveys.IAnswerDataAccessFactory)new AnswerDataAccessAdapterFactory());
		}
		public static void InitializeSystemNotificationDataAccess()
		{
			Meldanix.Core.Notifications.SystemNotificationDataAccessRegistry.Instance.InitializeFactory((ISystemNotificationDataAccessFactory)new SystemNotificationDataAccessAdapterFactory());
		}
		public static void InitializeCustomQueryDataAccess()
		{
			Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICustomQueryDataAccessFactory)new CustomQueryDataAccessAdapterFactory());
		}
		public static void InitializeWorkStationKeyDataAccess()
		{
			// The types spell WorkStationKey with a capital S, while the namespace is
			// Meldanix.Core.WorkstationKey.Data with a lower-case s. Both spellings must stay
			// exactly as they are.
			Meldanix.Core.WorkstationKey.Data.WorkStationKeyDataAccessRegistry.Instance.InitializeFactory((IWorkStationKeyDataAccessFactory)new WorkStationKeyDataAccessAdapterFactory());
		}
		public static void InitializeFormFieldLogDataAccess()
		{
			// FormFieldLog comes from Meldanix.Core.UnityForms.Data. The UnityForm and Theme
			// registries below come from Meldanix.Core.Forms.Data, so the similar names belong to
			// different namespaces.
			Meldanix.Core.UnityForms.Data.FormFieldLogDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.UnityForms.Data.IFormFieldLogDataAccessFactory)new FormFieldLogDataAccessAdapterFactory());
		}
		/// <summary>
		/// Password policy uses "PolicyAccess" naming without "Data", and both its registry and its
		/// factory interface live in Meldanix.Core.PasswordPolicy.
		/// </summary>
		public static void InitializePolicyAccess()
		{
			Meldanix.Core.PasswordPolicy.PolicyAccessRegistry.Instance.InitializeFactory((Meldanix.Core.PasswordPolicy.IPolicyAccessFactory)new PolicyAccessAdapterFactory());
		}
		public static void InitializeQuestionDataAccess()
		{
			Meldanix.Core.TestsAndSurveys.QuestionDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.TestsAndSurveys.IQuestionDataAccessFactory)new QuestionDataAccessAdapterFactory());
		}
		
		/// <summary>
		/// This one registers a currency format provider factory rather than a data access factory.
		/// It still follows the same registry pattern, so it starts up with the rest of the areas.
		/// </summary>
		public static void InitializeCurrencyFormatProvider()
		{
			Meldanix.Core.Providers.CurrencyFormatProviderRegistry.Instance.InitializeFactory((ICurrencyFormatProviderFactory)new CurrencyFormatProviderAdapterFactory());
		}
		public static void InitializeEntityTypeDataAccess()
		{
			Meldanix.Core.Data.EntityTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEntityTypeDataAccessFactory)new EntityTypeDataAccessAdapterFactory());
		}
		public static void InitializeSignatureDataAccess()
		{
			// SignatureDataAccessRegistry in Meldanix.Core.Signatures is separate from
			// TopazSignatureDataAccessRegistry in Meldanix.Core.Data, which is wired at the top.
			// Each needs its own call.
			Meldanix.Core.Signatures.SignatureDataAccessRegistry.Instance.InitializeFactory((ISignatureDataAccessFactory)new SignatureDataAccessAdapterFactory());
		}
		public static void InitializeStatusEvaluatorDataAccess()
		{
			// Meldanix.Core.Scanning.Data supplies four registries here: StatusEvaluator,
			// StatusStep, TimerAction and ScanFormatFavorite. StatusEvaluator is fully qualified,
			// StatusStep and ScanFormatFavorite leave the interface short, and TimerAction uses a
			// nested interface.
			Meldanix.Core.Scanning.Data.StatusEvaluatorDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Scanning.Data.IStatusEvaluatorDataAccessFactory)new StatusEvaluatorDataAccessAdapterFactory());
		}
		public static void InitializeDocTrackDataAccess()
		{
			Meldanix.Core.Data.DocTrackDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IDocTrackDataAccessFactory)new DocTrackDataAccessAdapterFactory());
		}
		public static void InitializeCanvasDataAccess()
		{
			// Canvas is the only area from Meldanix.Core.Data.Canvas, and its interface is found
			// through lookup rather than written in full.
			Meldanix.Core.Data.Canvas.CanvasDataAccessRegistry.Instance.InitializeFactory((ICanvasDataAccessFactory)new CanvasDataAccessAdapterFactory());
		}
		public static void InitializeCompositeDocumentDataAccess()
		{
			Meldanix.Core.Data.CompositeDocumentDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICompositeDocumentDataAccessFactory)new CompositeDocumentDataAccessAdapterFactory());
		}
		/// <summary>
		/// The method is named StatusDistribution, but it wires the DistributionDataAccessRegistry
		/// from Meldanix.Core.Distribution.Data. No status-specific registry is involved.
		/// </summary>
		public static void InitializeStatusDistributionDataAccess()
		{
			Meldanix.Core.Distribution.Data.DistributionDataAccessRegistry.Instance.InitializeFactory((IDistributionDataAccessFactory)new DistributionDataAccessAdapterFactory());
		}
		public static void InitializeTestCategoryDataAccess()
		{
			Meldanix.Core.TestsAndSurveys.TestCategoryDataAccessRegistry.Instance.InitializeFactory((ITestCategoryDataAccessFactory)new TestCategoryDataAccessAdapterFactory());
		}
		public static void InitializeBatchDataAccess()
		{
			// Batch has its own registry apart from the other four batch-related ones, so calling
			// only this method leaves them without factories from this class.
			Meldanix.Core.Data.BatchDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IBatchDataAccessFactory)new BatchDataAccessAdapterFactory());
		}
		public static void InitializeScanFormatDataAccess()
		{
			Meldanix.Core.Data.ScanFormatDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanFormatDataAccessFactory)new ScanFormatDataAccessAdapterFactory());
		}
		public static void InitializeLicenseDataAccess()
		{
			Meldanix.Core.Data.LicenseDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ILicenseDataAccessFactory)new LicenseDataAccessAdapterFactory());
		}
		public static void InitializeScanQueueDocumentTypeDataAccess()
		{
			Meldanix.Core.Data.ScanQueueDocumentTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanQueueDocumentTypeDataAccessFactory)new ScanQueueDocumentTypeDataAccessAdapterFactory());
		}
		public static void InitializeXMLUserConfigDataAccess()
		{
			// Only the registry is written with Meldanix.Core.XMLUserConfig.Data.
			// IXMLUserConfigDataAccessFactory depends on the using list and the enclosing
			// namespaces.
			Meldanix.Core.XMLUserConfig.Data.XMLUserConfigDataAccessRegistry.Instance.InitializeFactory((IXMLUserConfigDataAccessFactory)new XMLUserConfigDataAccessAdapterFactory());
		}
		public static void InitializeKeywordRecordTypeDataAccess()
		{
			Meldanix.Core.Data.KeywordRecordTypeDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IKeywordRecordTypeDataAccessFactory)new KeywordRecordTypeDataAccessAdapterFactory());
		}
		public static void InitializeScanProcessDataAccess()
		{
			Meldanix.Core.Data.ScanProcessDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanProcessDataAccessFactory)new ScanProcessDataAccessAdapterFactory());
		}
		public static void InitializeScanQueueDataAccess()
		{
			Meldanix.Core.Data.ScanQueueDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IScanQueueDataAccessFactory)new ScanQueueDataAccessAdapterFactory());
		}
		public static void InitializeStatusStepDataAccess()
		{
			Meldanix.Core.Scanning.Data.StatusStepDataAccessRegistry.Instance.InitializeFactory((IStatusStepDataAccessFactory)new StatusStepDataAccessAdapterFactory());
		}
		public static void InitializeSystemDataAccess()
		{
			// System and Session are separate registries in Meldanix.Core.Data. Neither method
			// calls the other, so each must be invoked for its area to be wired here.
			Meldanix.Core.Data.SystemDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ISystemDataAccessFactory)new SystemDataAccessAdapterFactory());
		}
		public static void InitializeSessionDataAccess()
		{
			Meldanix.Core.Data.SessionDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ISessionDataAccessFactory)new SessionDataAccessAdapterFactory());
		}
		public static void InitializeUnityFormDataAccess()
		{
			// UnityForm and Theme both use Meldanix.Core.Forms.Data for the registry and
			// unqualified names for the interface. A type with either interface name in
			// Meldanix.Core would be picked before the imported one.
			Meldanix.Core.Forms.Data.UnityFormDataAccessRegistry.Instance.InitializeFactory((IUnityFormDataAccessFactory)new UnityFormDataAccessAdapterFactory());
		}
		public static void InitializeThemeDataAccess()
		{
			Meldanix.Core.Forms.Data.ThemeDataAccessRegistry.Instance.InitializeFactory((IThemeDataAccessFactory)new ThemeDataAccessAdapterFactory());
		}
		public static void InitializeTestDataAccess()
		{
			Meldanix.Core.TestsAndSurveys.TestDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.TestsAndSurveys.ITestDataAccessFactory)new TestDataAccessAdapterFactory());
		}
		public static void InitializeTimerActionDataAccess()
		{
			// The factory interface here is a type nested inside TimerActionDataAccessRegistry,
			// not a separate top-level interface. The adapter must implement that nested type, so
			// moving or renaming the registry class changes the interface's full name as well.
			Meldanix.Core.Scanning.Data.TimerActionDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Scanning.Data.TimerActionDataAccessRegistry.ITimerActionDataAccessFactory)new TimerActionDataAccessAdapterFactory());
		}
		public static void InitializeUserDataAccess()
		{
			// IUserDataAccessFactory is nested inside UserDataAccessRegistry, like the timer
			// action case. Code that refers to it by a top-level name will not find it.
			Meldanix.Core.Data.UserDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.UserDataAccessRegistry.IUserDataAccessFactory)new UserDataAccessAdapterFactory());
		}
		public static void InitializeEISGatewayDataAccess()
		{
			// EISGatewayDataAccessRegistry is separate from GatewayDataAccessRegistry and from the
			// other EIS registries wired earlier.
			Meldanix.Core.Data.EISGatewayDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IEISGatewayDataAccessFactory)new EISGatewayDataAccessAdapterFactory());
		}
		public static void InitializeUserCommandDataAccess()
		{
			Meldanix.Core.Data.UserCommandDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IUserCommandDataAccessFactory)new UserCommandDataAccessAdapterFactory());
		}
		public static void InitializeUserMarkupSettingsDataAccess()
		{
			// UserMarkupSettings is separate from the Markup registry wired by
			// InitializeMarkupDataAccess, which uses unqualified names.
			Meldanix.Core.Data.UserMarkupSettingsDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.IUserMarkupSettingsDataAccessFactory)new UserMarkupSettingsDataAccessAdapterFactory());
		}
		/// <summary>
		/// Crypto data access is wired like every other area. Its adapter factory resolves through
		/// the Meldanix.Core.Data.Crypto using directive, while the registry and interface are fully
		/// qualified under Meldanix.Core.Data.
		/// </summary>
		public static void InitializeCryptoDataAccess()
		{
			// As with every method here, the factory handed over is a new instance built with no
			// arguments, and this class keeps no reference to it once the call returns.
			Meldanix.Core.Data.CryptoDataAccessRegistry.Instance.InitializeFactory((Meldanix.Core.Data.ICryptoDataAccessFactory)new CryptoDataAccessAdapterFactory());
		}
	}


}
