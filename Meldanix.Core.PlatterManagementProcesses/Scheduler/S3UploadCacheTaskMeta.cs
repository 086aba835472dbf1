using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Localization;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the S3 upload cache task (the system task PMS3UploadCacheProcessing): it uploads the files cached for object storage disk groups.
    /// The task type keeps no settings of its own.
    /// </summary>
    public class S3UploadCacheTaskMeta : PlatterManagementTaskMeta
    {
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new QueueProcessorSchedulable(factory => factory.GetS3UploadCacheProcessor());
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_S3_UPLOAD_CACHE_NAME");
        }

        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_PM_ITEMS_PROCESSED"); }
        }
    }
}
