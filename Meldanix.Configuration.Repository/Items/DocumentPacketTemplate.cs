using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// A repository item used to indicate a specific content summary document
	/// </summary>
	[RepositoryItem( RepositoryItemType.DocumentPacketFileTemplate )]
    public class DocumentPacketTemplate : RepositoryItem<docpackettemplate>
    {
#region C#/SS Functions

		/// <summary>
		/// The database ID of the document packet template.
		/// </summary>
		/// <param name="o">The database instance of the document packet template.</param>
		/// <returns>The database ID of the document packet template.</returns>
		private static readonly Func<docpackettemplate, long> fnGetID = ( docpackettemplate o ) =>
			o.docpackettmplnum;

		/// <summary>
		/// Sets the database ID of the document packet template.
		/// </summary>
		/// <param name="o">The database instance of the document packet template.</param>
		/// <param name="v">The new ID to set on the packet template.</param>
		private static readonly Action<docpackettemplate, long> fnSetID = ( docpackettemplate o, long v ) =>
			o.docpackettmplnum = v;

		/// <summary>
		/// The database name of the document packet template.
		/// </summary>
		/// <param name="o">The database instance of the document packet template.</param>
		/// <returns>The database name of the document packet template.</returns>
		private static readonly Func<docpackettemplate, string> fnGetName = ( docpackettemplate o ) =>
			o.docpackettmplname;

		/// <summary>
		/// Sets the database name of the document packet template.
		/// </summary>
		/// <param name="o">The database instance of the document packet template.</param>
		/// <param name="v">The new name to set on the packet template.</param>
		private static readonly Action<docpackettemplate, string> fnSetName = ( docpackettemplate o, string v ) =>
            o.docpackettmplname = v;

#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentPacketTemplate"/> class.
		/// </summary>
		/// <param name="repository">The repository containing this document packet template.</param>
		/// <param name="itemType">The type of the item being created.</param>
		/// <param name="itemData">The data of the item being created.</param>
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public DocumentPacketTemplate( Repository repository,
			RepositoryItemType itemType,
			RepositoryItemData itemData )
			: base( repository, itemType, itemData, docpackettemplate.Columns.DOCPACKETTMPLNUM, docpackettemplate.Columns.DOCPACKETTMPLNAME, 
				  fnGetID, fnSetID, fnGetName, fnSetName )	
		{ }

		/// <summary>
		/// Gets the document type that this packet template is allowed to act upon.
		/// </summary>
		public ItemID DocTypeID => new ItemID( RepositoryItemType.DocumentType, dataObject.itemtypenum );

		/// <summary>
		/// Gets the file type (as the file type number) that this packet template is allowed to act upon.
		/// </summary>
		public long FileType => dataObject.filetypenum;

		/// <summary>
		/// Gets a boolean indicating whether content selection should be displayed to the user. By default packets are
		/// non-interactive.
		/// </summary>
		/// <value>The display.</value>
		public bool DisplayContentSelection =>
			Meldanix.Common.FlagUtility.IsFlagSet( dataObject.privilegesflags, DocumentPacketTemplateOptions.DisplayClientSelection );

		/// <summary>
		/// Gets the content of the template that can be used to mid-parse file names, folder paths, or other text.
		/// </summary>
		/// <value>The template keywords.</value>
		public IEnumerable<Tuple<KeywordType, string>> TemplateKeywords
		{
			// Each read builds a new list and resolves every KeywordType again through the
			// repository. Callers that read this more than once should keep the result.
			get
			{
				IEnumerable<docpackettemplatekw> kws = RepositoryItemData.GetDataObjects<docpackettemplatekw>();
				List<Tuple<KeywordType, string>> result = new List<Tuple<KeywordType, string>>();
				foreach( var kw in kws )
				{
					// The token string is passed through unchanged, paired with the keyword type
					// resolved from keytypenum.
					result.Add( Tuple.Create( KeywordType.FromID( Repository, new ItemID( RepositoryItemType.KeywordType, kw.keytypenum ) ),
						kw.keyvaluetokenstring ) );
				}
				return result;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:DocumentPacketTemplate"/> is disabled.
		/// </summary>
		/// <value><c>true</c> if disabled; otherwise, <c>false</c>.</value>
		public long Disabled => dataObject.disabled;

		/// <summary>
		/// Get a single document packet template from the repository by specifing its id
		/// </summary>
		/// <param name="repository">The repository to get the document packet template from</param>
		/// <param name="id">The unique id for the document packet template</param>
		/// <param name="cancellation">Token to cancel the operation</param>
		/// <returns>The Task that represents the asynchronous operation. 
		/// The Result property will return the <see cref="DocumentPacketTemplate"/> with the specified unique id</returns>
		public static async Task<DocumentPacketTemplate> FromIDAsync( Repository repository, ItemID id, CancellationToken cancellation )
		{
			// The lookup goes through the repository rather than a constructor, because direct
			// construction is blocked by the Obsolete error attribute.
			return await repository.TryGetRepositoryItemAsync<DocumentPacketTemplate>( id, cancellation ).ConfigureAwait( false);
		}
	}
}
