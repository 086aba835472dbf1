#pragma warning disable CA1707 // Remove all underscores

namespace Meldanix.Core.Root; 

/// <summary>
/// Meldanix Data Providers Add-on Feature
/// </summary>
public static class Feature
{
    /// <summary>
    /// Is use all data provider adapters
    /// </summary>
    public static bool UseAllAdapters { get; }

    /// <summary>
    /// The global switch overrides each per-area toggle. While UseAllAdapters is true this returns
    /// true even for a false toggle, so a single area cannot be switched off on its own.
    /// </summary>
    internal static bool UseFeature(bool toggle) => UseAllAdapters || toggle;

    /// <summary>
    /// Reads the HD_DATAPROVIDERS environment variable. It counts as on when the variable is unset
    /// or does not parse as a boolean.
    /// </summary>
    private static EnvironmentVariableFeature _useMeldanixDataProviders = new("HD_DATAPROVIDERS", true);

    /// <summary>
    /// Returns true if data provider adapters are being used for AccessToken
    /// </summary>
    public static bool UseAccessTokenAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for AllowedFileType
    /// </summary>
    public static bool UseAllowedFileTypeAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MergeKeys
    /// </summary>
    public static bool UseMergeKeysAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanBarcodeField
    /// </summary>
    public static bool UseScanBarcodeFieldAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for WebIntegrationSettings
    /// </summary>
    public static bool UseWebIntegrationSettingsAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for NoteType
    /// </summary>
    public static bool UseNoteTypeAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for TopazSignature
    /// </summary>
    public static bool UseTopazSignatureAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for Answer
    /// </summary>
    public static bool UseAnswerAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DocumentTypeXMergeItems
    /// </summary>
    public static bool UseDocumentTypeXMergeItemsAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for BatchProcess
    /// </summary>
    public static bool UseBatchProcessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CADScope
    /// </summary>
    public static bool UseCADScopeAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GatewayDataAccess
    /// </summary>
    public static bool UseGatewayDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DistributionDataAccess
    /// </summary>
    public static bool UseDistributionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for BatchLogHistoryDataAccess
    /// </summary>
    public static bool UseBatchLogHistoryDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanBarCodeProcess
    /// </summary>
    public static bool UseScanBarCodeProcessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GeoLocationDataAccess
    /// </summary>
    public static bool UseGeoLocationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GeolocationWorkviewDataAccess
    /// </summary>
    public static bool UseGeolocationWorkviewDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GisEsriFeatureLayerDataAccess
    /// </summary>
    public static bool UseGisEsriFeatureLayerDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GisGlobalConfigDataAccess
    /// </summary>
    public static bool UseGisGlobalConfigDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GisMapConfigurationDataAccess
    /// </summary>
    public static bool UseGisMapConfigurationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ExtSystemDefDataAccess
    /// </summary>
    public static bool UseExtSystemDefDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for FileTypeDataAccess
    /// </summary>
    public static bool UseFileTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for FolderNoteTypeDataAccess
    /// </summary>
    public static bool UseFolderNoteTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for FontDataAccess
    /// </summary>
    public static bool UseFontDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for EFormDataAccess
    /// </summary>
    public static bool UseEFormDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for EISMessageBrokerDataAccess
    /// </summary>
    public static bool UseEISMessageBrokerDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for EISWorkflowMessagingDataAccess
    /// </summary>
    public static bool UseEISWorkflowMessagingDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for EntityTypeDataAccess
    /// </summary>
    public static bool UseEntityTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for EnvelopeDataAccess
    /// </summary>
    public static bool UseEnvelopeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ExternalDatabaseConfigurationDataAccess
    /// </summary>
    public static bool UseExternalDatabaseConfigurationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for HintClassifierOnBaseAccess
    /// </summary>
    public static bool UseHintClassifierOnBaseAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MarkupDataAccess
    /// </summary>
    public static bool UseMarkupDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for RecordsDataAccess
    /// </summary>
    public static bool UseRecordsDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for WorkStationKeyDataAccess
    /// </summary>
    public static bool UseWorkStationKeyDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for XMLUserConfigDataAccess
    /// </summary>
    public static bool UseXMLUserConfigDataAccessAdapter { get; }


    /// <summary>
    /// Returns true if data provider adapters are being used for InstitutionDataAccess
    /// </summary>
    public static bool UseInstitutionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for IRDDataAccess
    /// </summary>
    public static bool UseIRDDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DJDEFontDataAccess
    /// </summary>
    public static bool UseDJDEFontDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DocTrackDataAccess
    /// </summary>
    public static bool UseDocTrackDataAccessAdapter { get; }
    /// <summary>
    /// Returns true if data provider adapters are being used for DocumentImagingLayoutDataAccess
    /// </summary>
    public static bool UseDocumentImagingLayoutDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DocumentImportProcessorDataAccess
    /// </summary>
    public static bool UseDocumentImportProcessorDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DocumentTypeOrderDataAccess
    /// </summary>
    public static bool UseDocumentTypeOrderDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for Check21IndForwardAccess
    /// </summary>
    public static bool UseCheck21IndForwardAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ImageProcessingConfigDataAccess
    /// </summary>
    public static bool UseImageProcessingConfigDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CICDataAccess
    /// </summary>
    public static bool UseCICDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for KeywordScanPositionDataAccess
    /// </summary>
    public static bool UseKeywordScanPositionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for LocalizedConfigObjectDataAccess
    /// </summary>
    public static bool UseLocalizedConfigObjectDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CustomBatchProcessConfigDataAccess
    /// </summary>
    public static bool UseCustomBatchProcessConfigDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CrossReferenceDataAccess
    /// </summary>
    public static bool UseCrossReferenceDataAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CalendarData
    /// </summary>
    public static bool UseCalendarDataAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for KeywordRecordTypeDataAccess
    /// </summary>
    public static bool UseKeywordRecordTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for Check21BatForwardDataAccess
    /// </summary>
    public static bool UseCheck21BatForwardDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DeploymentFileDataAccess
    /// </summary>
    public static bool UseDeploymentFileDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaAccessTokenDataAccess
    /// </summary>
    public static bool UseMediaAccessTokenDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CustomerInformationDataAccess
    /// </summary>
    public static bool UseCustomerInformationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaCredentialDataAccess
    /// </summary>
    public static bool UseMediaCredentialDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MergeItemDataAccess
    /// </summary>
    public static bool UseMergeItemDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaPublishStateDataAccess
    /// </summary>
    public static bool UseMediaPublishStateDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CurrencyFormatProvider
    /// </summary>
    public static bool UseCurrencyFormatProviderAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaEventPointDataAccess
    /// </summary>
    public static bool UseMediaEventPointDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for QuestionCategoryDataAccess
    /// </summary>
    public static bool UseQuestionCategoryDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for LockManagerDataAccess
    /// </summary>
    public static bool UseLockManagerDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for QuestionDataAccess
    /// </summary>
    public static bool UseQuestionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ReverseKeysetLookupDataAccess
    /// </summary>
    public static bool UseReverseKeysetLookupDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CompositeDocumentDataAccess
    /// </summary>
    public static bool UseCompositeDocumentDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaItemDataAccess
    /// </summary>
    public static bool UseMediaItemDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for BatchQueueDataAccess
    /// </summary>
    public static bool UseBatchQueueDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanBarCodeDocumentTypeDataAccess
    /// </summary>
    public static bool UseScanBarCodeDocumentTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MonitorDataAccess
    /// </summary>
    public static bool UseMonitorDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanFormatDataAccess
    /// </summary>
    public static bool UseScanFormatDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for QuestionResultsDataAccess
    /// </summary>
    public static bool UseQuestionResultsDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaProviderDataAccess
    /// </summary>
    public static bool UseMediaProviderDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanFormatFavoriteDataAccess
    /// </summary>
    public static bool UseScanFormatFavoriteDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for PrintQueueDataAccess
    /// </summary>
    public static bool UsePrintQueueDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for BWPageProcessTrackingDataAccess
    /// </summary>
    public static bool UseBWPageProcessTrackingDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanImageProcessDataAccess
    /// </summary>
    public static bool UseScanImageProcessDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanProcessDataAccess
    /// </summary>
    public static bool UseScanProcessDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for SessionDataAccess
    /// </summary>
    public static bool UseSessionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for Check21DataAccess
    /// </summary>
    public static bool UseCheck21DataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for OverlayDataAccess
    /// </summary>
    public static bool UseOverlayDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for PrintFormatDataAccess
    /// </summary>
    public static bool UsePrintFormatDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanQueueDataAccess
    /// </summary>
    public static bool UseScanQueueDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for PolicyAccess
    /// </summary>
    public static bool UsePolicyAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for StatementDataAccess
    /// </summary>
    public static bool UseStatementDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScanQueueDocumentTypeDataAccess
    /// </summary>
    public static bool UseScanQueueDocumentTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for StatusEvaluatorDataAccess
    /// </summary>
    public static bool UseStatusEvaluatorDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for TemporaryCacheDataAccess
    /// </summary>
    public static bool UseTemporaryCacheDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for TestCategoryDataAccess
    /// </summary>
    public static bool UseTestCategoryDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ThemeDataAccess
    /// </summary>
    public static bool UseThemeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for DocumentHashingDataAccess
    /// </summary>
    public static bool UseDocumentHashingDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CanvasDataAccess
    /// </summary>
    public static bool UseCanvasDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for TransitionLogDataAccess
    /// </summary>
    public static bool UseTransitionLogDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for UserGroupFileTypeDataAccess
    /// </summary>
    public static bool UseUserGroupFileTypeDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for CustomQueryDataAccess
    /// </summary>
    public static bool UseCustomQueryDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for SignatureDataAccess
    /// </summary>
    public static bool UseSignatureDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for NotificationDataAccess
    /// </summary>
    public static bool UseNotificationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for UnitySchedulerDataAccess
    /// </summary>
    public static bool UseUnitySchedulerDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for TimerActionDataAccess
    /// </summary>
    public static bool UseTimerActionDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for VbScriptDataAccess
    /// </summary>
    public static bool UseVbScriptDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ViewTemplateDataAccess
    /// </summary>
    public static bool UseViewTemplateDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for WOPIDataAccess
    /// </summary>
    public static bool UseWOPIDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for PageReferenceDataAccess
    /// </summary>
    public static bool UsePageReferenceDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for PrintJobDataAccess
    /// </summary>
    public static bool UsePrintJobDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for SystemNotificationDataAccess
    /// </summary>
    public static bool UseSystemNotificationDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for GeoAddressWorkviewAttributesDataAccess
    /// </summary>
    public static bool UseGeoAddressWorkviewAttributesDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for SystemNotificationXUserGroupDataAccess
    /// </summary>
    public static bool UseSystemNotificationXUserGroupDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaFileDataAccess
    /// </summary>
    public static bool UseMediaFileDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for MediaDataAccess
    /// </summary>
    public static bool UseMediaDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for ScriptHookDataAccess
    /// </summary>
    public static bool UseScriptHookDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for SystemDataAccess
    /// </summary>
    public static bool UseSystemDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for LicenseDataAccess
    /// </summary>
    public static bool UseLicenseDataAccessAdapter { get; }

    /// <summary>
    /// Returns true if data provider adapters are being used for StatusStepDataAccess
    /// </summary>
    public static bool UseStatusStepDataAccessAdapter { get; }
    /// <summary>
    /// Returns true if data provider adapters are being used for EISGatewayDataAccess
    /// </summary>
    public static bool UseEISGatewayDataAccessAdapter { get; }
}
