using System;
using System.Configuration;

namespace Meldanix.Applications.Web.ConfigSections
{
  /// <summary>
  /// Configuration section for agenda public comment integrations. The type string must match the
  /// section name passed to GetSection below, or the lookup returns null.
  /// </summary>
  public class AgendaPublicCommentConfigSection : CustomConfigSection
  {
    public AgendaPublicCommentConfigSection()
    {
      // Assembly-qualified handler name, in the form "Namespace.Type, Assembly". It must name this
      // class for the section to load as this type.
      handler = "Meldanix.Applications.Web.ConfigSections.AgendaPublicCommentConfigSection, Meldanix.Applications.Web";
      tabName = "Agenda Public Access";
      // An empty parent places this tab at the top level rather than under Integrations.
      parent = string.Empty;
      type = "Meldanix.Applications.AgendaPubAccess.PublicComment";
    }

    #region Properties

    /// <summary>
    /// No IsRequired flag is set, so a missing integrations element still yields an empty
    /// collection rather than null.
    /// </summary>
    [ConfigurationProperty("integrations")]
    public IntegrationCollection Integrations
    {
      get
      {
        return (IntegrationCollection)this["integrations"];
      }
      set
      {
        this["integrations"] = value;
      }
    }

    #endregion

    /// <summary>
    /// Returns null when the section is absent or is registered with a different handler type,
    /// because "as" swallows the type mismatch.
    /// </summary>
    public static AgendaPublicCommentConfigSection GetAgendaPublicCommentSettings()
    {
      return ConfigurationManager.GetSection("Meldanix.Applications.AgendaPubAccess.PublicComment") as AgendaPublicCommentConfigSection;
    }

    /// <summary>
    /// One integration entry. Name is the collection key, so two entries with the same name
    /// conflict.
    /// </summary>
    public class IntegrationElement : ConfigurationElement
    {
      #region Properties

      /// <summary>
      /// Although the property is marked required, it has an empty default. The key is then ""
      /// whenever the attribute is left blank.
      /// </summary>
      [ConfigurationProperty("name", IsRequired = true, IsKey = true, DefaultValue = "")]
      public string Name
      {
        get
        {
          return this["name"] as string;
        }

        set
        {
          this["name"] = value;
        }
      }

      [ConfigurationProperty("url", IsRequired = true, IsKey = false, DefaultValue = "")]
      public string Url
      {
        get
        {
          return this["url"] as string;
        }

        set
        {
          this["url"] = value;
        }
      }

      /// <summary>
      /// The token is read as plain text. The section applies no protection of its own here.
      /// </summary>
      [ConfigurationProperty("token", IsRequired = true, IsKey = false, DefaultValue = "")]
      public string Token
      {
        get
        {
          return this["token"] as string;
        }

        set
        {
          this["token"] = value;
        }
      }

      [ConfigurationProperty("meeting_types")]
      public MeetingTypeCollection MeetingTypes
      {
        get
        {
          return (MeetingTypeCollection)this["meeting_types"];
        }
        set
        {
          this["meeting_types"] = value;
        }
      }

      [ConfigurationProperty("agenda_fields")]
      public AgendaFieldCollection AgendaFields
      {
        get
        {
          return (AgendaFieldCollection)this["agenda_fields"];
        }
        set
        {
          this["agenda_fields"] = value;
        }
      }

      /// <summary>
      /// The value is in whatever unit the consumer applies. It defaults to 0 when the attribute is
      /// omitted.
      /// </summary>
      [ConfigurationProperty("AvailabilityFromMeetingStart", DefaultValue = 0d)]
      public double AvailabilityFromMeetingStart
      {
        get
        {
          return Convert.ToDouble(this["AvailabilityFromMeetingStart"]);
        }
        set
        {
          this["AvailabilityFromMeetingStart"] = value;
        }
      }

      #endregion
    }

    /// <summary>
    /// Integration entries are keyed by name.
    /// </summary>
    [ConfigurationCollection(typeof(IntegrationElement))]
    public class IntegrationCollection : ConfigurationElementCollection
    {
      #region Members
      internal const string PropertyName = "integration";
      #endregion

      #region Properties
      /// <summary>
      /// Gets the type of the <see cref="ConfigurationElementCollection"/>.
      /// </summary>
      /// <value>The type of the <see cref="ConfigurationElementCollection"/>.</value>
      public override ConfigurationElementCollectionType CollectionType
      {
        get
        {
          // With BasicMapAlternate, items appear as <integration> children with no add, remove or
          // clear tags. The order of inherited items differs from BasicMap.
          return ConfigurationElementCollectionType.BasicMapAlternate;
        }
      }

      protected override string ElementName
      {
        get
        {
          // The child element tag must be "integration". IsElementName matches it without regard
          // to case.
          return PropertyName;
        }
      }
      #endregion

      #region Methods

      protected override bool IsElementName(string elementName)
      {
        // Case-insensitive, so "Integration" is also accepted as an element name.
        return elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase);
      }

      /// <summary>
      /// Creates a new IntegrationElement.
      /// </summary>
      /// <returns></returns>
      protected override ConfigurationElement CreateNewElement()
      {
        return new IntegrationElement();
      }
      /// <summary>
      /// Gets the element key for a specified configuration element when overridden in a derived class.
      /// </summary>
      /// <param name="element">The <see cref="ConfigurationElement"/> to return the key for.</param>
      /// <returns>
      /// An <see cref="Object"/> that acts as the key for the specified
      /// <see cref="ConfigurationElement"/>.
      /// </returns>
      protected override object GetElementKey(ConfigurationElement element)
      {
        // A duplicate name causes a configuration error when the file loads.
        return ((IntegrationElement)element).Name;
      }

      /// <summary>
      /// allows access to the integration element at the specified index.
      /// </summary>
      public IntegrationElement this[int idx]
      {
        get
        {
          // Throws when idx is outside 0 to Count-1.
          return (IntegrationElement)this.BaseGet(idx);
        }
      }
      #endregion
    }


    /// <summary>
    /// A meeting type, identified only by its name.
    /// </summary>
    public class MeetingTypeElement : ConfigurationElement
    {
      #region Properties

      [ConfigurationProperty("name", IsRequired = true, IsKey = true, DefaultValue = "")]
      public string Name
      {
        get
        {
          return this["name"] as string;
        }

        set
        {
          this["name"] = value;
        }
      }

      #endregion
    }

    /// <summary>
    /// Meeting types are listed as &lt;meeting_type&gt; children and keyed by name, so duplicates
    /// conflict.
    /// </summary>
    [ConfigurationCollection(typeof(MeetingTypeElement))]
    public class MeetingTypeCollection : ConfigurationElementCollection
    {
      #region Members
      /// <summary>
      /// This tag name must match the XML exactly, apart from case.
      /// </summary>
      internal const string PropertyName = "meeting_type";
      #endregion

      #region Properties
      /// <summary>
      /// Gets the type of the <see cref="ConfigurationElementCollection"/>.
      /// </summary>
      /// <value>The type of the <see cref="ConfigurationElementCollection"/>.</value>
      public override ConfigurationElementCollectionType CollectionType
      {
        get
        {
          return ConfigurationElementCollectionType.BasicMapAlternate;
        }
      }

      protected override string ElementName
      {
        get
        {
          return PropertyName;
        }
      }
      #endregion

      #region Methods

      protected override bool IsElementName(string elementName)
      {
        return elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase);
      }

      /// <summary>
      /// Creates a new MeetingTypeElement.
      /// </summary>
      /// <returns></returns>
      protected override ConfigurationElement CreateNewElement()
      {
        return new MeetingTypeElement();
      }
      /// <summary>
      /// Gets the element key for a specified configuration element when overridden in a derived class.
      /// </summary>
      /// <param name="element">The <see cref="ConfigurationElement"/> to return the key for.</param>
      /// <returns>
      /// An <see cref="Object"/> that acts as the key for the specified
      /// <see cref="ConfigurationElement"/>.
      /// </returns>
      protected override object GetElementKey(ConfigurationElement element)
      {
        return ((MeetingTypeElement)element).Name;
      }

      /// <summary>
      /// allows access to the meeting type element at the specified index.
      /// </summary>
      public MeetingTypeElement this[int idx]
      {
        get
        {
          return (MeetingTypeElement)this.BaseGet(idx);
        }
      }
      #endregion
    }

    /// <summary>
    /// Maps an agenda field name to an optional form field id. The id defaults to "" when omitted.
    /// </summary>
    public class AgendaFieldElement : ConfigurationElement
    {
      #region Properties

      [ConfigurationProperty("name", IsRequired = true, IsKey = true, DefaultValue = "")]
      public string Name
      {
        get
        {
          return this["name"] as string;
        }

        set
        {
          this["name"] = value;
        }
      }

      [ConfigurationProperty("form_field_id", IsRequired = false, IsKey = false, DefaultValue = "")]
      public string FormFieldId
      {
        get
        {
          return this["form_field_id"] as string;
        }

        set
        {
          this["form_field_id"] = value;
        }
      }

      #endregion
    }

    /// <summary>
    /// Agenda fields are listed as &lt;field&gt; children and keyed by name.
    /// </summary>
    [ConfigurationCollection(typeof(AgendaFieldElement))]
    public class AgendaFieldCollection : ConfigurationElementCollection
    {
      #region Members
      /// <summary>
      /// "field" is the child tag name, compared without regard to case.
      /// </summary>
      internal const string PropertyName = "field";
      #endregion

      #region Properties
      /// <summary>
      /// Gets the type of the <see cref="ConfigurationElementCollection"/>.
      /// </summary>
      /// <value>The type of the <see cref="ConfigurationElementCollection"/>.</value>
      public override ConfigurationElementCollectionType CollectionType
      {
        get
        {
          return ConfigurationElementCollectionType.BasicMapAlternate;
        }
      }

      protected override string ElementName
      {
        get
        {
          return PropertyName;
        }
      }
      #endregion

      #region Methods

      protected override bool IsElementName(string elementName)
      {
        return elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase);
      }

      /// <summary>
      /// Creates a new AgendaFieldElement.
      /// </summary>
      /// <returns></returns>
      protected override ConfigurationElement CreateNewElement()
      {
        return new AgendaFieldElement();
      }
      /// <summary>
      /// Gets the element key for a specified configuration element when overridden in a derived class.
      /// </summary>
      /// <param name="element">The <see cref="ConfigurationElement"/> to return the key for.</param>
      /// <returns>
      /// An <see cref="Object"/> that acts as the key for the specified
      /// <see cref="ConfigurationElement"/>.
      /// </returns>
      protected override object GetElementKey(ConfigurationElement element)
      {
        return ((AgendaFieldElement)element).Name;
      }

      /// <summary>
      /// allows access to the agenda field element at the specified index.
      /// </summary>
      public AgendaFieldElement this[int idx]
      {
        get
        {
          return (AgendaFieldElement)this.BaseGet(idx);
        }
      }
      #endregion
    }
  }
}
