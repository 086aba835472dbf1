using System;

using Meldanix.Public;

namespace Meldanix.Unity
{
	/// <summary>
    /// This contains the updates that will be made to the document, and its keyword records,
    /// matching a barcode.
    /// </summary>
	public class BarcodeDocumentUpdates : KeywordUpdates
	{
		#region Internal Variables

		/// <summary>
		/// Set only by SetDocumentType, so consumers can tell a type chosen explicitly from the one
		/// passed to the constructor.
		/// </summary>
		internal bool IsDocumentTypeSet;
		private long _documentDate;

		#endregion Internal Variables

		#region Internal Properties and Indexers

		/// <summary>
		/// Stored as an epoch value. If SetDocumentDate is never called, the value is 0 and the
		/// getter returns whatever EpochToDateTime gives for 0.
		/// </summary>
		internal DateTime DocumentDate
		{
			get
			{
				return Public.Utility.EpochToDateTime( _documentDate );
			}
		}

		internal KeywordList UniquenessKeywords { get; } = new KeywordList();

		#endregion Internal Properties and Indexers

		#region Constructors and Destructors
		
		/// <summary>
		/// The uniqueness keywords are cloned, so changes here do not alter the list the caller
		/// passed in. Keywords added later through AddUniquenessKeyword are stored as given,
		/// without a clone.
		/// </summary>
		internal BarcodeDocumentUpdates( DocumentType documentType, KeywordRecordList keywordRecords, KeywordList uniquenessKeywords )
			: base( documentType, keywordRecords )
		{
			foreach ( Keyword uniquenessKeyword in uniquenessKeywords )
			{
				UniquenessKeywords.Add( (Keyword)uniquenessKeyword.Clone() );
			}
		}
		#endregion Constructors and Destructors

		#region Public Procedures

		/// <summary>
		/// Adds a uniqueness keyword and adds that keyword to the keyword records.
		/// </summary>
		/// <param name="keyword">The <see cref="Keyword"/> to be added.</param>
		/// <exception cref="System.ArgumentNullException">Thrown if the keyword parameter is null.</exception>
		public void AddUniquenessKeyword( Keyword keyword )
		{
			// Adds to the keyword records first, so any argument check in AddKeyword runs before
			// the uniqueness list is touched.
			AddKeyword( keyword );
			UniquenessKeywords.Add( keyword );
		}

		/// <summary>
		/// Sets the date for the document created.
		/// </summary>
		/// <param name="documentDate">The <see cref="DateTime"/> of the document.</param>
		public void SetDocumentDate( DateTime documentDate )
		{
			_documentDate = Public.Utility.DateTimeToEpoch( documentDate );
		}
		
		/// <summary>
		/// Sets the <see cref="DocumentType"/> to use for the document being created.
		/// </summary>
		/// <param name="documentType">The <see cref="DocumentType"/> to use.</param>
		public void SetDocumentType( DocumentType documentType )
		{
			IsDocumentTypeSet = true;
			DocumentType = documentType;
		}

		/// <summary>
		/// Removes a keyword from the keyword records as well as the uniqueness keyword,
		/// if it exists in the uniqueness keyword records.
		/// </summary>
		/// <param name="keyword">The <see cref="Keyword"/> to remove.</param>
		public override void RemoveKeyword( Keyword keyword )
		{
			base.RemoveKeyword( keyword );

			// RemoveKeyword and UpdateKeyword find entries through the list's Contains and
			// IndexOf. Cloned entries match the caller's keyword only if Keyword equality goes by
			// value.
			if ( UniquenessKeywords.Contains( keyword ) )
			{
				UniquenessKeywords.Remove( keyword );
			}
		}

		/// <summary>
		/// Updates a keyword in the keyword records as well as the uniqueness keyword list,
		/// if it exists.
		/// </summary>
		/// <param name="oldKeyword">The <see cref="Keyword"/> to update.</param>
		/// <param name="newKeyword">The <see cref="Keyword"/> to update with.</param>
		public override void UpdateKeyword( Keyword oldKeyword, Keyword newKeyword )
		{
			base.UpdateKeyword( oldKeyword, newKeyword );

			// Replaces only the first match. A null oldKeyword skips the uniqueness list entirely.
			if ( null != oldKeyword )
			{
				int ndx = UniquenessKeywords.IndexOf( oldKeyword );
				if ( ndx > -1 )
				{
					UniquenessKeywords[ndx] = newKeyword;
				}
			}
		}
		#endregion Public Procedures
	}
}
