using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.Configuration;
using System.Web.Script.Serialization;

using Meldanix.Applications.Web;
using Meldanix.Common;

namespace Meldanix.Controls.Web.Viewer
{
  /// <summary>
  /// User-configurable ThumbnailHitList settings.
  /// </summary>
  /// <remarks>
  /// If UserConfigurable = false, then web.config settings are used,
  /// otherwise the settings are read from a cookie which must be passed in
  /// HttpRequest query or form collections
  /// </remarks>
  public class ThumbnailHitListSettings
  {
    /// <summary>
    /// User configurable settings.
    /// 
    /// Note that web.config setting names are derived from the Enum item name.
    /// 
    /// Boolean settings should be less then MIN_CONFIGURABLE_SETTING
    /// </summary>
    public enum Setting
    {
      UserConfigurable = 1,
      Available = 2,
      AllowCaching = 3,
      ShowPreviews = 4,
      /// <summary>
      /// Settings numbered from 1000 up are user-settable; settings below that are boolean and come
      /// only from web.config.
      /// </summary>
      Columns = MIN_CONFIGURABLE_SETTING,
      /// <summary>
      /// Settings numbered from 2000 up affect image size, so changing them marks the image cache
      /// as stale.
      /// </summary>
      ThumbnailMaxWidth = MIN_IMAGE_SETTING,
      ThumbnailMaxHeight = MIN_IMAGE_SETTING + 1,
      PreviewMaxWidth = MIN_IMAGE_SETTING + 2,
      PreviewMaxHeight = MIN_IMAGE_SETTING + 3
    };

    public struct Range
    {
      private readonly int _min;
      private readonly int _max;

      public Range(int min, int max)
      {
        // An equal min and max is allowed and pins the value to a single number.
        if (min > max)
        {
          throw new ArgumentOutOfRangeException("min must not be greater than max");
        }

        _min = min;
        _max = max;
      }

      public int Min
      {
        get { return _min; }
      }

      public int Max
      {
        get { return _max; }
      }
    }
    /// <summary>
    /// For downloading USER_SETTINGS from javascript
    /// </summary>
    private const string COOKIE_NAME = "ThumbnailHitList";
    private const string WEB_CONFIG_PREFIX = "ThumbnailHitList";
    private const int MIN_CONFIGURABLE_SETTING = 1000;
    private const int MIN_IMAGE_SETTING = 2000;
    private bool _imageSettingChanges;
    private readonly bool _userConfigurable;
    private readonly NameValueCollection _settings;
    private readonly Dictionary<Setting, Range> _allowableRanges;

    public ThumbnailHitListSettings(HttpRequest request)
    {
      _settings = null;
      _imageSettingChanges = false;

      // A missing or unparsable web.config value means user configuration is off.
      if (!bool.TryParse(WebConfigurationManager.AppSettings[GetWebConfigKey(Setting.UserConfigurable)], out _userConfigurable))
      {
        _userConfigurable = false;
      }

      // User settings are read only when configuration is on and the request carries a query
      // string or form data; otherwise _settings stays null.
      if (_userConfigurable && (request.QueryString.HasKeys() || request.Form.HasKeys()))
      {
        string strSettings = MeldanixWebUtility.QueryStringOrForm(request, COOKIE_NAME);
        _settings = TryGetSettingsFromQueryString(strSettings);
      }

      _allowableRanges = new Dictionary<Setting, Range>();
      _allowableRanges.Add(Setting.Columns, new Range(1, 7));

      _allowableRanges.Add(Setting.PreviewMaxWidth, new Range(100, 1000));
      _allowableRanges.Add(Setting.PreviewMaxHeight, new Range(100, 1000));

      _allowableRanges.Add(Setting.ThumbnailMaxWidth, new Range(20, 500));
      _allowableRanges.Add(Setting.ThumbnailMaxHeight, new Range(20, 500));
    }

    private static string GetWebConfigKey(Setting setting)
    {
      return WEB_CONFIG_PREFIX + setting.ToString();
    }

    /// <summary>
    /// Gets the setting, as specified in the user-configurable settings or from web.config,
    /// depending on whether the get default value flag is set or whether the setting is available
    /// to the user and UserConfigurable is set.
    /// 
    /// For the Preview Thumbnail setting, the value will be at least twice the Thumbnail setting.
    /// For all settings, the value will always be within the allowed constraints specified in the AllowableRanges list.
    /// 
    /// If any value returned from the get method is null, it can be assumed that the setting is not configured.
    /// </summary>
    /// <param name="setting">The setting to get</param>
    /// <param name="getDefaultValue">True to get the value from the web.config, even if the setting can be part of the user-configurable settings, false otherwise</param>
    private string GetValue(Setting setting, bool getDefaultValue)
    {
      string retVal;

      // User values are looked up by the bare enum name, while web.config keys carry the
      // "ThumbnailHitList" prefix.
      bool bSettingAvailable = (null != _settings) && !string.IsNullOrEmpty(_settings[setting.ToString()]);
      if (!getDefaultValue && bSettingAvailable && IsSettable(setting))
      {
        retVal = _settings[setting.ToString()];
      }
      else
      {
        retVal = WebConfigurationManager.AppSettings[GetWebConfigKey(setting)];
      }

      // The preview is raised to at least twice the thumbnail; with a thumbnail width of 70 and a
      // preview of 120, the result is 140.
      if (Setting.PreviewMaxWidth == setting)
      {
        int previewWidth = OnBaseUtility.ConvertToInt32(retVal);
        // This recursion also clamps the thumbnail value first, so a thumbnail of 600 becomes 500
        // and the preview floor becomes 1000.
        int thumbnailWidth = OnBaseUtility.ConvertToInt32(GetValue(Setting.ThumbnailMaxWidth, getDefaultValue)) * 2;
        if (previewWidth < thumbnailWidth)
        {
          retVal = thumbnailWidth.ToString();
        }
      }
      else if (Setting.PreviewMaxHeight == setting)
      {
        int previewHeight = OnBaseUtility.ConvertToInt32(retVal);
        int thumbnailHeight = OnBaseUtility.ConvertToInt32(GetValue(Setting.ThumbnailMaxHeight, getDefaultValue)) * 2;
        if (previewHeight < thumbnailHeight)
        {
          retVal = thumbnailHeight.ToString();
        }
      }

      // Clamping runs after the doubling rule, so the range always wins; a doubled value above
      // 1000 is cut back to 1000.
      Range allowableRange;
      if (_allowableRanges.TryGetValue(setting, out allowableRange))
      {
        // A null or missing value converts to whatever ConvertToInt32 gives and is then clamped,
        // so a numeric setting with a range never returns null.
        int value = OnBaseUtility.ConvertToInt32(retVal);

        if (value < allowableRange.Min)
        {
          retVal = allowableRange.Min.ToString();
        }
        else if (value > allowableRange.Max)
        {
          retVal = allowableRange.Max.ToString();
        }
      }

      return retVal;
    }

    private NameValueCollection TryGetSettingsFromQueryString(string settingsString)
    {
      NameValueCollection settings = null;

      if (StringUtils.IsNotNullOrEmpty(settingsString))
      {
        // settings should be a JSON-serialized object such as the following:
        // {ThumbnailHitListColumns:"2", ThumbnailHitListThumbnailMaxHeight:"24",ThumbnailHitListThumbnailMaxWidth:"70"}
        // further validation is performed on each of these values when the thumbnail hit list is loaded

        var js = new JavaScriptSerializer();
        // The JSON must be a flat string-to-string object; other shapes make Deserialize throw.
        var dict = js.Deserialize<Dictionary<string, string>>(settingsString);
        if (null != dict)
        {
          settings = new NameValueCollection();
          foreach (var pair in dict)
          {
            settings.Add(pair.Key, pair.Value);
          }
        }
      }

      return settings;
    }

    /// <summary>
    /// Gets a default value from web.config for the given setting.
    /// </summary>
    /// <param name="setting">The setting to get the default value for</param>
    /// <returns>The setting's value, from the web.config file</returns>
    public string GetDefaultValue(Setting setting)
    {
      return GetValue(setting, true);
    }

    /// <summary>
    /// Gets the setting, as specified in the user-configurable settings or from web.config,
    /// depending on whether the setting is available to the user and UserConfigurable is set.
    /// </summary>
    /// <param name="setting">The setting to get</param>
    /// <returns>The setting's value</returns>
    public string GetValue(ThumbnailHitListSettings.Setting setting)
    {
      return GetValue(setting, false);
    }

    /// <summary>
    /// Attempts to save a value for a setting, if possible. 
    /// If the saved value differs from the configured value, and the value is valid, that it will be saved.
    /// </summary>
    /// <param name="setting">The setting to save</param>
    /// <param name="userValueStr">The value to save for the setting</param>
    /// <returns>
    /// <c>true</c> if the value is saved; <c>false</c> otherwise.
    /// </returns>
    public bool TrySaveSetting(ThumbnailHitListSettings.Setting setting, string userValueStr)
    {
      // Saving needs both user configuration and settings from the request, because values are
      // stored only in _settings.
      if (!UserConfigurable || null == _settings)
      {
        return false;
      }
      else if (!IsSettable(setting))
      {
        return false;
      }
      else
      {
        long userValue;
        if (!long.TryParse(userValueStr, out userValue))
        {
          return false;
        }
        else
        {
          // This compares against the effective value; a setting with no configured value makes
          // long.Parse throw.
          long configValue = long.Parse(GetValue(setting));
          if (userValue == configValue)
          {
            return false;
          }
          else
          {
            // A setting with no range makes GetRange throw KeyNotFoundException; every setting
            // numbered 1000 or more has a range.
            Range allowableRange = GetRange(setting);

            // Out-of-range input is clamped and still saved; 9 columns is saved as 7.
            if (userValue < allowableRange.Min)
            {
              userValue = allowableRange.Min;
            }

            if (allowableRange.Max < userValue)
            {
              userValue = allowableRange.Max;
            }

            _settings[setting.ToString()] = userValue.ToString();

            // This compares the enum's numeric value, not its name.
            if (MIN_IMAGE_SETTING <= OnBaseUtility.ConvertToInt32(setting))
            {
              _imageSettingChanges = true;
            }

            return true;
          }
        }
      }
    }

    public Range GetRange(Setting setting)
    {
      return _allowableRanges[setting];
    }

    public bool IsSettable(Setting setting)
    {
      return (MIN_CONFIGURABLE_SETTING <= OnBaseUtility.ConvertToInt32(setting));
    }

    /// <summary>
    /// Gets the settings that were parsed from the query string.
    /// </summary>
    public NameValueCollection Settings
    {
      get { return _settings; }
    }

    /// <summary>
    /// Gets whether the ThumbnailHitList should recreate its images. This property should be checked
    /// after calling TrySaveSetting one or more times to determine if the image cache should be re-generated.
    /// </summary>
    public bool ImageSettingsChanged
    {
      get { return _imageSettingChanges; }
    }

    public bool UserConfigurable
    {
      get { return _userConfigurable; }
    }

    #region Setting Getters
    public bool AllowCaching
    {
      get
      {
        string value = GetValue(Setting.AllowCaching);
        bool result;
        // Missing or non-boolean values count as false.
        return bool.TryParse(value, out result) ? result : false;
      }
    }

    public bool ShowPreviews
    {
      get
      {
        string value = GetValue(Setting.ShowPreviews);
        bool result;
        return bool.TryParse(value, out result) ? result : false;
      }
    }

    public int Columns
    {
      get
      {
        string value = GetValue(Setting.Columns);
        return OnBaseUtility.ConvertToInt32(value);
      }
    }

    public int ThumbnailMaxWidth
    {
      get
      {
        string value = GetValue(Setting.ThumbnailMaxWidth);
        return OnBaseUtility.ConvertToInt32(value);
      }
    }

    public int ThumbnailMaxHeight
    {
      get
      {
        string value = GetValue(Setting.ThumbnailMaxHeight);
        return OnBaseUtility.ConvertToInt32(value);
      }
    }

    public int PreviewMaxWidth
    {
      get
      {
        string value = GetValue(Setting.PreviewMaxWidth);
        return OnBaseUtility.ConvertToInt32(value);
      }
    }

    public int PreviewMaxHeight
    {
      get
      {
        string value = GetValue(Setting.PreviewMaxHeight);
        return OnBaseUtility.ConvertToInt32(value);
      }
    }
    #endregion
  }
}
