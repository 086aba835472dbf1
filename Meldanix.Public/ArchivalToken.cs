/*
 * Describes content to archive: target ids, a date with its formats, keywords and keyword records,
 * raw pages, behavior settings and an action that picks the kind of archive step.
 */
using System;

using Meldanix.Types;

namespace Meldanix.Public
{
	public interface IArchivalToken : ISupportCustomXmlFormat, IKeywordCollection
	{
		/// <summary>
		/// The date is kept as text, not as a DateTime.
		/// </summary>
		string Date { get; set; }

		string DateFormat { get; set; }

		string TimeFormat { get; set; }

		long FileTypeId { get; set; }

		long DocumentId { get; set; }

		long ParentFolderId { get; set; }

		long DocumentTypeId { get; set; }

		/// <summary>
		/// Adds a whole keyword record, next to the single keywords that IKeywordCollection adds.
		/// </summary>
		void AddKeywordRecord( IKeywordRecord kr );

		ArchivalTokenAction Action { get; set; }

		/// <summary>
		/// Behavior has only a getter, so callers fill the returned bag rather than replace it.
		/// </summary>
		IPropertyBag Behavior { get; }

		[Obsolete("Properties values should be addressed by their Property now. (i.e. use Action Property to declare the Archival Action)")]
		IPropertyBag Properties { get; }
		
		void AddPage( byte[] data );
	}

	/// <summary>
	/// No member has an explicit value, so None is 0 and is what an unset Action holds; later names
	/// such as Revision or Redact are separate values, not aliases of NewRevision or
	/// RedactDocument.
	/// </summary>
	public enum ArchivalTokenAction
	{
		None,
		NewDocument,
		NewRevision,
		NewRendition,
		ReindexDocument,
		CheckInDocument,
		StoreElectronicForm,
		RedactDocument,
		CreateDocumentFromPages,
		ModifyKeywords,
		UpdateDocument,
		AddPageToDocument,
		StoreSignedEForm,
		AppendRevision,
		ApplyTopazSignatures,
		NewCompositeDocument,
		UpdateCompositeDocument,
		MarkupDocument,
		AddPage,
		Composite,
		Create,
		CreateFromPages,
		Markup,
		New,
		Overwrite,
		ReIndex,
		Redact,
		Revision,
		StoreCompositeDocument,
		StoreEForm,
		Unknown,
	}
}
