using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Provides access to Document Pop URL items in the repository.
	/// </summary>
	[RepositoryItem( RepositoryItemType.DocumentPopURL )]
	public class DocumentPopURL : RepositoryItem<docpopurl>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="DocumentPopURL"/> object.
		/// </summary>
		/// <param name="repository">The <see cref="Repository"/> from which this document pop URL was retrieved.</param>
		/// <param name="itemType">The type of repository item represented by this item.</param>
		/// <param name="itemData">The underlying data object for this item.</param>
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public DocumentPopURL( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository, itemType, itemData, docpopurl.Columns.DOCPOPURLNUM, docpopurl.Columns.DOCPOPURLNAME,
				  fnGetID, fnSetID, fnGetName, fnSetName )
		{ }

		/// <summary>
		/// Gets the URL to open
		/// </summary>
		public string URL => dataObject.docpopurlstring;

		/// <summary>
		/// Retrieves all of the document pop url items in the repository.
		/// </summary>
		/// <param name="repository">The repository from which to retrieve the document pop URLs.</param>
		/// <returns>A collection of all of the document pop URLs in the repository.</returns>
		public static Task<RepositoryItemList<DocumentPopURL>> GetDocumentPopURLs( Repository repository )
		{
			// No cancellation token is passed, so this call cannot be cancelled by the caller.
			return repository.GetAllItemsAsync<DocumentPopURL>( RepositoryItemType.DocumentPopURL );
		}

		/// <summary>
		/// Gets a document pop URL from the specified repository by specifying the unique id.
		/// </summary>
		/// <param name="repository">The repository containing this document pop URL.</param>
		/// <param name="id">The unique id of the repository item to get.</param>
		/// <param name="cancellation">The cancellation token to use to cancel the get.</param>
		/// <returns>The Task that represents the asynchronous operation. 
		/// The Result property will return the document pop URL with the specified ID.</returns>
		public static async Task<DocumentPopURL> FromIDAsync( Repository repository, ItemID id, CancellationToken cancellation )
		{
			// This call is awaited with ConfigureAwait(false), so the continuation does not return
			// to the caller's synchronization context.
			return await repository.TryGetRepositoryItemAsync<DocumentPopURL>( id, cancellation ).ConfigureAwait( false );
		}

		/// <summary>
		/// Returns the document pop URL unique ID.
		/// </summary>
		/// <param name="o">The document pop URL database object</param>
		/// <returns>The document pop URL unique ID</returns>
		private static readonly Func<docpopurl, long> fnGetID = ( docpopurl o ) =>
			o.docpopurlnum;

		/// <summary>
		/// Sets the document pop URL unique ID.
		/// </summary>
		/// <param name="o">The document pop URL database object.</param>
		/// <param name="v">The value to set on the document pop URL object.</param>
		private static readonly Action<docpopurl, long> fnSetID = ( docpopurl o, long v ) =>
			o.docpopurlnum = v;

		/// <summary>
		/// Returns the document pop URL name.
		/// </summary>
		/// <param name="o">The document pop URL database object.</param>
		/// <returns>The document pop URL name.</returns>
		private static readonly Func<docpopurl, string> fnGetName = ( docpopurl o ) =>
			o.docpopurlname;

		/// <summary>
		/// Sets the document pop URL name.
		/// </summary>
		/// <param name="o">The document pop URL database object.</param>
		/// <param name="v">The name to set on the document pop URL object.</param>
		private static readonly Action<docpopurl, string> fnSetName = ( docpopurl o, string v ) =>
			o.docpopurlname = v;
	}
}
