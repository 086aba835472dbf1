/*
 * Moves the document type of a DocTypeExistsOnChart rule between the rule table's ITEMTYPENUM
 * column and the DocumentType configuration key. In memory the key holds a DocType ItemID.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() { }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            long docType = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader).ReadColumn(FenteLor.ruletable.Columns.ITEMTYPENUM);
            // A zero or negative column value leaves DocumentType unset, and the validation
            // service then reports it as not configured.
            if (docType > 0)
            {
                TaskConfiguration.Set("DocumentType", new ItemID(RepositoryItemType.DocType, docType));
            }
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter intWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            IItemID docTypeConfig;
            // Without a DocumentType entry the column is not written at all, not even as zero.
            if (TaskConfiguration.TryGetValue("DocumentType", out docTypeConfig))
            {
                intWriter.WriteColumn(FenteLor.ruletable.Columns.ITEMTYPENUM, docTypeConfig.ID);
            }
        }
    }
}
