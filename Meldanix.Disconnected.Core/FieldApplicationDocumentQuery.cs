using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// The Keyword(s) to search with. This is distinct from <see cref="EnvelopeKeyword"/> because
	/// there are often two keywords. In Field Content mode, <see cref="FieldApplicationKeywordSet.KeysetQueryKeywordTypeID"/>
	/// can be used to add single-word search functionality. This class handles both of those cases.
	/// </summary>
	public class FieldApplicationDocumentQuery
	{
		private readonly long _fieldApplicationID;
		private readonly string _encryptedPrimaryKey;
		private static readonly Func<OnBaseDataContext, long, string, IEnumerable<RetrievedDocumentInfo>> QueryDocumentsRelatedToKeysetData;
		private static readonly Func<OnBaseDataContext, long, string, long, string, IEnumerable<RetrievedDocumentInfo>> QueryDocumentsWithPrimaryAndSecondaryKeysetData;

		/// <summary>
		/// Create a new instance of this class.
		/// </summary>
		/// <param name="fieldApplicationID">The ID of the <see cref="FieldApplication"/> that the results will be associated with.</param>
		/// <param name="primaryKey">The primary key.</param>
		public FieldApplicationDocumentQuery( long fieldApplicationID, string primaryKey )
		{
			_fieldApplicationID = fieldApplicationID;
			// The key is encrypted once here; matching compares encrypted strings, so stored
			// keyword values must encrypt to the same text for the same input.
			_encryptedPrimaryKey = EncryptionManager.Instance.Encrypt( primaryKey );
		}

		/// <summary>
		/// Executes the <see cref="FieldApplicationDocumentQuery"/>
		/// </summary>
		/// <returns>The found <see cref="Document"/>s.</returns>
		public IEnumerable<Document> Execute()
		{
			// The current context is taken when Execute is called, but no document is built until
			// the result is enumerated.
			return extractDocumentsFromDocInfo( QueryDocumentsRelatedToKeysetData( OnBaseDataContext.Current, _fieldApplicationID, _encryptedPrimaryKey ) );
		}

		/// <summary>
		/// Executes the <see cref="FieldApplicationDocumentQuery"/>
		/// </summary>
		/// <returns>The found <see cref="Document"/>s.</returns>
		public IEnumerable<Document> Execute(long secondaryKeyTypeID, string secondaryValue)
		{
			var query = QueryDocumentsWithPrimaryAndSecondaryKeysetData( OnBaseDataContext.Current,
			                                                             _fieldApplicationID,
			                                                             _encryptedPrimaryKey,
			                                                             secondaryKeyTypeID,
			                                                             EncryptionManager.Instance.Encrypt( secondaryValue ) );
			return extractDocumentsFromDocInfo( query );
		}

		/// <summary>
		/// Iterator: yields lazily and drops repeats by LocalID across documents and their
		/// cross-references. If A cross-references B and B is also found directly, B is yielded
		/// once, at its first occurrence.
		/// </summary>
		private static IEnumerable<Document> extractDocumentsFromDocInfo( IEnumerable<RetrievedDocumentInfo> info )
		{
			var foundIDs = new HashSet<long>();
			foreach ( RetrievedDocumentInfo documentInfo in info )
			{
				DocumentDataObject document = documentInfo.DocumentDataObject;
				if ( foundIDs.Add( document.LocalID ) )
				{
					yield return new Document( document );
				}

				// Cross-references are still walked when the document itself was already yielded.
				if ( documentInfo.ShouldGetCrossReferences )
				{
					foreach ( DocumentDataObject crossRef in document.CrossReferences )
					{
						if ( foundIDs.Add( crossRef.LocalID ) )
						{
							yield return new Document( crossRef );
						}
					}
				}
			}
		}

		private class RetrievedDocumentInfo
		{
			public DocumentDataObject DocumentDataObject { get; set; }
			public bool ShouldGetCrossReferences { get; set; }
		}
	}
}
