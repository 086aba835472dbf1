/*
 * Base for on-ramps that turn their gateway options into message item properties.
 * GenerateMessageItemProperties builds a fresh list on each call. It adds the OnRampID entry, then
 * an OnRampName entry when Name is non-empty, then passes the same list to the subclass's
 * generateProperties so it can append its own entries. Each entry built here has Request usage and
 * sequence number 1.
 */
using Meldanix.Integrations.Server;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public abstract class EisOnRamp
    {
        #region Constants
        private const string OnRampID = "OnRampID";
        private const string OnRampName = "OnRampName";
        protected const long DefaultSequenceNum = 1;
        #endregion

        #region Constructors
        public EisOnRamp(EISGatewayOnRampOptions onRampOptions)
        {
            Guard.VerifyArgumentNotNull(onRampOptions, "OnRampOptions is null");

            OnRampOptions = onRampOptions;
        }
        #endregion

        public EISGatewayOnRampOptions OnRampOptions
        {
            get;
            private set;
        }

        public long OnRampOptionsID
        {
            get { return OnRampOptions.ID; }
        }
        /// <summary>
        /// Virtual so a subclass can supply a different name. GenerateMessageItemProperties reads
        /// the name through this property, so an override changes the OnRampName entry's value.
        /// </summary>
        virtual public string Name
        {
            get { return OnRampOptions.Name; }
        }

        /// <summary>
        /// Abstract method that is used to generate the specific MessageItemProperties for each on ramp type.  
        /// </summary>
        /// <param name="propertyList"></param>
        protected abstract void generateProperties(EisMessageItemProperties propertyList);

        /// <summary>
        /// Entry method used to retrieve Message Item Properties for the Eis On Ramp.  
        /// </summary>
        /// <returns></returns>
        public EisMessageItemProperties GenerateMessageItemProperties()
        {
            var msgItemPropertyList = new EisMessageItemProperties();

            //Add OnRampID property
            var onRampIdProperty = new EisMessageItemProperty();
            onRampIdProperty.PropertyName = EisOnRamp.OnRampID;
            // The ID is stored as text; for example, options ID 42 gives PropertyValue "42".
            onRampIdProperty.PropertyValue = OnRampOptions.ID.ToString();
            onRampIdProperty.PropertyType = EisMessageItemProperty.MessageItemPropertyType.OnRampProperty;
            onRampIdProperty.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
            onRampIdProperty.SequenceNum = DefaultSequenceNum;
            msgItemPropertyList.Add(onRampIdProperty);

            //Add the OnRampName Property
            if (!string.IsNullOrEmpty(Name))
            {
                // Skipped for a null or empty name, so the list then holds only the ID entry ahead
                // of the subclass's entries.
                var onRampNameProp = new EisMessageItemProperty();
                onRampNameProp.PropertyName = EisOnRamp.OnRampName;
                onRampNameProp.PropertyValue = Name;
                onRampNameProp.PropertyType = EisMessageItemProperty.MessageItemPropertyType.OnRampProperty;
                onRampNameProp.PropertyUsage = EisMessageItemProperty.MessageItemPropertyUsage.Request;
                onRampNameProp.SequenceNum = DefaultSequenceNum;
                msgItemPropertyList.Add(onRampNameProp);
            }

            //Add the custom properties defined through child classes
            generateProperties(msgItemPropertyList);

            // Subclass entries follow the built-in ones, so the ID entry is always first in the
            // returned list.
            return msgItemPropertyList;
        }

    }
}
