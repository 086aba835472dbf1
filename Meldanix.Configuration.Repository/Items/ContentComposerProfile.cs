using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Represents ContentComposerProfile information for the Document Imaging Configuration in a Meldanix.Configuration <see cref="Repository" />
	/// </summary>
	[RepositoryItem( RepositoryItemType.ContentComposerProfile )]
	public class ContentComposerProfile : RepositoryItem<contentcomposerprofile>
	{
		#region Constructors

		/// <inheritdoc />
		[Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
		public ContentComposerProfile( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
			: base( repository,
					itemType,
					itemData,
					contentcomposerprofile.Columns.CCPROFILENUM,
					contentcomposerprofile.Columns.PROFILENAME,
					fnGetID,
					fnSetID,
					fnGetName,
					fnSetName ) { }

		#endregion Constructors

		/// <summary>
		/// The ID of the Content Composer Profile, mapped to <see cref="contentcomposerprofile.ccprofilenum"/>.
		/// </summary>
		public long ProfileId => dataObject.ccprofilenum;

		/// <summary>
		/// The Content Composer Profile URL, mapped to <see cref="contentcomposerprofile.mwsprocessendpoint"/>.
		/// </summary>
		public string URL
		{
			get => dataObject.mwsprocessendpoint;
			// The endpoint is compared with the current culture, so whether an edit counts as a
			// change can depend on the culture settings.
			set => SetDataObjectProperty( dataObject.mwsprocessendpoint, value, StringComparison.CurrentCulture, v => dataObject.mwsprocessendpoint = v, BindingEventArgs.URL );
		}

		/// <summary>
		/// Whether or not to use SSL/TLS when connecting or making HTTP requests, determined by <see cref="contentcomposerprofile.flags"/>.
		/// </summary>
		public bool UseSSL
		{
			get => FlagUtility.IsFlagSet( dataObject.flags, ContentComposerProfileFlags.UseSSL );
			// Only the UseSSL bit is changed here; the other bits in flags are kept as they are.
			set => this.SetDataObjectFlagsProperty( dataObject.flags, ContentComposerProfileFlags.UseSSL, value, v => dataObject.flags = v, BindingEventArgs.UseSSL );
		}

		/// <summary>
		/// Whether or not the profile allows for REST communications, determined by <see cref="contentcomposerprofile.flags"/>.
		/// </summary>
		public bool HasRestEndpoint
		{
			get => FlagUtility.IsFlagSet( dataObject.flags, ContentComposerProfileFlags.RestAPI );
			// Only the RestAPI bit is toggled. For example, flags 1 with this set to true becomes
			// 3.
			set => this.SetDataObjectFlagsProperty( dataObject.flags, ContentComposerProfileFlags.RestAPI, value, v => dataObject.flags = v, BindingEventArgs.RestAPI );
		}

		/// <summary>
		/// <para>Creates a new Content Composer Profile and adds it to the <see cref="Repository" />.</para>
		/// <para>You should call <see cref="RepositoryItem.ModifyCompleteAsync(CancellationToken)" /> or <see cref="RepositoryItem.ModifyCauseOnlyAsync(bool, CancellationToken)" /> after calling this method to notify other clients and synchronize repositories.</para>
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="name"></param>
		/// <param name="url"></param>
		/// <param name="flags"></param>
		/// <param name="cancellation">Cancellation Token for handling Asynchronous Task Cancellation</param>
		/// <returns></returns>
		internal static async Task<ContentComposerProfile> CreateAsync( Repository repository, string name, string url, long flags, CancellationToken cancellation )
		{
			// Flags are stored as given. For example, 3 means both UseSSL and RestAPI are set.
			var dataObject = new contentcomposerprofile()
			{
				ccprofilenum = repository.AllocateNewID( RepositoryItemType.ContentComposerProfile ),
				profilename = name,
				mwsprocessendpoint = url,
				flags = flags,
			};
			var itemData = new RepositoryItemData();
			itemData.AddDataObject( dataObject );

			// The factory builds the item from the data before it is registered, so a failure here
			// leaves the repository unchanged.
			ContentComposerProfile ccProfile = await RepositoryItemFactory.CreateAsync<ContentComposerProfile>( repository, RepositoryItemType.ContentComposerProfile, itemData, cancellation );
			await repository.AddRepositoryItemAsync( ccProfile );
			return ccProfile;
		}

		/// <summary>
		/// Deletes an existing Content Composer Profile from the <see cref="Repository"/>.
		/// </summary>
		/// <param name="ccProfile"></param>
		/// <returns></returns>
		internal static Task DeleteAsync( ContentComposerProfile ccProfile )
		{
			// Unlike the Adobe settings, no delete command is queued here; the item is only
			// removed from the repository.
			return ccProfile.Repository.RemoveRepositoryItemAsync( ccProfile );
		}

		/// <summary>
		/// Retrieves all Content Composer Profile Items in the <see cref="Repository"/>.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="cancellation">Cancellation Token for handling Asynchronous Task Cancellation</param>
		/// <returns></returns>
		public static Task<RepositoryItemList<ContentComposerProfile>> GetContentComposerProfilesAsync(Repository repository, CancellationToken cancellation )
		{
			return repository.GetAllItemsAsync<ContentComposerProfile>( RepositoryItemType.ContentComposerProfile, cancellation );
		}

		/// <summary>
		/// Returns a specific Content Composer Profile from the given <paramref name="repository"/> based on the specified <paramref name="id"/>.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="id"></param>
		/// <returns>The ContentComposerProfile for the ID, or null if the ID is not present in the repository</returns>
		public static ContentComposerProfile FromID(Repository repository, ItemID id )
        {
			// A missing ID gives null, so callers must check for it.
			if( repository.TryGetRepositoryItem<ContentComposerProfile>( id, out var ccProfile ) )
            {
				return ccProfile;
			}

			return null;
        }

		/// <summary>
		/// Called when asynchronous operations occur to update the <see cref="Repository"/> and <see cref="RepositoryItem" />.
		/// </summary>
		/// <param name="changeType"></param>
		/// <param name="propertyName"></param>
		/// <param name="cancellation">Cancellation Token for handling Asynchronous Task Cancellation</param>
		/// <returns></returns>
		protected override Task OnModifiedExistingItemOverrideAsync( RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation )
		{
			// Any change to an existing item sends one update command built from the whole
			// profile.
			return Repository.ExecuteCommandAsync( new UpdateContentComposerProfileCommand( this ), cancellation );
		}

		/// <summary>
		/// Each member is one bit, so the values must stay powers of two to be combined in the
		/// single flags column.
		/// </summary>
		[Flags]
		private enum ContentComposerProfileFlags : long
		{
			UseSSL = 1,
			RestAPI = 2
		}

		#region Bindings

		/// <summary>
		/// A collection of preconstructed <see cref="PropertyChangedEventArgs"/> to be used in change notifications of the containing class
		/// </summary>
		public class BindingEventArgs : RepositoryItemBindingEventArgs
		{
			/// <summary>
			/// These names come from the wrapper properties, so the URL notification is raised
			/// under URL rather than the column name.
			/// </summary>
			public static readonly PropertyChangedEventArgs URL = PropertyHelper.CreateEventArg<ContentComposerProfile, string>( o => o.URL );
			public static readonly PropertyChangedEventArgs UseSSL = PropertyHelper.CreateEventArg<ContentComposerProfile, bool>( o => o.UseSSL );
			public static readonly PropertyChangedEventArgs RestAPI = PropertyHelper.CreateEventArg<ContentComposerProfile, bool>( o => o.HasRestEndpoint );
		}

		#endregion
		private static readonly System.Func<contentcomposerprofile, long> fnGetID = ( o ) => o.ccprofilenum;
		private static readonly System.Action<contentcomposerprofile, long> fnSetID = ( o, v ) => o.ccprofilenum = v;
		private static readonly System.Func<contentcomposerprofile, string> fnGetName = ( o ) => o.profilename;
		private static readonly System.Action<contentcomposerprofile, string> fnSetName = ( o, v ) => o.profilename = v;
	}
}
