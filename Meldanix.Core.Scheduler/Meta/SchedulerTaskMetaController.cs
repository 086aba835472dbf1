/*
 * Maps each scheduler task type to the provider object that describes it, and creates those
 * providers lazily by reflection. The static constructor fills a fixed table that gives each task
 * type an assembly file name and a full type name. GetSchedulerTaskMetaForTaskType turns an entry
 * into an instance on first request and caches it, and a creation that fails is cached as null.
 * The availability checks, FindSchedulableTask and OnCacheReset all go through that cache. The
 * availability checks log and swallow failures instead of throwing. The cache is shared across
 * threads and guarded by one lock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Scheduler.Meta
{
	using TypeMetaMap = Dictionary<SchedulerTaskType, ISchedulerTaskMeta>;

	public static class SchedulerTaskMetaController
	{
		/// <summary>
		/// Immutable pair naming where a provider lives: an assembly file name used to find the
		/// file on disk, and the full type name looked up inside it.
		/// </summary>
		private class SchedulerTaskMetaInfo
		{
			public SchedulerTaskMetaInfo ( String assemblyName, String typeName )
			{
				AssemblyName = assemblyName;
				TypeName = typeName;
			}

			public string AssemblyName { get; private set; }

			public string TypeName { get; private set; }

		}
		/// <summary>
		/// Guards _type2MetaImpl only, for both lookups and additions.
		/// </summary>
		private static object _slock = new object();

		/// <summary>
		/// Registration table, written only by Register during the static constructor and read
		/// without the lock afterwards.
		/// </summary>
		private static readonly Dictionary<SchedulerTaskType, SchedulerTaskMetaInfo> _type2MetaInfo;
		/// <summary>
		/// Cache of created providers, keyed by task type; an entry may be null when creation
		/// failed, and such an entry is never replaced.
		/// </summary>
		private static readonly TypeMetaMap _type2MetaImpl;
		
		/// <summary>
		/// Runs once, before the class is first used. Register uses Dictionary.Add, so registering
		/// the same task type twice throws ArgumentException here, and the runtime then reports a
		/// TypeInitializationException on every use of the class. A new task type is unknown to
		/// every lookup until it gets a line below.
		/// </summary>
		static SchedulerTaskMetaController()
		{
			// map meta providers to content Ids
			_type2MetaInfo = new Dictionary<SchedulerTaskType, SchedulerTaskMetaInfo>();
			_type2MetaImpl = new TypeMetaMap();

			// Several entries share one assembly file, and each type name is tried first in this
			// scheduler's own assembly, so the file name is consulted only when that lookup fails.
			Register(SchedulerTaskType.WorkflowTask, @"Meldanix.Workflow.Core.dll", @"Meldanix.Workflow.Core.Scheduler.WorkflowSchedulerTaskMeta");
			Register(SchedulerTaskType.ReportingServices, @"Meldanix.Core.ReportServices.Scheduler.dll", @"Meldanix.Core.ReportServices.Scheduler.RSDataProviderSchedulerTaskMeta");
			Register(SchedulerTaskType.ReportExport, @"Meldanix.Core.ReportServices.Scheduler.dll", @"Meldanix.Core.ReportServices.Scheduler.RSReportSchedulerTaskMeta");
			Register(SchedulerTaskType.AdvancedAdmin, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.Unity.Scheduler.ExecuteScriptSchedulerTaskMeta");
			Register(SchedulerTaskType.ExportPluginSendQueueMonitor, @"Meldanix.Integrations.MessageBroker.dll", @"Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaSendQueueMonitor");
			Register(SchedulerTaskType.ExportPluginArchiver, @"Meldanix.Integrations.MessageBroker.dll", @"Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaArchiver");
			Register(SchedulerTaskType.ExportPluginCleaner, @"Meldanix.Integrations.MessageBroker.dll", @"Meldanix.Integrations.MessageBroker.Scheduler.MaintenanceTaskMetaCleaner");
			Register(SchedulerTaskType.RelativityOne, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.ROI.Scheduler.ROIGeneratePacketTaskMeta");
			Register(SchedulerTaskType.EISArchiver, @"Meldanix.Integrations.EISWorkflowMessaging.dll", @"Meldanix.Integrations.EISWorkflowMessaging.Scheduler.MaintenanceTaskMetaArchiver");
			Register(SchedulerTaskType.EISCleaner, @"Meldanix.Integrations.EISWorkflowMessaging.dll", @"Meldanix.Integrations.EISWorkflowMessaging.Scheduler.MaintenanceTaskMetaCleaner");
			Register(SchedulerTaskType.PlatterAnalysisTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.AnalysisTaskMeta");
			Register(SchedulerTaskType.PlatterIncompleteCommitTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.IncompleteCommitTaskMeta");
			Register(SchedulerTaskType.PlatterIncompleteDeleteTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.IncompleteDeleteTaskMeta");
			Register(SchedulerTaskType.MirorioExtDFCYTask, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.Scheduler.MirorioExtDfcyTaskMeta");
			Register(SchedulerTaskType.PlatterDeletionTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.PlatterDeletionTaskMeta");
			Register(SchedulerTaskType.BulkDocumentAttachment, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.BulkDocumentAttachmentTaskMeta");
			Register(SchedulerTaskType.RelevantDateTask, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.Scheduler.RelevantDate.RelevantDateTaskMeta");
			Register(SchedulerTaskType.PurgeTaskExecutionHistory, @"Meldanix.Core.Scheduler.dll", @"Meldanix.Core.Scheduler.Tasks.PurgeTaskExecutionHistory.PurgeTaskExecutionHistoryTaskMeta");
			Register(SchedulerTaskType.RemoveExpiredSessionInfo, @"Meldanix.Core.Scheduler.dll", @"Meldanix.Core.Scheduler.Tasks.SystemSchedulerTasks.RemoveExpiredSessionInformation.RemoveExpiredSessionInformationTaskMeta");
			Register(SchedulerTaskType.CaptureProcessSchedulerTask, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.Scheduler.CaptureProcessSchedulerTaskMeta");
			Register(SchedulerTaskType.ClearOrphanedScanQueueDocs, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.ImportOrphanedCustomScanQueueDocsTaskMeta");
			Register(SchedulerTaskType.RemoveOrphanedCustomBatches, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedCustomBatchesTaskMeta");
			Register(SchedulerTaskType.RemoveOrphanedCustomScanQueueDocs, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedCustomScanQueueDocsTaskMeta");
			Register(SchedulerTaskType.RemoveOrphanedScanBatches, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedScanBatchesTaskMeta");
			Register(SchedulerTaskType.RemoveOrphanedStatusSteps, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks.RemoveOrphanedStatusStepsTaskMeta");
			Register(SchedulerTaskType.DICOMThumbnail, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.DICOM.Scheduler.DICOMThumbnailRetrievalTaskMeta");
			Register(SchedulerTaskType.HDIPOrphanedDocumentProcessor, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.Scheduler.OrphanedDocumentsProcessor.OrphanedDocumentsProcessorTaskMeta");
			Register(SchedulerTaskType.SAPIntegrationLogPurge, @"Meldanix.SAPIntegration.Common.dll", @"Meldanix.SAPIntegration.Common.Scheduler.MaintenanceTaskMetaLogPurge");
			Register(SchedulerTaskType.SAPIntegrationTransactionLogPurge, @"Meldanix.SAPIntegration.Common.dll", @"Meldanix.SAPIntegration.Common.Scheduler.MaintenanceTaskMetaTransactionLogPurge");
			Register(SchedulerTaskType.AssigningAuthorityInitializerTask, @"Meldanix.Core.MedicalRecords.dll", @"Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.AssigningAuthorityInitializerTaskMeta");
			Register(SchedulerTaskType.HL7ProcessorTask, @"Meldanix.Core.MedicalRecords.Scheduler.dll", @"Meldanix.Core.MedicalRecords.Scheduler.HL7Processor.HL7ProcessorTaskMeta");
			Register(SchedulerTaskType.HL7LogPrunerTask, @"Meldanix.Core.MedicalRecords.Scheduler.dll", @"Meldanix.Core.MedicalRecords.Scheduler.HL7LogPruner.HL7LogPrunerTaskMeta");
			Register(SchedulerTaskType.WorkstationMonitorTask, @"Meldanix.Core.Applications.dll", @"Meldanix.Core.Applications.WorkstationMonitor.WorkstationMonitorTaskMeta");
			Register(SchedulerTaskType.TwistageUploadTask, @"Meldanix.Applications.MediaUpload.dll", @"Meldanix.Applications.MediaUpload.Scheduler.TwistageUploadTaskMeta");
			Register(SchedulerTaskType.UpdateMediaStatusWhenReadyTask, @"Meldanix.Applications.MediaUpload.dll", @"Meldanix.Applications.MediaUpload.Scheduler.UpdateMediaStatusWhenReadyMeta");
			Register(SchedulerTaskType.S3UploadCacheTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.S3UploadCacheTaskMeta");
			Register(SchedulerTaskType.DistributionInfoTask, @"Meldanix.Core.Distribution.dll", @"Meldanix.Core.Distribution.Scheduler.DistributionInfoTaskMeta");
			Register(SchedulerTaskType.DocumentPacketsTask, @"Meldanix.Core.DocumentPacket.dll", @"Meldanix.Core.DocumentPackets.Scheduler.DocumentPacketsTaskMeta");
			Register(SchedulerTaskType.DGMigrationTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.DiskGroupMigrationTaskMeta");
			Register(SchedulerTaskType.ConversionDGMigrationTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.ConversionDGMigrationTaskMeta");
			Register(SchedulerTaskType.DocumentCompositionTask, @"Meldanix.Office.DocumentComposition.dll", @"Meldanix.Office.DocumentComposition.DocumentCompositionTaskMeta");
			Register(SchedulerTaskType.S3DGAnalysisTask, @"Meldanix.Core.PlatterManagementProcesses.dll", @"Meldanix.Core.PlatterManagementProcesses.Scheduler.S3DGAnalysisTaskMeta");
			Register(SchedulerTaskType.HxcImportTask, @"Meldanix.OnBase.Capture.HxcImport.dll", @"Meldanix.OnBase.Capture.HxcImport.HxcImportTaskMeta");
		}

		private static void Register(SchedulerTaskType type, String assemblyName, String typeName)
		{
			_type2MetaInfo.Add( type, new SchedulerTaskMetaInfo( assemblyName, typeName ) );
		}

		/// <summary>
		/// Checking a type creates its provider if it isn't cached yet, so the first call can load
		/// every registered assembly. A type whose provider is missing, fails to create, or throws
		/// from IsAvailableToUser is logged and left out, and the call does not fail.
		/// </summary>
		public static IEnumerable<SchedulerTaskType> GetTaskTypesAvailableToUser( Session session )
		{
			List<SchedulerTaskType> result = new List<SchedulerTaskType>();

			foreach ( var type in _type2MetaInfo.Keys )
			{
				try
				{
					if ( GetSchedulerTaskMetaForTaskType( type ).IsAvailableToUser( session ) )
						result.Add( type );
				}
				catch ( Exception ex )
				{
					ErrorViewerWriter.Write( ex, null, LogLevel.Error );
					ErrorViewerWriter.Write( 0, "Failed to determine if the task type: " + type + " is available to the user", LogLevel.Error );
				}
			}
			return result;
		}

		/// <summary>
		/// Returns false both when the provider says no and when anything throws, including for an
		/// unregistered type; only the exception is logged.
		/// </summary>
		public static Boolean IsTaskTypeAvailableToUser( SchedulerTaskType type, Session session )
		{
			try
			{
				if ( GetSchedulerTaskMetaForTaskType( type ).IsAvailableToUser( session ) )
					return true;
			}
			catch ( Exception ex )
			{
				ErrorViewerWriter.Write( ex, null, LogLevel.Error );
			}
			return false;
		}

		/// <summary>
		/// The first call for a type creates and caches the provider; later calls return the cached
		/// instance. If CreateMetaInstance throws, as it can on the built-in path, nothing is
		/// cached and the next call tries again.
		/// </summary>
		public static ISchedulerTaskMeta GetSchedulerTaskMetaForTaskType(
			SchedulerTaskType type )
		{
			ISchedulerTaskMeta result;
			// The lookup and the add both run under the lock, so no read overlaps a write and two
			// threads cannot both create and add the same provider.
			lock ( _slock )
			{
				if ( !_type2MetaImpl.TryGetValue( type, out result ) )
				{
					SchedulerTaskMetaInfo info;
					if ( !_type2MetaInfo.TryGetValue( type, out info ) )
						throw new Exception( "Unknown scheduler task type: " + type );

					result = CreateMetaInstance( info );
					_type2MetaImpl.Add( type, result );
				}
			}
			// Null here comes from a failed creation that was cached. For example, if the assembly
			// file can't be found, CreateMetaInstance logs a warning and returns null, null is
			// stored, and this throws now and on every later call for that type without retrying.
			if ( result == null )
				throw new Exception( "Failed to create scheduler task provider type: " + type );

			return result;
		}

		/// <summary>
		/// Returns null after logging when the file or type can't be found or loading throws.
		/// Activator.CreateInstance needs a public parameterless constructor, and the cast needs
		/// the type to implement ISchedulerTaskMeta.
		/// </summary>
		private static ISchedulerTaskMeta CreateMetaInstance( SchedulerTaskMetaInfo info )
		{
			// Every part is built into this one assembly, so the provider type is looked up here first.
			Type builtInType = typeof( SchedulerTaskMetaController ).Assembly.GetType( info.TypeName );
			// Errors on this path are not caught here; they propagate to
			// GetSchedulerTaskMetaForTaskType.
			if ( builtInType != null )
				return ( ISchedulerTaskMeta )Activator.CreateInstance( builtInType );

			string assemblyPath;
			// A missing file is treated as an ordinary failure: warning logged, null returned,
			// nothing thrown.
			if ( !AssemblyUtils.TryGetFullPathToAssembly( info.AssemblyName, out assemblyPath ) )
			{
				ErrorViewerWriter.Write( 0, "WARNING: Unable to find scheduler task provider assembly: " + info.AssemblyName, LogLevel.Error );
				return null;
			}

			try
			{
				// Reads the assembly identity from the file and loads by that identity, rather
				// than loading the file by path.
				Assembly assembly = Assembly.Load( AssemblyName.GetAssemblyName( assemblyPath ) );
				Type tp = assembly.GetType( info.TypeName );
				if ( tp == null )
				{
					ErrorViewerWriter.Write( 0, "WARNING: Unable to find scheduler task provider type: " + info.TypeName, LogLevel.Error );
					return null;
				}

				return ( ISchedulerTaskMeta )Activator.CreateInstance( tp );
			}
			catch ( ReflectionTypeLoadException trex )
			{
				ErrorViewerWriter.Write( 0, String.Format( "Failed to load assembly '{0}' and create type '{1}", info.AssemblyName, info.TypeName ), LogLevel.Error );
				ErrorViewerWriter.Write( trex, null, LogLevel.Error );
				// The outer exception alone doesn't say which types failed; the individual loader
				// exceptions carry those causes, so each one is logged.
				if ( trex.LoaderExceptions != null )
				{
					foreach ( var subEx in trex.LoaderExceptions )
					{
						ErrorViewerWriter.Write( subEx, null, LogLevel.Error );
					}
				}
			}
			catch ( Exception ex )
			{
				ErrorViewerWriter.Write( 0, String.Format( "Failed to load assembly '{0}' and create type '{1}", info.AssemblyName, info.TypeName ), LogLevel.Error );
				ErrorViewerWriter.Write( ex, null, LogLevel.Error );
			}

			// Reached only after one of the catch blocks has logged the failure.
			return null;
		}

		/// <summary>
		/// Checks registration only; it doesn't load or create the provider, so true doesn't mean
		/// the provider can be created.
		/// </summary>
		public static Boolean IsValidContentType( SchedulerTaskType type )
		{
			return _type2MetaInfo.ContainsKey( type );
		}

		/// <summary>
		/// The guards run before any provider lookup. An unregistered type, or one whose creation
		/// failed, throws from GetSchedulerTaskMetaForTaskType instead of returning null.
		/// </summary>
		public static Interfaces.ISchedulable FindSchedulableTask( Session session, SchedulerTaskType type, Int64 taskId )
		{
			Guard.VerifyArgumentNotNull( session, nameof( session ) );
			Guard.VerifyArgumentNotZero( taskId, nameof( taskId ) );
			return GetSchedulerTaskMetaForTaskType( type ).FindSchedulableTask( session, taskId );
		}

		public static void OnCacheReset(string dataSourceName)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
			// Only providers already created are notified; types never requested have no instance
			// to reset. A type whose creation failed holds a null entry. The providers are read
			// under the lock that guards adding them.
			List<ISchedulerTaskMeta> taskMetas;
			lock ( _slock )
			{
				taskMetas = new List<ISchedulerTaskMeta>( _type2MetaImpl.Values );
			}
			foreach (var taskMeta in taskMetas)
			{
				// The notifications run outside the lock, on a snapshot, so a slow reset does not
				// hold up lookups made in the meantime.
				taskMeta?.OnCacheReset(dataSourceName);
			}
		}
	}
}
