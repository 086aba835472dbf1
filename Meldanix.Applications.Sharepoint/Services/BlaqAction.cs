using System;


namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Describes the different types of actions a configured might want to take
    /// </summary>
    public enum BlaqActionType
    { 
        /// <summary>
        /// Describes an action that moves a document into a document library
        /// </summary>
        AddToDocLib = 0,
        /// <summary>
        /// Describes an action that creates an item in a list
        /// </summary>
        AddToList = 1,
        /// <summary>
        /// Describes an action that files a document into folders, by its folder settings
        /// </summary>
        Folder = 2
    }

    /// <summary>
    /// Describes the option switches for the action
    /// </summary>
    [Flags]
    public enum BlaqActionOptions : long
    {
        /// <summary>
        /// Indicates that the action is enabled.
        /// </summary>
        Enabled = 1L,

        /// <summary>
        /// Indicates that the action should create a list item.
        /// </summary>
        CreateListItem = 2L
    }
}
