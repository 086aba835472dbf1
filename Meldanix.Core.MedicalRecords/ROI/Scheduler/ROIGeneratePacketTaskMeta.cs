/*
 * Scheduler metadata for the ROI packet generation task. It supplies localized name and count
 * labels, and it ties availability to the MedicalRecordsROI license for the session's data source.
 * It hands the scheduler a task object to run. The task keeps no stored configuration, so the
 * configuration getters return null and the delete, set, cache-reset and report hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI.Scheduler {
	public class ROIGeneratePacketTaskMeta : ISchedulerTaskMeta {
		#region ISchedulerTaskMeta Method

		public string ProcessedCountLabel => Strings.GetString("STR_RC_ROI_GENERATEPACKET_TASKPROVIDER_COUNT");

		public void DeleteTaskConfiguration(Session session, long taskId) {

		}

		public ISchedulable FindSchedulableTask(Session session, long taskId) {
			// The task ID is ignored, and each call returns a new instance, so cancel flags never
			// carry over from an earlier run.
			return new ROIGeneratePacketTask();
		}

		public string GetLocalizedTaskTypeName() {
			return Strings.GetString("STR_RC_ROI_GENERATEPACKET_TASKPROVIDER_NAME");
		}

		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element) {
			// Both overloads return null because there are no settings to load.
			return null;
		}

		public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId) {
			return null;
		}

		public bool IsAvailableToUser(Session session) {
			return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.MedicalRecordsROI);
		}

		public void OnCacheReset(string dataSourceName) {

		}

		public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration) {

		}

		public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report) {

		}

		#endregion ISchedulerTaskMeta Method
	}
}
