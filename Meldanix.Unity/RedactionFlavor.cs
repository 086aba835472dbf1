using System;

namespace Meldanix.Unity {
	/// <summary>
	/// Defines a list of possible redaction types
	/// </summary>
	public enum RedactionFlavor {
		/// <summary>
		/// A topaz drawn signature
		/// </summary>
		TopazSignature,

		/// <summary>
		/// A yellow highlight
		/// </summary>
		MarkupHighlight,

		/// <summary>
		/// A red ellipse
		/// </summary>
		MarkupEllipse,

		/// <summary>
		/// A red arrow
		/// </summary>
		MarkupArrow,

		/// <summary>
		/// Red text
		/// </summary>
		MarkupText,

		/// <summary>
		/// Do not use. Replaced by RedactionFlavor.MarkupText.
		/// </summary>
		[Obsolete("RedactionFlavor.MarkupRevision is not supported . Please use RedactionFlavor.MarkupText flavor instead.", error: true)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		MarkupRevision,

		/// <summary>
		/// A red line (freetext)
		/// </summary>
		MarkupLine,

		/// <summary>
		/// A black rectangle
		/// </summary>
		RedactionBlack,

		/// <summary>
		/// A white rectangle
		/// </summary>
		RedactionWhite,
		/// <summary>
		/// Sits between RedactionWhite and CheckMark, so its value depends on the obsolete
		/// MarkupRevision member staying in place; removing or reordering members shifts every
		/// later value.
		/// </summary>
		ColorRectangle,

		/// <summary>
		/// A Checkmark
		/// </summary>
		CheckMark,

		/// <summary>
		/// Freehand
		/// </summary>
		FreeHand,
	}
}
