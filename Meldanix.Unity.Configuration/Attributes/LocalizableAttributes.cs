using System;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration.Attributes
{
  ///<summary>
  /// Attribute for obtaining the localized strings of a category using a resource for the string
  /// Use resource string in the base constructor
  ///</summary>
  [AttributeUsage(AttributeTargets.All)]
  public sealed class LocalizableCategoryAttribute : CategoryAttribute
  {
    private bool _localized;
    private CultureInfo _cultureUsedToLocalize;
    private string _localizedCategory;

    public LocalizableCategoryAttribute(string category)
      : base(category)
    {
      _localized = false;
      _cultureUsedToLocalize = CultureInfo.InvariantCulture; 
    }

    /// <summary>
    /// Caches the lookup and repeats it only when the UI culture changes. A missing resource yields
    /// null.
    /// </summary>
    protected override string GetLocalizedString(string value)
    {
      if (!_localized || _cultureUsedToLocalize != CultureInfo.CurrentUICulture)
      {
        _localizedCategory = Resources.ResourceManager.GetString(value, CultureInfo.CurrentUICulture);
        _localized = true;
        _cultureUsedToLocalize = CultureInfo.CurrentUICulture;
      }
      return _localizedCategory;
    }
  }
  
  ///<summary>
  /// Attribute for obtaining the localized strings of a description using a resource for the string
  /// Use resource string in the base constructor
  ///</summary>
  [AttributeUsage(AttributeTargets.All)]
  public sealed class LocalizableDescriptionAttribute : DescriptionAttribute
  {
    private bool _localized;
    private CultureInfo _cultureUsedToLocalize;
    private string _resourceName;

    public LocalizableDescriptionAttribute(string description)
      : base(description)
    {
      _resourceName = description;
      _localized = false;
      _cultureUsedToLocalize = CultureInfo.InvariantCulture;
    }

    public override string Description
    {
      get
      {
        if (!_localized || _cultureUsedToLocalize != CultureInfo.CurrentUICulture)
        {
          // The constructor argument is a resource key, not display text.
          DescriptionValue = Resources.ResourceManager.GetString(_resourceName, CultureInfo.CurrentUICulture);
          _localized = true;
          _cultureUsedToLocalize = CultureInfo.CurrentUICulture;
        }
        return base.Description;
      }
    }  
  }

  ///<summary>
  /// Attribute for obtaining the localized strings of a display name using a resource for the string
  /// Use resource string in the base constructor
  ///</summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method |
    AttributeTargets.Property | AttributeTargets.Event)]
  public sealed class LocalizableDisplayNameAttribute : DisplayNameAttribute
  {
    private bool _localized;
    private CultureInfo _cultureUsedToLocalize;
    private string _resourceName;

    public LocalizableDisplayNameAttribute(string displayName)
      : base(displayName)
    {
      _resourceName = displayName;
      _localized = false;
      _cultureUsedToLocalize = CultureInfo.InvariantCulture;      
    }

    public override string DisplayName
    {
      get
      {
        if (!_localized || _cultureUsedToLocalize != CultureInfo.CurrentUICulture)
        {
          string resourceValue = Resources.ResourceManager.GetString(this._resourceName, CultureInfo.CurrentUICulture);
          // A missing resource falls back to the default empty display name rather than showing
          // the key.
          if (resourceValue == null)
          {
            DisplayNameValue = DisplayNameAttribute.Default.DisplayName;
          }
          else
          {
            DisplayNameValue = resourceValue;
          }
          _localized = true;
          _cultureUsedToLocalize = CultureInfo.CurrentUICulture;
        }
        return base.DisplayName;
      }
    }
  }
}
