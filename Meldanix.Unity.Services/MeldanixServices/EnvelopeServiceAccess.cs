/*
 * Turns envelope operations into named requests on the shared service client. Each method creates
 * a request for one "Envelopes\\..." operation, adds its parameters and executes it. Where a
 * result is expected, it reads a named element or list from the response parameters and passes it
 * to a deserializer bound to the application. Two private helpers flatten document and share
 * collections into element lists. They return null when the input enumerates nothing, so callers
 * check for both null and a zero count before adding them.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
	internal class EnvelopeServiceAccess : ServiceAccessBase, IEnvelopeServiceAccess
	{
		public EnvelopeServiceAccess(Application application, UnityServiceClient serviceClient)
			: base(application, serviceClient)
		{
		}

		#region IEnvelopeServiceAccess Members

		/// <summary>
		/// Sends the envelope ID plus a "DL" list of "Doc" elements carrying document IDs. The
		/// request is created first but is executed only after the list check below passes.
		/// </summary>
		void IEnvelopeServiceAccess.AddDocumentsToEnvelope(IEnumerable<Document> documents, long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\AddDocumentsToEnvelope" );
			request.AddParameter( "EnvelopeID", envelopeID );

			ElementList docElement = CreateDocumentList( documents );
			// A null list means the collection enumerated nothing. A zero count means every entry
			// was null, since CreateDocumentList skips null documents. Both cases throw before
			// anything is executed.
			if( docElement != null && docElement.Count > 0 )
			{
				request.AddParameter( "DocumentList", docElement );
			}
			else
			{
				throw ArgumentExceptions.Custom( "DocumentList", "No documents were found in the Document collection" );
			}
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// The name is always sent, but shares are sent only when Shares holds at least one pair.
		/// The new Envelope is deserialized from the response's "Envelope" element.
		/// </summary>
		Envelope IEnvelopeServiceAccess.CreateEnvelope(EnvelopeProperties envelopeProperties)
		{
			ElementList shareList = CreateShareList( envelopeProperties );

			var request = ServiceClient.CreateRequest( "Envelopes\\CreateEnvelope" );
			request.AddParameter( "EnvelopeName", envelopeProperties.EnvelopeName );

			if( shareList != null && shareList.Count > 0 )
			{
				request.AddParameter( "Shares", shareList );
			}
			Element envelopeElement = ServiceClient.Execute( request ).Parameters.AccessElement( "Envelope" ) as Element;
			return new EnvelopeDeserializer( Application ).Deserialize( envelopeElement );
		}

		void IEnvelopeServiceAccess.DeleteEnvelope(Envelope envelope)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\DeleteEnvelope" );
			request.AddParameter( "EnvelopeID", envelope.ID );
			ServiceClient.Execute( request );
		}

		DocumentList IEnvelopeServiceAccess.GetDocumentsForEnvelope(long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\GetDocumentListForEnvelope" );
			request.AddParameter( "EnvelopeID", envelopeID );
			// The "DocumentList" parameter is cast to ElementList and handed straight to the
			// deserializer.
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "DocumentList" ) as ElementList;

			return new DocumentDeserializer( Application ).DeserializeList( resultList );
		}

		/// <summary>
		/// Builds the list by hand instead of through a deserializer. Each element's "ID" and
		/// "permissions" properties are converted to long and wrapped in an EnvelopeUser.
		/// </summary>
		EnvelopeUserList IEnvelopeServiceAccess.GetSharedUsers(long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\GetSharedUsers" );
			request.AddParameter( "EnvelopeID", envelopeID );
			var response = ServiceClient.Execute( request );
			var sharedUsersList = response.Parameters.AccessList( "EnvelopeUserList" ) as ElementList;

			var list = new EnvelopeUserList();
			foreach( Element item in sharedUsersList )
			{
				// A "permissions" property of "3" becomes 3 through Convert.ToInt64 and is stored
				// as that user's permission value.
				EnvelopeUser user = new EnvelopeUser( Application, Convert.ToInt64( item.Properties["ID"] ), Convert.ToInt64( item.Properties["permissions"] ) );
				list.Add( user );
			}
			return list;
		}

		/// <summary>
		/// The "PermissionFlags" value is converted to long and cast to EnvelopePermissions. An
		/// enum cast does not check the number against defined members, so any combination of flags
		/// passes through.
		/// </summary>
		EnvelopePermissions IEnvelopeServiceAccess.GetSharePermissions(User user, long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\GetSharePermissions" );
			request.AddParameter( "UserID", user.ID );
			request.AddParameter( "EnvelopeID", envelopeID );
			var response = ServiceClient.Execute( request );

			return (EnvelopePermissions)Convert.ToInt64( response["PermissionFlags"] );
		}

		EnvelopeList IEnvelopeServiceAccess.GetUsersEnvelopes()
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\GetUsersEnvelopes" );
			var resultList = ServiceClient.Execute( request ).Parameters.AccessList( "Envelopes" ) as ElementList;

			return new EnvelopeDeserializer( Application ).DeserializeList( resultList );
		}

		/// <summary>
		/// Identifies the envelope only by its ID. Unlike RemoveDocumentsFromEnvelope, it needs no
		/// document list and raises no argument error.
		/// </summary>
		void IEnvelopeServiceAccess.RemoveAllDocumentsFromEnvelope(long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\RemoveAllDocumentsFromEnvelope" );
			request.AddParameter( "EnvelopeID", envelopeID );
			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Has the same shape as AddDocumentsToEnvelope: an empty or all-null document collection
		/// throws before the request is executed.
		/// </summary>
		void IEnvelopeServiceAccess.RemoveDocumentsFromEnvelope(IEnumerable<Document> documents, long envelopeID)
		{
			var request = ServiceClient.CreateRequest( "Envelopes\\RemoveDocumentsFromEnvelope" );
			request.AddParameter( "EnvelopeID", envelopeID );

			ElementList docElement = CreateDocumentList( documents );
			if( docElement != null && docElement.Count > 0 )
			{
				request.AddParameter( "DocumentList", docElement );
			}
			else
			{
				throw ArgumentExceptions.Custom( "DocumentList", "No documents were found in the Document collection" );
			}

			ServiceClient.Execute( request );
		}

		/// <summary>
		/// Only the fields that were supplied are sent. A null or empty name is left out, and so is
		/// an empty share set. If neither is present, the request is built but never executed, so
		/// the call has no effect.
		/// </summary>
		void IEnvelopeServiceAccess.UpdateEnvelopeProperties(EnvelopeProperties envelopeProperties, Envelope envelope)
		{
			bool sendRequest = false;
			var request = ServiceClient.CreateRequest( "Envelopes\\UpdateEnvelopeProperties" );
			request.AddParameter( "EnvelopeID", envelope.ID );

			if( !string.IsNullOrEmpty( envelopeProperties.EnvelopeName ) )
			{
				request.AddParameter( "EnvelopeName", envelopeProperties.EnvelopeName );
				sendRequest = true;
			}
			ElementList shareList = CreateShareList( envelopeProperties );
			if( shareList != null && shareList.Count > 0 )
			{
				request.AddParameter( "Shares", shareList );
				sendRequest = true;
			}
			if( sendRequest )
			{
				ServiceClient.Execute( request );
			}
		}

		#endregion IEnvelopeServiceAccess Members

		/// <summary>
		/// Returns null when documents yields nothing. The list is created on the first item, null
		/// or not. For example, [null, doc 7] gives a one-element list with ID 7, while [null]
		/// gives an empty list; callers handle both cases.
		/// </summary>
		private static ElementList CreateDocumentList(IEnumerable<Document> documents)
		{
			ElementList docElement = null;
			foreach( Document doc in documents )
			{
				if( docElement == null )
				{
					docElement = new ElementList( "DL" );
				}
				Element docItem = new Element( "Doc" );
				if( doc != null )
				{
					docItem.SetProperty( "ID", doc.ID );

					docElement.Add( docItem );
				}
			}
			return docElement;
		}

		/// <summary>
		/// Each share pair becomes a "Share" element with the key as a uID string and the flags as
		/// a long. For example, key 42 with flags 5 gives uID "42" and flags 5. Returns null when
		/// Shares is empty.
		/// </summary>
		private static ElementList CreateShareList(EnvelopeProperties props)
		{
			ElementList shareList = null;
			foreach( KeyValuePair<long, EnvelopePermissions> share in props.Shares )
			{
				if( shareList == null )
				{
					shareList = new ElementList( "Shares" );
				}
				Element shareElement = new Element( "Share" );
				shareElement.SetProperty( "uID", share.Key.ToString() );
				shareElement.SetProperty( "flags", Convert.ToInt64( share.Value ) );
				shareList.Add( shareElement );
			}
			return shareList;
		}
	}
}
