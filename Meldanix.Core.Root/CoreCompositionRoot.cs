/*
 * Sets up shared startup state: Initialize installs Json.NET default serializer settings, then
 * registers the SQL Server and Oracle database provider factories, then registers data-access
 * implementations through DataAccessIoCStartup. Each of the two registration steps has its own
 * private static flag. Only the first call to each step does its work, whether it is reached
 * through Initialize or through the internal method directly, and later calls return at once. The
 * data-access step asks Feature.UseFeature about one adapter flag at a time and calls the matching
 * DataAccessIoCStartup method only when the answer is true. It then registers crypto data access
 * last, with no flag. The methods share no state beyond the two flags and the static
 * JsonConvert.DefaultSettings.
 */
using Meldanix.Core.DataAccessAdapter;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Newtonsoft.Json;

namespace Meldanix.Core.Root
{
    /// <summary>
    /// Carries no instance state: every member is static, so creating an instance gives access to
    /// nothing extra, and the guard flags belong to the type for as long as it is loaded.
    /// </summary>
    public class CoreCompositionRoot
    {
        /// <summary>
        /// Runs three steps in a fixed order: JSON defaults, then database provider factories, then
        /// data access. The JSON step has no guard, unlike the other two. Each call to Initialize
        /// therefore replaces JsonConvert.DefaultSettings again, overwriting any delegate assigned
        /// elsewhere since the previous call, while the two guarded steps only do work the first
        /// time.
        /// </summary>
        public static void Initialize()
        {
            // DefaultSettings holds a factory delegate rather than a settings object, so each
            // Json.NET serializer built from the defaults gets a new JsonSerializerSettings, and a
            // change one caller makes to its copy cannot reach another. With MaxDepth set to 128,
            // reading JSON nested deeper than 128 levels throws a JsonReaderException. Every other
            // setting keeps its Json.NET default.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                MaxDepth = 128
            };

            // Provider factories are registered before any data-access registration runs. Moving
            // this call below InitializeDataAccess would change which registrations exist while
            // the data-access methods execute.
            InitializeMeldanixData();
            // On a second call to Initialize this returns at once, because DataAccessInitialized
            // is already true. In that case only the JSON defaults are reapplied.
            InitializeDataAccess();
        }

        /// <summary>
        /// Starts false as an uninitialized static bool. It becomes true on the first call to
        /// InitializeMeldanixData and nothing here resets it, so the provider factories are
        /// registered at most once while the type is loaded.
        /// </summary>
        private static bool MeldanixDataInitialized { get; set; }
        /// <summary>
        /// Internal, so other code in the same assembly can register the database providers without
        /// running the JSON or data-access steps. The flag keeps such a call and a later Initialize
        /// from registering the factories twice.
        /// </summary>
        internal static void InitializeMeldanixData()
        {
            // Any call after the first ends here, without touching either provider factory.
            if (MeldanixDataInitialized)
            {
                return;
            }
            // The flag is set before the factories run. If
            // SqlServerDatabaseProviderFactory.Initialize throws, the flag is already true, the
            // Oracle factory is skipped, and every later call returns at the check above without
            // trying again.
            MeldanixDataInitialized = true;
            // SQL Server is registered first and Oracle second. Both run on the first call, with
            // no configuration check deciding between them.
            SqlServerDatabaseProviderFactory.Initialize();
            OracleDatabaseProviderFactory.Initialize();
        }

        /// <summary>
        /// Same pattern as MeldanixDataInitialized, but for the data-access registrations: false
        /// until the first call to InitializeDataAccess, true for the rest of the type's lifetime.
        /// </summary>
        private static bool DataAccessInitialized { get; set; }
        /// <summary>
        /// Walks a fixed list of adapter flags from top to bottom. For each flag,
        /// Feature.UseFeature is asked once, and a true answer triggers the paired
        /// DataAccessIoCStartup call. Worked example: with only UseAccessTokenAdapter and
        /// UseEISGatewayDataAccessAdapter on, the first call runs InitializeAccessTokenDataAccess,
        /// then InitializeEISGatewayDataAccess, then InitializeCryptoDataAccess, and a second call
        /// runs nothing.
        /// </summary>
        internal static void InitializeDataAccess()
        {
            if (DataAccessInitialized)
            {
                return;
            }
            // Set before any registration runs. An exception from a DataAccessIoCStartup call
            // stops every block after it, including the crypto registration at the end. Because
            // the flag is already true, later calls will not reach those blocks either.
            DataAccessInitialized = true;

            // Feature flags are read only during the first call. Turning a feature on or off
            // afterwards has no effect here, since every later call returns at the guard above.
            // The blocks do not depend on one another's answers, so any number of them can be on
            // at once.
            if (Feature.UseFeature(Feature.UseAccessTokenAdapter))
            {
                DataAccessIoCStartup.InitializeAccessTokenDataAccess();
            }

            // Blocks run in source order. A new adapter block placed higher in the list is
            // registered before the ones that follow it.
            if (Feature.UseFeature(Feature.UseAllowedFileTypeAdapter))
            {
                DataAccessIoCStartup.InitializeAllowedFileTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMergeKeysAdapter))
            {
                DataAccessIoCStartup.InitializeMergeKeysDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanBarcodeFieldAdapter))
            {
                DataAccessIoCStartup.InitializeScanBarcodeFieldDataAccess();
            }

            if (Feature.UseFeature(Feature.UseWebIntegrationSettingsAdapter))
            {
                DataAccessIoCStartup.InitializeWebIntegrationSettingsDataAccess();
            }

            if (Feature.UseFeature(Feature.UseNoteTypeAdapter))
            {
                DataAccessIoCStartup.InitializeNoteTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseTopazSignatureAdapter))
            {
                DataAccessIoCStartup.InitializeTopazSignatureDataAccess();
            }

            if (Feature.UseFeature(Feature.UseAnswerAdapter))
            {
                DataAccessIoCStartup.InitializeAnswerDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocumentTypeXMergeItemsAdapter))
            {
                DataAccessIoCStartup.InitializeDocumentTypeXMergeItemsDataAccess();
            }

            if (Feature.UseFeature(Feature.UseBatchProcessAdapter))
            {
                DataAccessIoCStartup.InitializeBatchProcessDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCADScopeAdapter))
            {
                DataAccessIoCStartup.InitializeCADScopeDataAccess();
            }

            // The check and the call use the same stem here, but the pairing is set only by which
            // call sits inside which if, not by matching names.
            if (Feature.UseFeature(Feature.UseGatewayDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGatewayDataAccess();
            }

            // The flag UseDistributionDataAccessAdapter gates
            // InitializeStatusDistributionDataAccess. Flag and method names do not always match
            // word for word, so take each pairing from the code rather than from the names.
            if (Feature.UseFeature(Feature.UseDistributionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeStatusDistributionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseBatchLogHistoryDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeBatchLogHistoryDataAccess();
            }
         
            // The flag is spelled ScanBarCode while the method it enables is spelled
            // InitializeScanbarCodeProcessDataAccess. Both are used exactly as written here.
            if (Feature.UseFeature(Feature.UseScanBarCodeProcessAdapter))
            {
                DataAccessIoCStartup.InitializeScanbarCodeProcessDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGeoLocationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGeoLocationDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGeolocationWorkviewDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGeolocationWorkviewDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGisEsriFeatureLayerDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGisEsriFeatureLayerDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGisGlobalConfigDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGisGlobalConfigDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGisMapConfigurationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGisMapConfigurationDataAccess();
            }

            if (Feature.UseFeature(Feature.UseExtSystemDefDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeExtSystemDefDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFileTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFileTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFolderNoteTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFolderNoteTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFontDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFontDataAccess();
            }

            if (Feature.UseFeature(Feature.UseExtSystemDefDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeExtSystemDefDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFileTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFileTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFolderNoteTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFolderNoteTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseFontDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeFontDataAccess();
            }

            if (Feature.UseFeature(Feature.UseEFormDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEFormDataAccess();
            }

            if (Feature.UseFeature(Feature.UseEISMessageBrokerDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEISMessageBrokerDataAccess();
            }

            if (Feature.UseFeature(Feature.UseEISWorkflowMessagingDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEISWorkflowMessagingDataAccess();
            }

            if (Feature.UseFeature(Feature.UseEntityTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEntityTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseEnvelopeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEnvelopeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseExternalDatabaseConfigurationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeExternalDatabaseConfigurationDataAccess();
            }

            // The flag UseHintClassifierOnBaseAccessAdapter gates
            // InitializeHintClassifierOnBaseAccess. Neither name contains DataAccess, unlike most
            // neighbouring blocks.
            if (Feature.UseFeature(Feature.UseHintClassifierOnBaseAccessAdapter))
            {
                DataAccessIoCStartup.InitializeHintClassifierOnBaseAccess();
            }

            if (Feature.UseFeature(Feature.UseMarkupDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMarkupDataAccess();
            }

            if (Feature.UseFeature(Feature.UseRecordsDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeRecordsDataAccess();
            }

            if (Feature.UseFeature(Feature.UseWorkStationKeyDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeWorkStationKeyDataAccess();
            }

            if (Feature.UseFeature(Feature.UseXMLUserConfigDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeXMLUserConfigDataAccess();
            }

            if (Feature.UseFeature(Feature.UseInstitutionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeInstitutionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseIRDDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeIRDDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDJDEFontDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDJDEFontDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocTrackDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDocTrackDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocumentImagingLayoutDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDocumentImagingLayoutDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocumentImportProcessorDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDocumentImportProcessorDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocumentTypeOrderDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDocumentTypeOrderDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCheck21IndForwardAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCheck21IndForwardAccess();
            }

            if (Feature.UseFeature(Feature.UseImageProcessingConfigDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeImageProcessingConfigDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCICDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCICDataAccess();
            }

            if (Feature.UseFeature(Feature.UseKeywordScanPositionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeKeywordScanPositionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseLocalizedConfigObjectDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeLocalizedConfigObjectDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCustomBatchProcessConfigDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCustomBatchProcessConfigDataAccess();
            }

            // The flag UseCrossReferenceDataAdapter ends in DataAdapter rather than
            // DataAccessAdapter, yet it gates InitializeCrossReferenceDataAccess. The same holds
            // for the calendar block below.
            if (Feature.UseFeature(Feature.UseCrossReferenceDataAdapter))
            {
                DataAccessIoCStartup.InitializeCrossReferenceDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCalendarDataAdapter))
            {
                DataAccessIoCStartup.InitializeCalendarDataAccess();
            }

            if (Feature.UseFeature(Feature.UseKeywordRecordTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeKeywordRecordTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCheck21BatForwardDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCheck21BatForwardDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDeploymentFileDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDeploymentFileDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaAccessTokenDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaAccessTokenDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCustomerInformationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCustomerInformationDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaCredentialDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaCredentialDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMergeItemDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMergeItemDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaPublishStateDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaPublishStateDataAccess();
            }

            // The flag UseCurrencyFormatProviderAdapter gates InitializeCurrencyFormatProvider.
            // That method name has no DataAccess suffix, but it sits in the same feature-gated
            // sequence and runs at the same point as the data-access registrations.
            if (Feature.UseFeature(Feature.UseCurrencyFormatProviderAdapter))
            {
                DataAccessIoCStartup.InitializeCurrencyFormatProvider();
            }

            if (Feature.UseFeature(Feature.UseMediaEventPointDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaEventPointDataAccessDataAccess();
            }

            if (Feature.UseFeature(Feature.UseQuestionCategoryDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeQuestionCategoryDataAccess();
            }

            if (Feature.UseFeature(Feature.UseLockManagerDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeLockManagerDataAccess();
            }

            if (Feature.UseFeature(Feature.UseQuestionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeQuestionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseReverseKeysetLookupDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeReverseKeysetLookupDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCompositeDocumentDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCompositeDocumentDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaItemDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaItemDataAccess();
            }

            // The flag UseBatchQueueDataAccessAdapter enables InitializeBatchScanQueueDataAccess,
            // not a method named after BatchQueue alone. The separate
            // UseScanQueueDataAccessAdapter block further down gates
            // InitializeScanQueueDataAccess.
            if (Feature.UseFeature(Feature.UseBatchQueueDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeBatchScanQueueDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanBarCodeDocumentTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanBarCodeDocumentTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMonitorDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMonitorDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanFormatDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanFormatDataAccess();
            }

            if (Feature.UseFeature(Feature.UseQuestionResultsDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeQuestionResultsDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaProviderDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaProviderDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanFormatFavoriteDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanFormatFavoriteDataAccess();
            }

            if (Feature.UseFeature(Feature.UsePrintQueueDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializePrintQueueDataAccess();
            }

            if (Feature.UseFeature(Feature.UseBWPageProcessTrackingDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeBWPageProcessTrackingDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanImageProcessDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanImageProcessDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanProcessDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanProcessDataAccess();
            }

            // Session registration is gated like the others. If UseSessionDataAccessAdapter is off
            // during the first call, this registration is never made while the type stays loaded,
            // because later calls stop at the guard.
            if (Feature.UseFeature(Feature.UseSessionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeSessionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCheck21DataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCheck21DataAccess();
            }

            if (Feature.UseFeature(Feature.UseOverlayDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeOverlayDataAccess();
            }

            if (Feature.UseFeature(Feature.UsePrintFormatDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializePrintFormatDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanQueueDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanQueueDataAccess();
            }

            if (Feature.UseFeature(Feature.UsePolicyAccessAdapter))
            {
                DataAccessIoCStartup.InitializePolicyAccess();
            }

            if (Feature.UseFeature(Feature.UseStatementDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeStatementDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScanQueueDocumentTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScanQueueDocumentTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseStatusEvaluatorDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeStatusEvaluatorDataAccess();
            }

            if (Feature.UseFeature(Feature.UseTemporaryCacheDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeTemporaryCacheDataAccess();
            }

            if (Feature.UseFeature(Feature.UseTestCategoryDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeTestCategoryDataAccess();
            }

            if (Feature.UseFeature(Feature.UseThemeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeThemeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseDocumentHashingDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeDocumentHashingDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCanvasDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCanvasDataAccess();
            }

            if (Feature.UseFeature(Feature.UseTransitionLogDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeTransitionLogDataAccess();
            }

            if (Feature.UseFeature(Feature.UseUserGroupFileTypeDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeUserGroupFileTypeDataAccess();
            }

            if (Feature.UseFeature(Feature.UseCustomQueryDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeCustomQueryDataAccess();
            }

            if (Feature.UseFeature(Feature.UseSignatureDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeSignatureDataAccess();
            }

            if (Feature.UseFeature(Feature.UseNotificationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeNotificationDataAccess();
            }

            // Scheduler and timer-action registrations are independent blocks. Enabling only one
            // of the two flags runs only that block's call.
            if (Feature.UseFeature(Feature.UseUnitySchedulerDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeUnitySchedulerDataAccess();
            }

            if (Feature.UseFeature(Feature.UseTimerActionDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeTimerActionDataAccess();
            }

            if (Feature.UseFeature(Feature.UseVbScriptDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeVbScriptDataAccess();
            }

            if (Feature.UseFeature(Feature.UseViewTemplateDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeViewTemplateDataAccess();
            }

            if (Feature.UseFeature(Feature.UseWOPIDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeWOPIDataAccess();
            }

            if (Feature.UseFeature(Feature.UsePageReferenceDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializePageReferenceDataAccess();
            }

            if (Feature.UseFeature(Feature.UsePrintJobDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializePrintJobDataAccess();
            }

            if (Feature.UseFeature(Feature.UseSystemNotificationDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeSystemNotificationDataAccess();
            }

            if (Feature.UseFeature(Feature.UseGeoAddressWorkviewAttributesDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeGeoAddressWorkviewAttributesDataAccess();
            }

            if (Feature.UseFeature(Feature.UseSystemNotificationXUserGroupDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeSystemNotificationXUserGroupDataAccess();
            }

            // Media file and media registrations are checked one after the other in this order,
            // but each depends only on its own flag.
            if (Feature.UseFeature(Feature.UseMediaFileDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaFileDataAccess();
            }

            if (Feature.UseFeature(Feature.UseMediaDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeMediaDataAccess();
            }

            if (Feature.UseFeature(Feature.UseScriptHookDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeScriptHookDataAccess();
            }

            if (Feature.UseFeature(Feature.UseSystemDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeSystemDataAccess();
            }

            if (Feature.UseFeature(Feature.UseLicenseDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeLicenseDataAccess();
            }

            if (Feature.UseFeature(Feature.UseStatusStepDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeStatusStepDataAccess();
            }

            // This is the last feature-gated block. It runs after every other flag has been
            // checked, and only crypto registration follows it.
            if (Feature.UseFeature(Feature.UseEISGatewayDataAccessAdapter))
            {
                DataAccessIoCStartup.InitializeEISGatewayDataAccess();
            }

            // Called on every first run of InitializeDataAccess, with no feature flag. It always
            // happens after all gated registrations and is skipped only if an earlier call in this
            // method throws.
            DataAccessIoCStartup.InitializeCryptoDataAccess();
        }
    }
}
