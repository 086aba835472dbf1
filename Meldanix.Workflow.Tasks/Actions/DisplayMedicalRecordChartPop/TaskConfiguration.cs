/*
 * Carries the Chart Pop action's settings as one compressed XML byte array. The array passes
 * unchanged between the stored action, the object, and the Studio configuration. It is never
 * parsed here, so its contents are defined entirely by whatever reads it.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.DisplayMedicalRecordChartPop
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		private byte[] _compressedXml;


		public byte[] CompressedXml
		{
			get => _compressedXml;
			set => SetField(ref _compressedXml, value);
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader);
			// The bytes are kept as read, without being decompressed or checked.
			CompressedXml = reader.GetCompressedXml();
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer);
			writer.SetCompressedXml(CompressedXml);
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);
			CompressedXml = configuration.CompressedXml;
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration);
			configuration.CompressedXml = CompressedXml;
		}
	}
}
