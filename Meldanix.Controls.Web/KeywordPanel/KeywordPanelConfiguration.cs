using System;
using System.Linq;
using System.Web.Script.Serialization;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.KeywordPanel
{
    /// <summary>
    /// A container for keyword panel configuration settings.
    /// </summary>
    public class KeywordPanelConfiguration
    {
        #region Constructor

        /// <summary>
        /// Create a new instance of the keyword panel configuration.
        /// </summary>
        public KeywordPanelConfiguration()
        {
            // These values come from the shared web client configuration at construction time, so
            // changing WebClientConfig afterwards does not alter an existing instance.
            VirtualRoot = WebClientConfig.Instance.VirtualRoot;
            StylePath = WebClientConfig.Instance.ImagePath;
            IconPath = WebClientConfig.Instance.IconPath;
            // Assigning through the ViewType setter normalises the raw setting, so anything other
            // than "button" (any case) is stored as "flat". A missing setting is passed as "flat",
            // because the setter calls Equals on the value.
            ViewType = WebClientConfig.Instance["KeywordPanelViewType"] ?? "flat";
            DropdownTypeaheadCharMinimum = WebClientConfig.Instance["KeywordDropdownTypeaheadCharacterMinimum"];

            // The handler path is built from the virtual root captured above, so it is set after
            // VirtualRoot and does not follow later changes to VirtualRoot.
            KeywordHandler = string.Format("{0}/KeywordHandler.ashx", VirtualRoot);
            // These two default to true, while every other bool defaults to false until a mode or
            // caller sets it.
            DisplayNoKeywordsWarning = true;
            EnableInputs = true;
        }

        #endregion

        #region Configuration Settings

        /// <summary>
        /// Gets or sets the style path for the keyword panel.
        /// </summary>
        public string StylePath { get; set; }

        /// <summary>
        /// Gets or sets the path to the keyword panel icons.
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// Stays null until the setter runs; the getter treats null as not yet set and falls back
        /// to configuration.
        /// </summary>
        private string _viewType = null;

        /// <summary>
        /// Gets or sets the view type for the keyword panel.
        /// </summary>
        public string ViewType
        {
            get
            {
                // This lazy fallback matters for instances built without the constructor's
                // assignment, such as by deserialization when the JSON omits ViewType.
                if (_viewType == null)
                {
                    if (String.IsNullOrEmpty(WebClientConfig.Instance["KeywordPanelViewType"]))
                    {
                        // The value goes through the setter rather than the field, so the same
                        // "button" or "flat" normalisation applies to the fallback.
                        ViewType = "flat";
                    }
                    else
                    {
                        ViewType = WebClientConfig.Instance["KeywordPanelViewType"];
                    }                  
                }
                return _viewType;
            }
            set
            {
                // Only "button" is kept; any other string, including an empty one, becomes "flat".
                // A null value throws NullReferenceException.
                if (value.Equals("button", StringComparison.InvariantCultureIgnoreCase))
                {
                    _viewType = "button";
                }
                else
                {
                    _viewType = "flat";
                }
            }
        }

        /// <summary>
        /// Gets or sets the virtual root for the client web URL.  This is used to
        /// build paths when making AJAX calls.
        /// </summary>
        public string VirtualRoot { get; set; }

        /// <summary>
        /// Gets or sets the path to the KeywordHandler, which is used for AJAX
        /// calls to the Web Server.
        /// </summary>
        public string KeywordHandler { get; set; }

        /// <summary>
        /// Gets or sets whether locking is enabled in the UI for metadata fields.
        /// </summary>
        public bool AllowLocking { get; set; }

        /// <summary>
        /// Gets or sets whether to display all keywords or just required keywords.
        /// </summary>
        public bool AllKeywords { get; set; }

        /// <summary>
        /// Gets or sets whether autofill keysets are enabled.
        /// </summary>
        public bool AutofillKeysets { get; set; }

        /// <summary>
        /// Gets or sets whether boolean operators are enabled for metadata fields.
        /// </summary>
        public bool BoolOps { get; set; }

        /// <summary>
        /// Gets or sets whether duplicate entry warnings are enabled.
        /// </summary>
        public bool DisableDuplicate { get; set; }

        /// <summary>
        /// Gets or sets whether invisible keywords are displayed.
        /// </summary>
        public bool DisplayInvisibleKeywords { get; set; }

        /// <summary>
        /// Gets or sets whether text boxes for metadata fields are enabled.
        /// </summary>
        public bool EnableInputs { get; set; }

        /// <summary>
        /// Gets or sets whether the equals operator is the only operator allowed.
        /// </summary>
        public bool EqualsOnly { get; set; }

        /// <summary>
        /// Gets or sets whether custom queries are supported.
        /// </summary>
        public bool ForCustomQuery { get; set; }

        /// <summary>
        /// Gets or sets whether the keyword panel is in an indexing workspace.
        /// </summary>
        public bool ForIndexing { get; set; }

        /// <summary>
        /// Gets or sets whether the keyword panel is in a retrieval workspace.
        /// </summary>
        public bool ForRetrieval { get; set; }

        /// <summary>
        /// Gets or sets whether metadata field drop downs are hidden.
        /// </summary>
        public bool HideDropDown { get; set; }

        /// <summary>
        /// Gets or sets whether indexing limits are enabled.
        /// </summary>
        public bool IndexingLimits { get; set; }

        /// <summary>
        /// Gets or sets whether logic operators are supported.
        /// </summary>
        public bool LogicOps { get; set; }

        /// <summary>
        /// Gets or sets whether null operators are supported.
        /// </summary>
        public bool NullOps { get; set; }

        /// <summary>
        /// Gets or sets the JavaScript function to call when to load the keyset panel after an error.
        /// </summary>
        public string OnError { get; set; }

        /// <summary>
        /// Gets or sets the JavaScript function to call to load the keyword panel.
        /// </summary>
        public string OnFocus { get; set; }

        /// <summary>
        /// Gets or sets a secondary document id.
        /// </summary>
        public Int64 SecondaryIndexDocID { get; set; }

        /// <summary>
        /// Gets or sets whether a date field drop-down is displayed.
        /// </summary>
        public bool ShowCalendar { get; set; }

        /// <summary>
        /// Gets or sets whether to display a workview keyset.
        /// </summary>
        public bool WorkView { get; set; }

        /// <summary>
        /// Gets or sets whether to automatically show MIKGS when they are about to be displayed.
        /// </summary>
        public bool AutoShowMIKGs { get; set; }

        /// <summary>
        /// Gets or sets whether to check all required keywords are in MIKG keysets.
        /// </summary>
        public bool CheckAllRequiredKeywordsInMIKG { get; set; }

        /// <summary>
        /// Gets or sets whether to prevent leading wildcards in keyword values.
        /// </summary>
        public bool PreventLeadingWildcards { get; set; }

        /// <summary>
        /// Gets or sets whether to prevent trailing wildcards in keyword values.
        /// </summary>
        public bool PreventTrailingWildcards { get; set; }

        /// <summary>
        /// Gets or sets whether to display keywords in MIKG fields.
        /// </summary>
        public bool DisplayMikgValue { get; set; }

        /// <summary>
        /// Gets or sets whether no keyword warning is shown to user.
        /// </summary>
        public bool DisplayNoKeywordsWarning { get; set; }

        /// <summary>
        /// Gets or sets the date format.
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        /// Gets or sets the date time format.
        /// </summary>
        public string DateTimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the dropdown type ahead char minimum num.
        /// </summary>
        public string DropdownTypeaheadCharMinimum { get; set; }

        /// <summary>
        /// Gets or sets the encrypted security token.
        /// </summary>
        public string SecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the encrypted workflow user interface key.
        /// </summary>
        public string WFUserInterfaceKey { get; set; }
        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the configuration object to a JSON string.
        /// </summary>
        /// <param name="config">The configuration object to serialize.</param>
        /// <returns>The serialized configuration in a string.</returns>
        public static string SerializeConfiguration(KeywordPanelConfiguration config)
        {
            // The resolver allows only KeywordPanelConfiguration, so the JSON carries a type id
            // equal to its full name. Serializing any other typed object that needs an id throws
            // InvalidOperationException.
            CustomTypeResolver ctr = new CustomTypeResolver(typeof(KeywordPanelConfiguration));
            JavaScriptSerializer jss = new JavaScriptSerializer(ctr);
            return jss.Serialize(config);
        }

        /// <summary>
        /// Deserializes a JSON string to a configuration object.
        /// </summary>
        /// <param name="serializedData">A string containing the serialized configuration data.</param>
        /// <returns>A KeywordPanelConfiguration object deserialized from the data.</returns>
        public static KeywordPanelConfiguration DeserializeConfiguration(string serializedData)
        {
            // A type id in the incoming JSON that is not this class's full name makes ResolveType
            // throw ArgumentException, so the payload cannot choose another type to build.
            CustomTypeResolver ctr = new CustomTypeResolver(typeof(KeywordPanelConfiguration));
            JavaScriptSerializer jss = new JavaScriptSerializer(ctr);
            return jss.Deserialize<KeywordPanelConfiguration>(serializedData);
        }

        #endregion
    }

    /// <summary>
    /// Resolves the types for the serialization of keyword panel configuration.
    /// </summary>
    public class CustomTypeResolver : JavaScriptTypeResolver
    {
        /// <summary>
        /// Fixed once at construction; this list is the full set of types that may be written or
        /// read by name.
        /// </summary>
        private readonly Type[] _allowedTypes;

        /// <summary>
        /// Creates a new instance of the CustomTypeResolver.
        /// </summary>
        /// <param name="allowedTypes">Any types that should be resolved.</param>
        public CustomTypeResolver(params Type[] allowedTypes)
        {
            if (allowedTypes == null)
            {
                throw new ArgumentNullException("allowedTypes");
            }
            // The array is copied so that a caller changing its own array afterwards cannot widen
            // or narrow the allowed types.
            _allowedTypes = (Type[])allowedTypes.Clone();
        }

        /// <summary>
        /// Resolves the have a given ID to a serializable type.
        /// </summary>
        public override Type ResolveType(string id)
        {
            // Matching is exact and case-sensitive against Type.FullName; the lookup is a linear
            // scan, which suits the short list this resolver is given.
            foreach (Type type in _allowedTypes)
            {
                if (type.FullName == id)
                {
                    return type;
                }
            }
            // An unknown id fails loudly instead of returning null, so deserialization stops
            // rather than falling back to an unchecked type.
            throw new ArgumentException("Unknown type: " + id, "id");
        }

        /// <summary>
        /// Resolves the serializable types to a type identifier.
        /// </summary>
        public override string ResolveTypeId(Type type)
        {
            // Uses reference equality on Type, so a derived or base type of an allowed type is
            // rejected.
            if (_allowedTypes.Contains(type))
            {
                return type.FullName;
            }
            else
            {
                throw new InvalidOperationException("Cannot serialize an object of type " + type);
            }
        }
    }
}
