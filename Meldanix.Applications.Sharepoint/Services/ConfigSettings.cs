/*
 * Holds one configuration (a config-data block, field mappings, rules and a document-type override
 * flag) and converts it to and from the Element tree used for storage. The Element constructor
 * reads each part from the settings property bag by key. GetElement writes the same keys back
 * under an element named Settings, so both sides depend on the shared key constants.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Applications.Sharepoint.Services
{
	#region ConfigSettings
	public class ConfigSettings
	{
		#region Construction
		/// <summary>
		/// Starts with empty mapping and rule lists but no ConfigData, which GetElement needs to be
		/// set.
		/// </summary>
		public ConfigSettings()
		{
            Mappings = new SpsMappingList();
            Rules = new SpsRuleList();
        }

        public ConfigSettings(Element settings)
		{
			// A null settings element leaves every property at its default, including null
			// Mappings and Rules.
			if ( settings != null )
			{
                Element configDataElement = (Element)settings.Properties[ConfigSettings.ELEMENTCONFIGDATA];
                ConfigData    = new SpsConfig( configDataElement );
                // Convert.ToBoolean turns a null value into false.
                IsOverrideDocType = Convert.ToBoolean(settings.Properties[ConfigSettings.OPTIONOVERRIDE]);

                ElementList mappingsElementlist = (ElementList)settings.Properties[ConfigSettings.ELEMENTLISTMAPPINGS];
                Mappings       = new SpsMappingList( mappingsElementlist );
				
                ElementList ruleElementlist = (ElementList)settings.Properties[ConfigSettings.ELEMENTLISTRULES];
                Rules          = new SpsRuleList( ruleElementlist );
			}
		}
		#endregion

		public Element GetElement()
		{
            PropertyBag pb = new PropertyBag();
			pb[ConfigSettings.ELEMENTCONFIGDATA] = ConfigData.GetElement();
            pb[ConfigSettings.OPTIONOVERRIDE] = IsOverrideDocType;
            // Null lists are left out of the property bag instead of being written.
            if ( Mappings != null )
			{
				pb[ConfigSettings.ELEMENTLISTMAPPINGS] = Mappings.GetElementList();
			}
			if ( Rules != null )
			{
				pb[ConfigSettings.ELEMENTLISTRULES] = Rules.GetElementList();
			}
			return new Element( ConfigSettings.ELEMENTLISTSETTINGS, pb );
		}

		#region Properties
		public SpsConfig ConfigData
		{
			get { return _configData; }
			set { _configData = value; }
		}

		public SpsMappingList Mappings
		{
			get { return _mappings; }
			set { _mappings = value; }
		}

        public SpsRuleList Rules
		{
			get { return _rules; }
			set { _rules = value; }
		}

		/// <summary>
		/// Determines if the ArchiveDoc should except content typer and archive as the specified type.
		/// </summary>
		public bool IsOverrideDocType
		{
			get { return _overrideDocType; }
			set { _overrideDocType = value; }
		}

		/// <summary>
		/// Neither read by the Element constructor nor written by GetElement, so its value does not
		/// survive a round trip through an Element.
		/// </summary>
		public long LastVersionNumber
		{
			get { return _lastVersionNbr; }
			set { _lastVersionNbr = value; }
		}
        #endregion

        #region Private Members
        private SpsConfig	 _configData = null;
		private SpsMappingList _mappings = null;
		private SpsRuleList  _rules = null;
		private bool _overrideDocType = false;
		private long _lastVersionNbr;

		private const string KEYTYPENUM = "KeyTypeNum";
		private const string SPSFIELDID = "SpsFieldID";
        private const string ELEMENTLISTSETTINGS = "Settings";
        private const string ELEMENTLISTMAPPINGS = "Mappings";
        private const string ELEMENTLISTRULES = "Rules";
        private const string ELEMENTCONFIGDATA = "ConfigData";
        private const string OPTIONOVERRIDE = "OverrideDocType";
        #endregion
    }
    #endregion
}
