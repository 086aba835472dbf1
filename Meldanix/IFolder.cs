namespace Meldanix
{
    using System;
    
    
    /// <summary>
    /// Provides read or write access to the hold status and events for a folder.
    /// </summary>
    public interface IFolder : INameLocalized, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, Meldanix.Keywords.IKeywordContainer
    {
        
        /// <summary>
        /// Describes whether this folder is an ordinary folder or a workflow item.
        /// </summary>
        IFolderType FolderType { get; }
        
        /// <summary>
        /// The create datetime of the object in ImageRight.
        /// </summary>
        System.DateTime FolderCreateDate { get; }
        
        /// <summary>
        /// The modification datetime of the object in ImageRight.
        /// </summary>
        System.DateTime FolderModifiedDate { get; }
        
        /// <summary>
        /// True if the folder is assigned to a folder policy, otherwise, false.
        /// </summary>
        bool IsManaged { get; }

        /// <summary>
        /// The status of the folder including any exceptions encountered when processing retention policies.
        /// </summary>
        Meldanix.Foldering.FolderManagedStatus FolderManagedStatus { get; }

        /// <summary>
        /// Non-throwing add. It returns false when the keyword cannot be added.
        /// </summary>
        bool TryAddKeyword(Meldanix.Keywords.IKeyword keyword);

        /// <summary>
        /// Get the number of holds currently placed on this folder that pertain to the specified user.
        /// </summary>
        /// <param name="userID">The ID of the user.</param>
        /// <param name="holdReasonID">The reason for the hold, or label.</param>
        /// <returns>The number of holds currently placed on this folder that pertain to the specified user.</returns>
        long GetHoldsCount(long userID, long holdReasonID);

        /// <summary>
        /// Call this API to place an ad hoc hold reason on this folder. An ad hoc hold reason specifies the hold reason ID and hold reason text as the parameters.
        /// </summary>
        /// <param name="reasonID">The ID of the hold reason.</param>
        /// <param name="reasonText">The hold reason text. If you do not wish to specify custom text, set the reason text equal to NULL.</param>
        /// <param name="ignoreInstitutions">A value of TRUE indicates that institutions are ignored.</param>
        void PlaceHold(long reasonID, string reasonText, bool ignoreInstitutions);

        /// <summary>
        /// Posts an event to the events table.
        /// </summary>
        /// <param name="eventTypeId">The event type.</param>
        /// <param name="eventDate">The date of the event.</param>
        /// <param name="ignoreInstitutions">A value of TRUE indicates that institutions are ignored.</param>
        Meldanix.Foldering.FolderPostEventResult PostEvent(long eventTypeId, System.DateTime eventDate, bool ignoreInstitutions);

        /// <summary>
        /// Returns the collection of holds currently placed on this folder.
        /// </summary>
        /// <returns>The collection of holds currently placed on this folder.</returns>
        ICoreObjectList<IHold> GetHolds();
        /// <summary>
        /// A hold is identified by its reason and its user, so both IDs are needed to remove it.
        /// </summary>
        void RemoveHold(long holdReasonId, long holdUserId);

        /// <summary>
        /// Indicates whether or not the folder's keywords can be modified.
        /// </summary>
        bool DisableKeywordEditing { get; }
    }
}
