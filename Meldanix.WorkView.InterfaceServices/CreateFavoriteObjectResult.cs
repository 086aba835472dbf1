using System;
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices
{
    /// <summary>
    /// The result object for the ItemListEntryService.CreateFavoriteObject() method
    /// </summary>
    public class CreateFavoriteObjectResult
    {
        /// <summary>
        /// Creates a new CreateFavoriteObjectResult.
        /// </summary>
        /// <param name="wvObject">The object (Matter, Document, etc) that the ItemListEntry is for</param>
        /// <param name="entry">The ItemListEntry just created.</param>
        /// <param name="code">The ReturnCode based on the result of creating the ItemListEntry</param>
        public CreateFavoriteObjectResult(object wvObject, IItemListEntry entry, ReturnCode code)
        {
            // The arguments are stored without checks, so Favorite may be null for any code other
            // than Success.
            Object = wvObject;
            Favorite = entry;
            Code = code;
        }

        /// <summary>
        /// The Object for which we created the favorite
        /// </summary>
        public object Object { get; private set; }

        /// <summary>
        /// The ItemListEntry just created. Might be null if the Code is not Success
        /// </summary>
        public IItemListEntry Favorite { get; private set; }

        /// <summary>
        /// The ReturnCode based on whether or not we successfully created the Favorite entry.
        /// </summary>
        public ReturnCode Code { get; private set; }

        /// <summary>
        /// Fine grain return codes from creating a favorite object
        /// </summary>
        public enum ReturnCode
        {
            /// <summary>
            /// Object successfully added to the Favorites list
            /// </summary>
            Success = 1,

            /// <summary>
            /// Favorites are not allowed for object type
            /// </summary>
            FavoritesNotAllowed = 2,

            /// <summary>
            /// Maximum number of favorites exceeded
            /// </summary>
            MaximumFavoritesReached = 3,

            /// <summary>
            /// No name specified
            /// </summary>
            NoItemNameSpecified = 4,

            /// <summary>
            /// Favorite already exists, its sequence id has been updated
            /// </summary>
            Updated = 5
        }
    }
}
