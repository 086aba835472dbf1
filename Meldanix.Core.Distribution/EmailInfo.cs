#region Using Directives

using System.IO.Compression;

#endregion

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Naming styles for attachment files. Existing members keep their positions, because the
	/// numeric value follows the declaration order.
	/// </summary>
	public enum AttachmentNameStyles
	{
		AutoName, PrintName, TempName
	}

	/// <summary>
	/// Used On Attachment.
	/// </summary>
	public enum AttachmentMode
	{
		/// <summary>
		/// A file attachment.
		/// </summary>
		FileAttachment,
		/// <summary>
		/// Implies work is involved, don't confuse with secure mode attachments.
		/// </summary>
		WorkflowUpop,
		/// <summary>
		/// External UPOP File.
		/// </summary>
		Upop, 
		/// <summary>
		/// An OBF secure package.
		/// </summary>
		SecurePackage
	};

	/// <summary>
	/// Ways to encode MIME header parameters such as attachment file names.
	/// </summary>
	public enum MIMEParameterEncoding
	{
		Raw8Bit,
		QuotedPrintable,
		RFC2231
	}

	/// <summary>
	/// Encoding applied to a MIME part body.
	/// </summary>
	public enum ContentTypeEncoding
	{
		Raw8Bit,
		QuotedPrintable,
		Base64
	}
	
	/// <summary>
	/// Transfer encoding declared for a generated EML message.
	/// </summary>
	public enum EMLTransferEncoding
	{
		SevenBit,
		EightBit
	}
}
