/*
 * Exposes three digital-signature operations as service methods. Each one requires a session,
 * wraps the request and response in a DigitalSignaturesServiceModel, and resolves the requested
 * rendition from the DocumentID, RevisionID and FileTypeID parameters. SignDocument holds a
 * document lock while it signs, using the signing server URL from the data source's system
 * settings. The two read operations return a validity result by setting it on the model.
 */
#region Using Directives

using System;

using Meldanix.Services;
using Meldanix.Core.Unity.ServiceModelLayer;

#endregion

namespace Meldanix.Core.Unity.Services
{
	[ServiceClass( typeof( UnityDigitalSignaturesProvider ), "DigitalSignatures" )]
	internal class DigitalSignaturesService :
		ServiceClassBase
	{
		// Sign Document
		[ServiceMethod( "SignDocument" )]
		[ServiceParameter( "DocumentID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "RevisionID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "FileTypeID", true, ServiceParameterDirection.In )]
		private void SignDocument()
		{
			ServiceUtility.RequireSession( Session );
			var model = new DigitalSignaturesServiceModel( this,
				SoaRequest, SoaResponse );

			var rendition = model.GetRequestedRendition( Session );
			// The server URL is looked up per data source, so each session signs against its own
			// configured server.
			string signingUrl = SystemSettings.GetSystemSettings(
				Session.DataSourceName )[SystemSetting.DigitalSignaturesServerURL];

			DocumentLockStatus lockStatus;
			// Signing continues whether the lock is newly taken or already held, and any other
			// status aborts before anything is signed.
			bool lockObtained = rendition.Document.TryLock( LockTypes.DocumentLock, out lockStatus );
			if ( lockStatus.Status != DocumentLock.LockObtained && lockStatus.Status != DocumentLock.AlreadyLocked )
			{
				throw new InvalidOperationException( string.Format( "Failed to lock Document {0}",
					rendition.Document.ID.ToString() ) );
			}

			try
			{
				DigitalSignatureUtility.SignDocument( Session, rendition, signingUrl );
			}
			finally
			{
				// Only a lock taken by this call is released, so a lock that was already held
				// stays in place, even when signing throws.
				if ( lockObtained )
				{
					rendition.Document.TryUnlock( LockTypes.DocumentLock );
				}
			}
		}

		// Verify the Signature on a document and return the validity to the client
		[ServiceMethod( "VerifyDocumentSignature" )]
		[ServiceParameter( "DocumentID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "RevisionID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "FileTypeID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "Validity", true, ServiceParameterDirection.Out )]
		private void VerifyDocumentSignature()
		{
			ServiceUtility.RequireSession( Session );
			var model = new DigitalSignaturesServiceModel( this,
				SoaRequest, SoaResponse );

			var rendition = model.GetRequestedRendition( Session );
			model.SignatureValidity = DigitalSignatureUtility.VerifyDigitalSignature( Session, rendition );
		}

		// List the signatures on a document and return them, newest first, with the validity
		[ServiceMethod( "GetDocumentSignatures" )]
		[ServiceParameter( "DocumentID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "RevisionID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "FileTypeID", true, ServiceParameterDirection.In )]
		[ServiceParameter( "Signatures", true, ServiceParameterDirection.Out )]
		[ServiceParameter( "Validity", true, ServiceParameterDirection.Out )]
		private void GetDocumentSignatures()
		{
			ServiceUtility.RequireSession( Session );
			var model = new DigitalSignaturesServiceModel( this,
				SoaRequest, SoaResponse );

			var rendition = model.GetRequestedRendition( Session );
			// AllTypes is passed so that signatures of every type are listed, not just one kind.
			model.SetSignatures( Session, rendition.GetDigitalSignaturesByType( DigitalSignature.SignatureTypes.AllTypes ) );
			// Viewing the signatures is not a verification, so nothing is logged to the audit trail.
			DigitalSignatureUtility.SigningMethod method;
			// This uses the overload with a flag, here false, unlike the two-argument call in
			// VerifyDocumentSignature.
			model.SignatureValidity = DigitalSignatureUtility.VerifyDigitalSignature( Session, rendition, false, out method );
		}
	}
}
