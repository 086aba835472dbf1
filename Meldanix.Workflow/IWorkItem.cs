using Meldanix.Keywords;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// This type is passed in to <see cref="IWorkItem.StoreMetadata"/> and determines what happens during validation.
  /// </summary>
  public enum StoreMetadataValidationOptions {
    /// <summary>
    /// This means that we will not validate any metadata changes.
    /// </summary>
    Default = 0,
    
    /// <summary>
    /// This will result in keyword records that are not valid for the item's type not being stored.
    /// </summary>
    ValidateAgainstType = 1,

    /// <summary>
    /// This will result in all keyword records added through the OM not being stored.
    /// </summary>
    ValidateAll = 2,

    /// <summary>
    /// The same as <see cref="Default"/>, under the name some callers use.
    /// </summary>
    None = Default,

    /// <summary>
    /// The same as <see cref="ValidateAll"/>, under the name some callers use.
    /// </summary>
    All = ValidateAll,
    ApplyStrictDataTypeValidation = 3,
    ValidateAllKeywordTypesProvided = 4,
    ValidateUniquenessConstraints = 5,
    // The web request task's name: keyword values not valid for the item's type are not stored.
    ValidateKeywordValues = ValidateAgainstType,
  }
  /// <summary>
  /// Interface corresponding to Work Item.
  /// </summary>
  /// <seealso cref="ISession" />
  public interface IWorkItem : INameLocalized, IPropertyContainer, IEquatable<IWorkItem> {
    /// <summary>
    /// The ItemID of the item type (WFDocType or WFLifeCycle, for example) that the
    /// work item came from.
    /// </summary>
    long ItemTypeID { get; }
    /// <summary>
    /// The type of item that the item represents.
    /// </summary>
    WorkItemType WorkItemType { get; }
    /// <summary>
    /// The ID of the work item.
    /// </summary>
    long ID { get; }
    /// <summary>
    /// The class ID of the item if it exists.
    /// </summary>
    long ClassID { get; }
    /// <summary>
    /// Whether a unique work item ID is still valid without a class ID or not.
    /// </summary>
    bool UniqueWorkItemIDRequiresClassID { get; }
    /// <summary>
    /// The name of the item.
    /// </summary>
    /// <seealso cref="DecoratedNameLocalized"/>
    string Name { get; }
    /// <summary>
    /// Name of the item including any additional language-specific or object-specific decoration such as images.
    /// </summary>
    /// <seealso cref="Name"/>
    string DecoratedNameLocalized { get; }
    /// <summary>
    /// The user the item belongs to if its type is user.
    /// </summary>
    long UserID { get; }
    /// <summary>
    /// String used to identify the item (such as file name) if its type is File. <br/>
    /// </summary>
    /// <remarks>
    /// Returns a string containing the file name along with additional information about the file's
    /// location (filepath, file system name, etc.) if available. <br/>
    /// The string formatting depends on the types of text available from the <see cref="Workflow"/> object.
    /// </remarks>
    string IdentificationStringLong { get; }
    /// <summary>
    /// Returns a short version of <see cref="IdentificationStringLong"/> .
    /// </summary>
    string IdentificationStringShort { get; }
    /// <summary>
    /// The item date.
    /// </summary>
    DateTime Date { get; set; }
    /// <summary>
    /// Whether the item is active or not.
    /// </summary>
    bool IsActive { get; }
    /// <summary>
    /// Whether to allow followup or do further action based on this information.
    /// </summary>
    bool IsAvailable { get; }
    /// <summary>
    /// Return a property based on the given key.
    /// </summary>
    /// <param name="key">Key can be a property name(string) or property flag(PropertyType).<br/>
    /// If the key is a property flag such as <see cref="PropertyType.ContentNum"/>, what it does is it retrieves the value from the
    /// corresponding field in WFWorkItem class.
    /// </param>
    /// <returns>An object containing the value assigned to the given key. Returns null if not found.</returns>
    object this[object key] { get; set; }
    /// <summary>
    /// Initial date of the entry into the system: document import date or archival date.
    /// </summary>
    DateTime InitialDate {
      // Read only. It is set when the item enters the system.
      get;
    }
    /// <summary>
    /// The department or business unit this item belongs to.
    /// </summary>
    long Institution {
      // Read only. It holds the institution number of the item.
      get;
    }
    /// <summary>
    /// The item's display items.
    /// </summary>
    IEnumerable<IWorkItemDisplayItem> DisplayItems { get; }
    /// <summary>
    /// Gets a custom metadata value by name.
    /// </summary>
    /// <param name="valueName">Name of the metadata value.</param>
    /// <returns>Found value or throws exception.</returns>
    /// <exception cref="KeyNotFoundException" >Thrown if the value name provided does not exist.</exception>
    object GetMetadataValue(string valueName);
    /// <summary>
    /// Returns true if the user (the <see cref="ISession"/> object) has permission to open or access this item.
    /// </summary>
    bool AccessPermitted(ISession session);
    /// <summary>
    /// Whether this item is allowed to be accessed in accordance with security privileges or not.
    /// </summary>
    bool RuntimeSecurityCheck(ISession session, bool forcecheck);
    /// <summary>
    /// Whether this item's item type matches the given itemTypeID.
    /// </summary>
    bool IsEquivalentItemTypeID(long itemTypeID);
    /// <summary>
    /// Refreshes the name, metadata and item-specific properties.
    /// </summary>
    void Refresh();
    /// <summary>
    /// Refreshes name of work item.
    /// </summary>
    /// <returns>True if something was updated, false otherwise.</returns>
    bool RefreshName();
    /// <summary>
    /// Refreshes metadata (keywords, keyword records) of work item.
    /// </summary>
    void RefreshMetadata();
    /// <summary>
    /// Updates the work item.
    /// </summary>
    void Store(ISession session, long flags, long options, bool storeMetadata, bool newItem);
    /// <summary>
    /// Saves any metadata changes made through the OM.
    /// </summary>
    /// <param name="validationOptions">Determines which validation to use before storing the metadata.</param>
    /// <returns>True if any metadata changes were made.</returns>
    bool StoreMetadata(StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.Default);
  }
}
