/*
 * Audit config log entry tied to a document type: before saving it requires DocType to be set,
 * stores its ID in ExtraInfo1, then continues with ConfigLogItem's save preparation.
 */
using System;

using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Localization;

namespace Meldanix.Core.Audit
{
    abstract internal class DocRetentionConfigLogItem : ConfigLogItem
    {
        #region Accessors
        internal DocumentType DocType { get; set; }
        internal Common.Core.RetentionType NewRetentionType { get; set; }
        #endregion

        protected override void OnBeforeSave()
        {
            // verify that our data is set properly
            Guard.VerifyArgumentNotNull(DocType, "Document Type not set on Logging object.");

            ExtraInfo1 = DocType.ID;

            base.OnBeforeSave();
        }
    }

}
