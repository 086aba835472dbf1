/*
 * A configuration entry holding an id, a scope, a name, a value, a description and a mask flag.
 * The value and description setters enforce maximum lengths read from the AppSettings passed in.
 * The constructor writes the fields directly, so those limits apply only to later assignments.
 */
using System;
using System.ComponentModel;
using Meldanix.Unity.Common.Properties;

namespace Meldanix.Unity.Configuration.ConfigUtil
{
  public class ConfigurationItem
  {
    public const long GlobalScopeId = 0L;

    public long Id { get; set; }
    public Scope Scope { get; set; }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public virtual string Value
    {
      get { return _value; }
      set
      {
        // Null and empty values skip the check. With a limit of 10, an 11-character value throws
        // ArgumentException and the old value stays.
        if (!string.IsNullOrEmpty(value) &&
          (value.Length > appSettings.ConfigurationItemValueLength))
        {
          throw new ArgumentException(Resources.STR_CONFIGURATIONITEM_ITEMVALUE_VALUEEXCEPTION);
        }
        _value = value;
      }
    }

    public virtual string Description
    {
      get { return _description; }
      set
      {
        if (!string.IsNullOrEmpty(value) &&
          (value.Length > this.appSettings.ConfigurationItemDescriptionLength))
        {
          throw new ArgumentException(Resources.STR_CONFIGURATIONITEM_ITEMDESCRIPTION_VALUEEXCEPTION);
        }
        _description = value;
      }
    }

    public bool IsMasked
    {
      get { return _isMasked; }
      set { _isMasked = value; }
    }

    /// <summary>
    /// Read-only: only the constructor sets it.
    /// </summary>
    public bool CanModify { get; }

    public ConfigurationItem(AppSettings appSettings, long id, long scopeId, string scopeName,
      bool canModify, string name, string value, string description, bool isMasked)
    {
      this.appSettings = appSettings;
      Id = id;
      // Scope is built from the id and name passed in; the public setter can replace it later.
      this.Scope = new Scope(scopeId, scopeName);
      this.CanModify = canModify;
      _name = name;
      _value = value;
      _description = description;
      _isMasked = isMasked;
    }

    private readonly AppSettings appSettings;
    private string _name;
    private string _value;
    private string _description;
    private bool _isMasked;
  }
}
