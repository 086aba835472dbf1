using Meldanix.Core.Keysets;

namespace Meldanix.Core.Adapters
{
	/// <summary>
	/// Runs a keyset expansion that an expansion context describes.
	/// </summary>
	public static class KeysetExpansion
	{
		/// <summary>
		/// Expands the context's keyset into the context's keyword records for its document type,
		/// with the context's keyset ID, record instance and options; the records are changed in
		/// place and returned.
		/// </summary>
		public static Common.Core.Keywords.KeywordRecordList ExpandTypeDocumentTypeKeyset(Session session, DocumentTypeExpansionContext context)
		{
			var properties = new KeysetExpansionProperties
			{
				KeysetID = context.KeysetID,
				KeysetRecordInstance = context.KeywordRecordInstanceID,
				KeysetExpansionOptions = context.Options
			};

			Keyset.ExpandKeysets(session, context.DocumentType, context.KeywordRecordSkeletons, properties);
			return context.KeywordRecordSkeletons;
		}
	}
}
