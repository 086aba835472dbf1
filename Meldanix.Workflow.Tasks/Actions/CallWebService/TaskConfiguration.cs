using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.CallWebService
{
	/// <summary>
	/// Provides access to Call a Web Service action task configuration elements and contents.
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

		private long? _webServiceInfoID;
		private byte[] _compressedConfigXml;

		/// <summary>
		/// Gets or sets the web service information identifier.
		/// </summary>
		/// <value>
		/// The web service information identifier.
		/// </value>
		public long? WebServiceInformationID
		{
			get { return _webServiceInfoID; }
			set { SetField(ref _webServiceInfoID, value); }
		}

		/// <summary>
		/// Gets or sets the configuration XML.
		/// </summary>
		/// <value>
		/// The configuration XML.
		/// </value>
		public string ConfigurationXML
		{
			// The XML is kept only in compressed form, so every get decompresses and every set
			// compresses the whole string again.
			get { return WFCompressUtils.Uncompress(_compressedConfigXml); }
			set { SetField(ref _compressedConfigXml, WFCompressUtils.Compress(value)); }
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

			IItemID webServiceInfoItemID;
			// An ID is taken only when it is present and not None. Otherwise the previous value
			// stays, and it starts as null.
			if (reader.TryGetValue(TaskConfigurationConstants.WSDLLocationID, out webServiceInfoItemID) &&
				!webServiceInfoItemID.IsNone)
			{
				// Assigns the field directly and skips SetField, so no change notification is
				// raised while loading.
				_webServiceInfoID = webServiceInfoItemID.ID;
			}

			// The compressed bytes are kept as read, with no decompression until ConfigurationXML
			// is read.
			_compressedConfigXml = reader.GetCompressedXml();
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

			// Null, zero and negative IDs are not written, so the entry is absent rather than
			// holding an invalid ID.
			if (_webServiceInfoID.HasValue &&
				_webServiceInfoID > 0L)
			{
				writer.Set(TaskConfigurationConstants.WSDLLocationID, IDType.WebServiceInfo, _webServiceInfoID.Value);
			}

			writer.SetCompressedXml(_compressedConfigXml);
		}

		/// <summary>
		/// Converts the XML that is usually stored in the Studio's database in the TaskConfiguration
		/// to the an instance of the <see cref="ITaskConfigurationBase"/>
		/// with the supplied context and configuration.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertFromStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			IItemID webServiceInfoItemID;
			if (configuration.TryGetValue(TaskConfigurationConstants.WSDLLocationID, out webServiceInfoItemID) &&
				!webServiceInfoItemID.IsNone)
			{
				_webServiceInfoID = webServiceInfoItemID.ID;
			}

			_compressedConfigXml = configuration.CompressedXml;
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

			// A null ID is sent as None so the design tool always gets the key. A zero or negative
			// ID is still sent as a real item ID here.
			IItemID webservicID = ctx.ItemID.None;
			if (_webServiceInfoID.HasValue)
			{
				webservicID = ctx.ItemID.Create(IDType.WebServiceInfo, _webServiceInfoID.Value);
			}
			configuration.Set(TaskConfigurationConstants.WSDLLocationID, webservicID);

			configuration.CompressedXml = _compressedConfigXml;
		}

#pragma warning disable S3218 // Inner class members should not shadow outer class "static" or type members
		// This name collision is intentional.
		private static class TaskConfigurationConstants
#pragma warning restore S3218 // Inner class members should not shadow outer class "static" or type members
		{
			public const string WSDLLocationID = "WSDLLocationID";
		}
	}
}
