/*
 * Declares signing and signature-verification calls keyed by document, revision and file type IDs,
 * plus the method paths and parameter keys for those calls.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DigitalSignatures.Services
{
	internal interface IDigitalSignaturesServiceAccess
	{
		void Sign(long docID, long revID, long fileTypeID);

		/// <summary>
		/// Takes the same three IDs in the same order as Sign, and returns NoSignature, Invalid or
		/// Valid.
		/// </summary>
		SignatureValidity VerifySignature(long docID, long revID, long fileTypeID);
	}
}

namespace Meldanix.Unity.DigitalSignatures.Services.MeldanixServices
{
	internal static class ServiceMethods
	{
		internal static class DigitalSignatures
		{
			public const string SignDocument = "DigitalSignatures\\SignDocument";
			public const string VerifyDocumentSignature = "DigitalSignatures\\VerifyDocumentSignature";
		}
	}
	internal static class ServiceParameters
	{
		internal static class DigitalSignatures
		{
			public const string DocumentID = "DocumentID";
			public const string FileTypeID = "FileTypeID";
			public const string RevisionID = "RevisionID";
			public const string Validity = "Validity";
		}
	}
}
