/*
 * Adapts the platform SerializerOptions to ICoreAbsSerializerOptions and keeps the wrapped
 * instance for callers that need the platform type.
 */
using Meldanix.Core;
using Meldanix.Integrations.Server;


namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsSerializerOptions : ICoreAbsSerializerOptions
	{
		private readonly SerializerOptions _serializerOptions;

		public CoreAbsSerializerOptions(SerializerOptions options)
		{
			_serializerOptions = options;
		}

		public SerializerOptions WrappedObject => _serializerOptions;

		/// <summary>
		/// The document must be the platform Document type.
		/// </summary>
		public void AddRelatedDocument(IDocument document)
		{
			// The cast throws InvalidCastException for any other IDocument implementation.
			_serializerOptions.AddRelatedDocument((Document)document);
		}
	}
}
