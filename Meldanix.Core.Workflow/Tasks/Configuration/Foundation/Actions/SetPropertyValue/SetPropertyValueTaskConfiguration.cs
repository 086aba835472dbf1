/*
 * Holds the settings of a set-property-value task as registered configuration properties. Each one
 * is stored through the base class's GetValue and SetValue and exposed by a typed accessor.
 * SourceType drives the others: changing it raises change notices for DisplayMultipleOption and
 * CreateArray, and it clears CreateArray when the new source does not offer the multiple-value
 * option. CreateArray's getter is coerced from SourceType and ConstantValueIsArray, so its stored
 * value only counts for the source types the coercion leaves alone. The wrapped ITaskConfiguration
 * is kept so the related configuration can be read from it.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using TaskConfigurationBase = Meldanix.Common.Core.Workflow.Tasks.TaskConfigurationBase;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue
{
  public class SetPropertyValueTaskConfiguration : TaskConfigurationBase
  {
    // Note: This property was renamed.
    // The original name was "UseArrayForAllKeys"
    public static readonly TaskConfigurationProperty CreateArrayProperty =
      TaskConfigurationProperty.Register(nameof(CreateArray), "UseArrayForAllKeys", typeof(bool), typeof(SetPropertyValueTaskConfiguration),
        false, new TaskConfigurationPropertySettings
        {
          CoercePropertyGetter = (o, prop, value) =>
          {
            // Runs on every read of CreateArray, so the result is worked out from the current
            // SourceType each time rather than stored.
            SetPropertyValueTaskConfiguration c = (SetPropertyValueTaskConfiguration) o;
            // With a constant value as the source, the stored flag is ignored and CreateArray
            // follows ConstantValueIsArray. For example, ConstantValueIsArray true gives
            // CreateArray true whatever was saved.
            if (c.SourceType == SetPropertySourceType.ConstantValue)
              return c.ConstantValueIsArray;

            // These two "to all work item objects" sources always report true. Neither is in
            // DisplayMultipleOption's list, so the user has no choice here.
            if (c.SourceType == SetPropertySourceType.WorkItemPropertyToAllWorkItemObjects ||
                c.SourceType == SetPropertySourceType.ConstantValueToAllWorkItemObjects)
              return true;

            // Every other source type returns the stored value, which is false unless set.
            return value;
          },
        });

    public static readonly TaskConfigurationProperty ConstantValueIsArrayProperty =
    TaskConfigurationProperty.Register(nameof(ConstantValueIsArray), "ConstantValueIsArray", typeof(bool), typeof(SetPropertyValueTaskConfiguration),
      false, new TaskConfigurationPropertySettings
      {
        ChangedCallback = (o, prop, oldValue, newValue) =>
        {
          // The same sender is cast back to this type, so the callback assumes it is only raised
          // on instances of this class.
          SetPropertyValueTaskConfiguration c = (SetPropertyValueTaskConfiguration) o;
          // Raises the change notice for CreateArray rather than for this property, because
          // CreateArray's coerced getter reads this value when SourceType is ConstantValue.
          // Without it, a bound view would keep showing the old CreateArray result.
          c.OnPropertyChanged(CreateArrayProperty.PropertyName);
        },
      });

    public static readonly TaskConfigurationProperty SourceTypeProperty =
      TaskConfigurationProperty.Register(nameof(SourceType), typeof(SetPropertySourceType), typeof(SetPropertyValueTaskConfiguration),
        SetPropertySourceType.KeywordValue, new TaskConfigurationPropertySettings
        {
          ChangedCallback = (o, prop, oldValue, newValue) =>
          {
            SetPropertyValueTaskConfiguration c = (SetPropertyValueTaskConfiguration) o;
            // Both DisplayMultipleOption and CreateArray are derived from SourceType and have no
            // change of their own to report, so they are notified here by hand.
            c.OnPropertyChanged(nameof(DisplayMultipleOption));
            c.OnPropertyChanged(CreateArrayProperty.PropertyName);

            // Switching to a source outside DisplayMultipleOption's list resets the stored
            // CreateArray to false. This stops a value picked under the previous source from
            // coming back if CreateArray's coercion later passes the stored value through.
            if (!c.DisplayMultipleOption)
              c.CreateArray = false;
          },
        });

    /// <summary>
    /// Defaults to an empty string, not null.
    /// </summary>
    public static readonly TaskConfigurationProperty PropertyNameProperty =
      TaskConfigurationProperty.Register(nameof(PropertyName), typeof(string), typeof(SetPropertyValueTaskConfiguration),
        String.Empty);

    public static readonly TaskConfigurationProperty UseRealNameProperty =
      TaskConfigurationProperty.Register("UseRealName", typeof(bool), typeof(SetPropertyValueTaskConfiguration), false);

    public static readonly TaskConfigurationProperty IsParseTokensProperty =
      TaskConfigurationProperty.Register("IsParseTokens", typeof(bool), typeof(SetPropertyValueTaskConfiguration), false);

    // Note: Renamed from "DeleteEmptyValues" to "DeletePropertyIfFieldBlank"
    public static readonly TaskConfigurationProperty DeletePropertyIfFieldBlankProperty =
      TaskConfigurationProperty.Register("DeletePropertyIfFieldBlank", "DeleteEmptyValues", typeof(bool), typeof(SetPropertyValueTaskConfiguration), false);

    public static readonly TaskConfigurationProperty ConstantValueProperty =
        TaskConfigurationProperty.Register("ConstantValue", typeof(string), typeof(SetPropertyValueTaskConfiguration), String.Empty);

    public static readonly TaskConfigurationProperty EFormFieldProperty =
        TaskConfigurationProperty.Register("EFormField", typeof(string), typeof(SetPropertyValueTaskConfiguration), String.Empty);

    public static readonly TaskConfigurationProperty XPathProperty =
        TaskConfigurationProperty.Register("XPath", typeof(string), typeof(SetPropertyValueTaskConfiguration), String.Empty);

    /// <summary>
    /// Both ID properties default to null and only have getters in this class, so they are set by
    /// other code through the property registration.
    /// </summary>
    public static readonly TaskConfigurationProperty KeywordTypeIDProperty =
        TaskConfigurationProperty.Register("KeywordTypeID", typeof(ItemID), typeof(SetPropertyValueTaskConfiguration), null);

    public static readonly TaskConfigurationProperty WorkItemPropertyIDProperty =
        TaskConfigurationProperty.Register("WorkItemPropertyID", typeof(ItemID), typeof(SetPropertyValueTaskConfiguration), null);

    /// <summary>
    /// Kept only to reach RelatedConfiguration, which is read live from the wrapped configuration
    /// on each access.
    /// </summary>
    private readonly ITaskConfiguration _config;

    public SetPropertyValueTaskConfiguration(ITaskConfiguration config) : base(config)
    {
      _config = config;
    }

    public String PropertyName
    {
      get { return (String) GetValue(PropertyNameProperty); }
      set { SetValue(PropertyNameProperty, value); }
    }

    public Boolean UseRealName
    {
      get { return (Boolean) GetValue(UseRealNameProperty); }
      set { SetValue(UseRealNameProperty, value); }
    }

    public Boolean IsParseTokens
    {
      get { return (Boolean) GetValue(IsParseTokensProperty); }
      set { SetValue(IsParseTokensProperty, value); }
    }

    public Boolean DeletePropertyIfFieldBlank
    {
      get { return (Boolean) GetValue(DeletePropertyIfFieldBlankProperty); }
      set { SetValue(DeletePropertyIfFieldBlankProperty, value); }
    }

    public Boolean CreateArray
    {
      get { return (Boolean) GetValue(CreateArrayProperty); }
      set { SetValue(CreateArrayProperty, value); }
    }

    public String ConstantValue
    {
      get { return (String) GetValue(ConstantValueProperty); }
      set { SetValue(ConstantValueProperty, value); }
    }

    public String EFormField
    {
      get { return (String) GetValue(EFormFieldProperty); }
      set { SetValue(EFormFieldProperty, value); }
    }

    public String XPath
    {
      get { return (String) GetValue(XPathProperty); }
      set { SetValue(XPathProperty, value); }
    }

    public Boolean ConstantValueIsArray
    {
      get { return (Boolean) GetValue(ConstantValueIsArrayProperty); }
      set { SetValue(ConstantValueIsArrayProperty, value); }
    }

    public SetPropertySourceType SourceType
    {
      get { return (SetPropertySourceType) GetValue(SourceTypeProperty); }
      set { SetValue(SourceTypeProperty, value); }
    }

    /// <summary>
    /// True for the five source types listed below. Any other value, including ConstantValue and
    /// the two "to all work item objects" sources, gives false; the SourceType callback relies on
    /// this to clear CreateArray.
    /// </summary>
    public Boolean DisplayMultipleOption
    {
      get 
      {
        switch (SourceType)
        {
          case SetPropertySourceType.KeywordValue:
          case SetPropertySourceType.EFormField:
          case SetPropertySourceType.XPathValue:
          case SetPropertySourceType.AllKeywordValueInstances:
          case SetPropertySourceType.WorkItemProperty:
            return true;
          default:
            return false;
        }
      }
    }

    public Boolean HasRelatedConfiguration => (_config.RelatedConfiguration != null);

    public IRelatedTaskConfiguration RelatedConfiguration => _config.RelatedConfiguration;

    /// <summary>
    /// Returns null when no ID has been stored.
    /// </summary>
    public ItemID KeywordTypeID => (ItemID)GetValue(KeywordTypeIDProperty);
    public ItemID WorkItemPropertyID => (ItemID) GetValue(WorkItemPropertyIDProperty);
  }
}
