using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.CallWebServiceUsingSOAPToolkit
{
	/// <summary>
	/// Provides access to Call a Web Service Using SOAP Toolkit 3.0 action task configuration elements and contents
	/// </summary>
	[ImplementationClass(type = typeof(ITaskConfiguration))]
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
		/// </summary>
		public TaskConfiguration()
		{
		}

		/// <summary>
		/// Holds the compressed XML as an opaque byte array; this class never decompresses or
		/// parses it.
		/// </summary>
		private byte[] _compressedXml;

		/// <summary>
		/// Gets the compressed XML.
		/// </summary>
		/// <value>
		/// The compressed XML.
		/// </value>
		public byte[] CompressedXml
		{
			// Read-only. The bytes change only through ReadOverride or
			// ConvertFromStudioTaskConfigurationOverride, and the same array is returned, not a
			// copy held by this class.
			get { return _compressedXml; }
		}
		
		/// <summary>
		/// Reads the task configuration using the supplied reader from the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="reader">The task type configuration reader.</param>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			// Loading replaces the bytes completely, even with null if the reader returns null.
			_compressedXml = reader.GetCompressedXml();
		}

		/// <summary>
		/// Writes the task using the supplied context and writer into a format suitable for writing
		/// to the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			writer.SetCompressedXml(_compressedXml);
		}

		/// <summary>
		/// Converts the XML that is usually stored in the Studio's database in the TaskConfiguration
		/// and converts the passed in XML to an instance of the <see cref="ITaskConfigurationBase"/>
		/// with the supplied context and configuration.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertFromStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			_compressedXml = configuration.CompressedXml;
		}

		/// <summary>
		/// Called in order to serialize this instance to the Studio's desired xml format. <see cref="ITaskConfiguration"/>
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertToStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			// Passes the same byte array on, so the database and the design tool's format carry
			// identical compressed content.
			configuration.CompressedXml = _compressedXml;
		}
	}
}
