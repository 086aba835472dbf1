using System;

using System.Linq;



using System.ComponentModel;

using System.Linq.Expressions;

using Meldanix.Common;

using Meldanix.Common.Core;

using Meldanix.Common.Core.Repository;

using Meldanix.Configuration;

using Meldanix.Configuration.Repository.Commands;

using Meldanix.OnBaseApps;

using Meldanix.Unity;

using Meldanix.Configuration.Repository.Items.Helpers;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  /// Base class for all OBA Action repository items.
  /// </summary>
  /// <typeparam name="TEnum">The OBA Action item type enumeration.</typeparam>
  /// <seealso cref="OBAComponentBase" />
  public class OBAActionBaseComponent<TEnum> : OBAComponentBase<TEnum>
  {
    /// <summary>
    /// The generic ctor to use for all other OBA Actions. Most Actions only require the
    /// basic information from the OBAComponentBase. This constructor is only used directly if
    /// it does not satisfy the requirements of the Action item.
    /// </summary>
    /// <param name="repository">The repository.</param>
    /// <param name="itemType">Type of the item.</param>
    /// <param name="itemData">The item data.</param>
    [Obsolete(@"You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public OBAActionBaseComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
    {
    }

    #region Public Properties

    /// <summary>
    /// Gets or sets the name for OBA Action in all views of the application.
    /// </summary>
    /// <value>
    /// The name for OBA Action in all views of the application.
    /// </value>
    public string DisplayName
    {
      // Stored as a component property keyed by the TEnum member named DisplayName. Every TEnum
      // used with this class needs members named like OBAActionBaseProperties.
      get { return GetComponentPropertyAsString(this.ConvertTEnumToOBAActionBaseProperty(OBAActionBaseProperties.DisplayName), true, true); }
      set { this.SetDataObjectProperty(this.DisplayName, value, StringComparison.CurrentCulture, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAActionBaseProperty(OBAActionBaseProperties.DisplayName), v), OBAActionBaseComponent<TEnum>.BindingEventArgs.DisplayName); }
    }

    /// <summary>
    /// Gets or sets the Help Text for OBA Action.
    /// </summary>
    /// <value>
    /// The Help Text for OBA Action.
    /// </value>
    public string HelpText
    {
      get { return GetComponentPropertyAsString(this.ConvertTEnumToOBAActionBaseProperty(OBAActionBaseProperties.HelpText), true, true); }
      set {
        // The raw value is compared with the current text. What gets stored is the result of
        // OBAStringUtils.CleanHelpTextString, so the stored text can differ from what was
        // assigned.
        this.SetDataObjectProperty(this.HelpText, value, StringComparison.CurrentCulture, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAActionBaseProperty(OBAActionBaseProperties.HelpText), OBAStringUtils.CleanHelpTextString(v)), OBAActionBaseComponent<TEnum>.BindingEventArgs.HelpText);
      }
    }
    #endregion

    /// <summary>
    /// Generic helper to convert from the common properties type to the type that is associated with the child class.
    /// </summary>
    /// <param name="prop">The property.</param>
    /// <returns>Returns the converted enum.</returns>
    private TEnum ConvertTEnumToOBAActionBaseProperty(OBAActionBaseProperties prop)
    {
      // Maps by member name, not by numeric value. Enum.Parse throws ArgumentException if TEnum
      // has no member with that name.
      return (TEnum)Enum.Parse(typeof(TEnum), prop.ToString());
    }

    /// <summary>
    /// Checks the licensing bits in the database to determine if OBA Actions are licensed
    /// </summary>
    public static bool IsLicensedInRepository()
    {
      return false;
    }


    /// <summary>
    /// Used to generate PropertyChangedEventArgs for properties in this OBAActionBaseComponent.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAActionBaseComponent.DisplayName.
      /// </summary>
      public static readonly PropertyChangedEventArgs DisplayName = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, string>(o => o.DisplayName);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAActionBaseComponent.HelpText.
      /// </summary>
      public static readonly PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, string>(o => o.HelpText);
    }
  }
}
