/*
 * MappingInfo describes one mapping row: which agenda item column or form field it fills
 * (AgItemColumn, or an attached BackingUnityFormField), where its value comes from (Type), and the
 * ItemID and Value for that source. Each row also carries three property-name strings, taken from
 * the constants declared here. The static PropertyNames dictionary pairs most fixed legacy columns
 * with such a triple. Display properties turn the column and source into localized strings for
 * binding, and the Type and Value setters raise PropertyChanged so those bindings refresh.
 * FieldItemType classifies a row as a legacy, ad hoc or Unity field from AgItemColumn and from
 * whether a form field is attached.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem {
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Class for binding mapping info.
    /// </summary>
    public class MappingInfo : INotifyPropertyChanged {

        /// <summary>
        /// Enum for agenda item column mapping for the legacy form.
        /// </summary>
        public enum enumAgendaItemCol {
            /// <summary>
            /// Values are explicit and out of declaration order, and they are cast to long for
            /// PropertyNames keys and for AgItemColumn comparisons, so renumbering changes which
            /// rows match. ConfidentialAttachment (16) is the largest value, and FieldItemType
            /// treats any AgItemColumn above it as an ad hoc field, so a new member given a larger
            /// value would be classified that way.
            /// </summary>
            None = 0,
            ItemType = 1,
            ItemID = 5,
            MeetingType = 4,
            ItemTitle = 6,
            Description = 2,
            Action = 3,
            Status = 7,
            Submitter = 8,
            ClosedSession = 9,
            AgItemClosedSessionFlag = 10,
            AttachmentClosedSessionFlag = 11,
            Minutes = 12,
            TargetMeeting = 13,
            AMNumber = 14,
            /// <summary>
            /// No switch or PropertyNames entry in this class handles NextEnumAvailable. A row with
            /// AgItemColumn 15 therefore shows _name in AdItemTypeDisplayString, and because 15 is
            /// not above 16 it is still reported as a legacy or Unity field.
            /// </summary>
            NextEnumAvailable = 15,
            ConfidentialAttachment = 16
        };

        /// <summary>
        /// Enum for mapping sources -- where an agenda item is mapping from.
        /// </summary>
        public enum enumMapTo {
            /// <summary>
            /// MakeDisplayStringFromGetFromOption maps Invalid, and any value cast from an
            /// undefined number, to an empty display string.
            /// </summary>
            Invalid,
            Const,
            KeywordType,
            Property,
            Field,
            DocumentType
        };

        /// <summary>
        /// Enum for field mapping sources -- are you mapping from a legacy agenda column, a custom column, or 
        /// a new unity form field.
        /// </summary>
        public enum enumFieldItemType {
            /// <summary>
            /// FieldItemType computes this value on each read; no member here stores it.
            /// </summary>
            LegacyField,
            LegacyAdHocField,
            UnityField
        };

        /// <summary>
        /// KeyConfigurationParameters.FormType uses this enum, with UnityForm as 0 and LegacyForm
        /// as 1 by implicit numbering.
        /// </summary>
        public enum AMFormTypeEnum {
            UnityForm,
            LegacyForm
        };

        /// <summary>
        /// Holder class for GetFrom, KeywordType and Value names.
        /// </summary>
        public class ThreePropertyNames {
            /// <summary>
            /// The fields are public and mutable, so any holder of an instance can change it,
            /// including the shared instances inside PropertyNames.
            /// </summary>
            public string getFromProperty;
            public string keyTypeProperty;
            public string valueProperty;

            /// <summary>
            /// The arguments are stored as given, in the order GetFrom, KeyType, Value, with no
            /// null or empty check.
            /// </summary>
            public ThreePropertyNames( string from, string keytype, string value ) {
                this.getFromProperty = from;
                this.keyTypeProperty = keytype;
                this.valueProperty = value;
            }
        };

        //constants for the mappings
        public const string AMGetItemTypeFrom = "GetAgendaItemTypeFrom";
        /// <summary>
        /// The constants come in triples of GetFrom, KeyType and Value names, the same order that
        /// ThreePropertyNames and the constructors take them.
        /// </summary>
        public const string AMItemTypeKeyType = "AgendaItemTypeKeyTypeID";
        public const string AMItemTypeValue = "AgendaItemTypeValue";

        public const string AMGetItemIDFrom = "GetAgendaItemNumFrom";
        public const string AMItemIDKeyType = "AgendaItemNumKeyTypeID";
        public const string AMItemIDValue = "AgendaItemNumValue";

        public const string AMGetMeetingTypeFrom = "GetMeetingTypeFrom";
        public const string AMMeetingTypeKeyType = "MeetingTypeKeyTypeID";
        public const string AMMeetingTypeValue = "MeetingTypeValue";

        public const string AMGetItemTitleFrom = "GetItemTitleFrom";
        public const string AMItemTitleKeyType = "ItemTitleKeyTypeID";
        public const string AMItemTitleValue = "ItemTitleValue";

        public const string AMGetRecActionFrom = "GetRecActionFrom";
        public const string AMRecActionKeyType = "RecActionKeyTypeID";
        public const string AMRecActionValue = "RecActionValue";

        public const string AMGetClosedSessionFrom = "GetClosedSessionFrom";
        public const string AMClosedSessionKeyType = "ClosedSessionKeyTypeID";
        public const string AMClosedSessionValue = "ClosedSessionValue";

        /// <summary>
        /// Description has a triple here but no entry in PropertyNames, and neither does the
        /// RecAction triple above for the Action column.
        /// </summary>
        public const string AMGetDescriptionFrom = "GetDescriptionFrom";
        public const string AMDescriptionKeyType = "DescriptionKeyTypeID";
        public const string AMDescriptionValue = "DescriptionValue";

        public const string AMGetMinutesFrom = "GetMinutesFrom";
        public const string AMMinutesKeyType = "MinutesKeyTypeID";
        public const string AMMinutesValue = "MinutesValue";

        public const string AMGetStatusFrom = "GetStatusFrom";
        public const string AMStatusKeyType = "StatusKeyTypeID";
        public const string AMStatusValue = "StatusValue";

        public const string AMGetSubmitterFrom = "GetSubmitterFrom";
        public const string AMSubmitterKeyType = "SubmitterKeyTypeID";
        public const string AMSubmitterValue = "SubmitterValue";

        public const string AMGetTargetMeetingFrom = "GetTargetMeetingFrom";
        public const string AMTargetMeetingKeyType = "TargetMeetingKeyTypeID";
        public const string AMTargetMeetingValue = "TargetMeetingValue";

        public const string AMGetAMNumberFrom = "GetAMNumberFrom";
        public const string AMAMNumberKeyType = "AMNumberKeyTypeID";
        public const string AMAMNumberValue = "AMNumberValue";

        public const string AMGetAgItemClosedSessionFrom = "GetAIClosedSessionFlagFrom";
        public const string AMAgItemClosedSessionKeyType = "AIClosedSessionFlagKeyTypeID";
        public const string AMAgItemClosedSessionValue = "AIClosedSessionFlagValue";

        public const string AMGetAttachmentClosedSessionFrom = "GetAttachmentClosedSessionFlagFrom";
        public const string AMAttachmentClosedSessionKeyType = "AttachmentClosedSessionFlagKeyTypeID";
        public const string AMAttachmentClosedSessionValue = "AttachmentClosedSessionFlagValue";

        /// <summary>
        /// The ad hoc triple has no PropertyNames entry, because ad hoc columns have no enum key;
        /// ad hoc rows get these names through the constructor arguments instead.
        /// </summary>
        public const string AMGetAdHocFieldFrom = "GetAdHocFieldFrom";
        public const string AMAdHocFieldKeyType = "AdHocFieldKeyTypeID";
        public const string AMAdHocFieldValue = "AdHocFieldValue";

        public const string AMGetConfidentialAttachmentFrom = "GetConfidentialAttachmentFrom";
        public const string AMConfidentialAttachmentKeyType = "AMConfidentialAttachmentKeyTypeID";
        public const string AMConfidentialAttachmentValue = "AMConfidentialAttachmentValue";

        public const string AMItemOrderKeyType = "ItemOrderKeyType"; //used in the combobox but not the XML as a property.
        public const string AMStoreAgendaItemKeyType = "StoreAgendaItemKeyType"; //used in the combobox but not the XML as a property.
        public const string AMStoreAgendaItemProp = "StoreAgendaItemProp";
        public const string AMAttachOriginalDocument = "AttachOriginalDocument"; //used in the combobox but not the XML as a property.

        public const string AMFormType = "AgendaFormType";
        public const string AMFormId = "AgendaFormId";

        /// <summary>
        /// The Unity triples are also absent from PropertyNames, so Unity rows receive their three
        /// names through the first constructor.
        /// </summary>
        public const string AMUnityGetItemTypeFrom = "GetUnityAgendaItemTypeFrom";
        public const string AMUnityItemTypeKeyType = "UnityAgendaItemTypeKeyTypeID";
        public const string AMUnityItemTypeValue = "UnityAgendaItemTypeValue";

        public const string AMUnityGetMeetingTypeFrom = "GetUnityMeetingTypeFrom";
        public const string AMUnityMeetingTypeKeyType = "UnityMeetingTypeKeyTypeID";
        public const string AMUnityMeetingTypeValue = "UnityMeetingTypeValue";

        public const string AMUnityGetOwnerGroupFrom = "GetOwnerGroupFrom";
        public const string AMUnityOwnerGroupKeyType = "OwnerGroupKeyTypeID";
        public const string AMUnityOwnerGroupValue = "OwnerGroupValue";

        public const string AMUnityFieldFrom = "GetUnityFieldFrom";
        public const string AMUnityFieldKeyType = "UnityFieldKeyTypeID";
        public const string AMUnityFieldValue = "UnityFieldValue";

        // not to be confused with enumMapTo, this is a list of the types of data on the agenda item
        // that'll we eventually show in the passed dialog.
        // used to describe what they do so not to be confused with enumAgendaItemCol, which is really
        // only used for the legacy AM Form.
        private static Dictionary<long, ThreePropertyNames> _propertyNames;
        /// <summary>
        /// The dictionary is built on first access and cached in the static field. Every later read
        /// returns that same instance, so an entry added or changed by one caller is seen by all
        /// callers. It holds 13 entries; looking up Description, Action, None, NextEnumAvailable or
        /// an ad hoc column finds no entry, and the indexer throws KeyNotFoundException for those
        /// keys.
        /// </summary>
        public static Dictionary<long, ThreePropertyNames> PropertyNames {
            get {
                if ( _propertyNames == null ) {
                _propertyNames = new Dictionary<long, ThreePropertyNames> {
                    { (long)MappingInfo.enumAgendaItemCol.ItemType,                    new ThreePropertyNames( AMGetItemTypeFrom,                    AMItemTypeKeyType,                    AMItemTypeValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.ItemID,            new ThreePropertyNames( AMGetItemIDFrom,            AMItemIDKeyType,            AMItemIDValue            ) },
                    { (long)MappingInfo.enumAgendaItemCol.ItemTitle,                    new ThreePropertyNames( AMGetItemTitleFrom,                    AMItemTitleKeyType,                    AMItemTitleValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.MeetingType,                    new ThreePropertyNames( AMGetMeetingTypeFrom,                    AMMeetingTypeKeyType,                    AMMeetingTypeValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.ClosedSession,    new ThreePropertyNames( AMGetClosedSessionFrom,    AMClosedSessionKeyType,    AMClosedSessionValue    ) },
                    { (long)MappingInfo.enumAgendaItemCol.Minutes,                    new ThreePropertyNames( AMGetMinutesFrom,                    AMMinutesKeyType,                    AMMinutesValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.Status,                    new ThreePropertyNames( AMGetStatusFrom,                    AMStatusKeyType,                    AMStatusValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.Submitter,                    new ThreePropertyNames( AMGetSubmitterFrom,                    AMSubmitterKeyType,                    AMSubmitterValue                    ) },
                    { (long)MappingInfo.enumAgendaItemCol.AgItemClosedSessionFlag,    new ThreePropertyNames( AMGetAgItemClosedSessionFrom,    AMAgItemClosedSessionKeyType,    AMAgItemClosedSessionValue    ) },
                    { (long)MappingInfo.enumAgendaItemCol.AttachmentClosedSessionFlag, new ThreePropertyNames( AMGetAttachmentClosedSessionFrom, AMAttachmentClosedSessionKeyType, AMAttachmentClosedSessionValue ) },
                    { (long)MappingInfo.enumAgendaItemCol.TargetMeeting,                    new ThreePropertyNames( AMGetTargetMeetingFrom,                    AMTargetMeetingKeyType,                    AMTargetMeetingValue                ) },
                    { (long)MappingInfo.enumAgendaItemCol.AMNumber,                    new ThreePropertyNames( AMGetAMNumberFrom,                    AMAMNumberKeyType,                    AMAMNumberValue                        ) },
                    { (long)MappingInfo.enumAgendaItemCol.ConfidentialAttachment,    new ThreePropertyNames( AMGetConfidentialAttachmentFrom, AMConfidentialAttachmentKeyType, AMConfidentialAttachmentValue ) },
                    };
                }

                return _propertyNames;
            }
        }

        #region constructors
        /// <summary>
        /// Constructor helper for the mapping info.
        /// </summary>
        public MappingInfo( Meldanix.Configuration.Repository.Items.Helpers.UnityFormField unityFormField, enumMapTo type, Meldanix.Common.Core.Configuration.ItemID itemID, long id, string strVal,
                            string propGetFrom, string propKeyType, string propVal ) {
            // Because -1 is not above 16 and a backing field is attached below, FieldItemType
            // reports UnityField. Since -1 matches no switch case, AdItemTypeDisplayString falls
            // back to the field key stored in _name.
            this.AgItemColumn = -1; // Unity forms do not map to the AgendaItem Column enum, this is a dummy value.
            this._type = type;
            this.ItemID = itemID;
            this._num = id;
            this._value = strVal;
            // unityFormField is dereferenced without a null check, so a null argument throws
            // NullReferenceException here, before any later field is set.
            this._name = unityFormField.Key;
            // The form field's source parameter is translated into an AgendaItemFormFieldType.
            // This constructor, PopulateFromUnityFormField and the copy constructor are the only
            // places that set FieldSourceParameter.
            this.FieldSourceParameter = Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter( unityFormField.FieldSourceParameter );

            this.BackingUnityFormField = unityFormField;

            this.GetFromPropertypName = propGetFrom;
            this.KeyTypePropertypName = propKeyType;
            this.ValuePropertypName = propVal;
        }

        /// <summary>
        /// Constructor helper for the mapping info.
        /// </summary>
        public MappingInfo( enumAgendaItemCol col, MappingInfo.enumMapTo type, Meldanix.Common.Core.Configuration.ItemID itemID, long id, string strVal,
                            string propGetFrom, string propKeyType, string propVal ) { //base constructor.
            // No backing form field is set here, so FieldItemType reports LegacyField.
            this.AgItemColumn = (long)col;
            this._type = type;
            this.ItemID = itemID;
            this._num = id;
            this._value = strVal;
            // A fixed column shows its localized name, so the empty _name is only displayed when
            // col is None or NextEnumAvailable. FieldSourceParameter keeps its default value, and
            // IsRequired is false because no form field is attached.
            this._name = string.Empty;

            this.GetFromPropertypName = propGetFrom;
            this.KeyTypePropertypName = propKeyType;
            this.ValuePropertypName = propVal;
        }

        public MappingInfo( long col, string name, MappingInfo.enumMapTo type, Meldanix.Common.Core.Configuration.ItemID itemID, long id, string strVal,
                                    string propGetFrom, string propKeyType, string propVal ) { //adhoc constructor.
            // col is a raw number. For example, col 17 with name "Budget" matches no switch case,
            // so both display properties show "Budget" and FieldItemType reports LegacyAdHocField.
            // A col of 16 or lower would instead be read as a fixed legacy column.
            this.AgItemColumn = col;
            this._name = name;
            this._type = type;
            this.ItemID = itemID;
            this._num = id;
            this._value = strVal;

            this.GetFromPropertypName = propGetFrom;
            this.KeyTypePropertypName = propKeyType;
            this.ValuePropertypName = propVal;
        }

        public MappingInfo( MappingInfo other ) {
            // A null other throws on this first read. PropertyChanged subscribers are not copied,
            // and the copy shares the same BackingUnityFormField object as the source.
            this.AgItemColumn = other.AgItemColumn;
            this._name = other._name;
            this._type = other._type;
            this.ItemID = other.ItemID;
            this._num = other._num;
            this._value = other._value;

            this.GetFromPropertypName = other.GetFromPropertypName;
            this.KeyTypePropertypName = other.KeyTypePropertypName;
            this.ValuePropertypName = other.ValuePropertypName;
            this.FieldSourceParameter = other.FieldSourceParameter;
            this.BackingUnityFormField = other.BackingUnityFormField;
        }
        #endregion
        // this is used to map where the data for this field is coming from.
        // this is a holdout from when we can configure input to come from either keyword types or keyword string names.
        private MappingInfo.enumMapTo _type;
        /// <summary>
        /// The getter and setter work on _type, which every constructor sets.
        /// </summary>
        public MappingInfo.enumMapTo Type {
            get {
                return this._type;
            }
            set {
                // The setter raises PropertyChanged for MappingTypeDisplayString, the string
                // derived from _type, rather than for Type itself. It raises the event even when
                // the new value equals the old one.
                this._type = value;
                this.OnPropertyChanged( "MappingTypeDisplayString" );
            }
        }
    
        // This is the select agenda item column that is mapped to.
        public long AgItemColumn { get; set; }

        // this is used to set either the Keyword Id, the property name, or the field.
        public Meldanix.Common.Core.Configuration.ItemID ItemID { get; set; }

        //used in the binding to write a value to the "date type" field in the mapping.
        private string _value;
        public string Value {
            get {
                return this._value;
            }
            set {
                // The event fires on every set, including when the value is unchanged, and nothing
                // checks the value for null or empty.
                this._value = value;
                this.OnPropertyChanged( "Value" );
            }
        }

        //setter for the get from (auto set in creation.)
        public string GetFromPropertypName { get; set; }

        //setter for the keywordtype storage (auto set in creation).
        public string KeyTypePropertypName { get; set; }

        //setter for the value (auto set in creation.)
        public string ValuePropertypName { get; set; }

        //used in the binding.
        public string MappingTypeDisplayString {
            get {
                // The value is computed from _type on each read; it is refreshed in bindings only
                // because the Type setter raises this name.
                return MakeDisplayStringFromGetFromOption( _type );
            }
        }

        private long _num;

        //used in the binding.
        private string _name;
        /// <summary>
        /// Every enumAgendaItemCol member except None and NextEnumAvailable has a case here. For
        /// example, AgItemColumn 6 (ItemTitle) returns the STR_RC_AGENDA_ITEM_TITLE string, while
        /// -1 from a Unity row or 17 from an ad hoc row returns _name. Changing AgItemColumn raises
        /// no PropertyChanged, so a bound view of this value does not refresh.
        /// </summary>
        public string AdItemTypeDisplayString {
            get {
                switch ( AgItemColumn ) {
                    case (long)enumAgendaItemCol.ItemType:
                    case (long)enumAgendaItemCol.Description:
                    case (long)enumAgendaItemCol.Action:
                    case (long)enumAgendaItemCol.MeetingType:
                    case (long)enumAgendaItemCol.ItemID:
                    case (long)enumAgendaItemCol.ItemTitle:
                    case (long)enumAgendaItemCol.Status:
                    case (long)enumAgendaItemCol.Submitter:
                    case (long)enumAgendaItemCol.ClosedSession:
                    case (long)enumAgendaItemCol.AgItemClosedSessionFlag:
                    case (long)enumAgendaItemCol.AttachmentClosedSessionFlag:
                    case (long)enumAgendaItemCol.Minutes:
                    case (long)enumAgendaItemCol.TargetMeeting:
                    case (long)enumAgendaItemCol.AMNumber:
                    case (long)enumAgendaItemCol.ConfidentialAttachment:
                        return MakeDisplayStringFromAgendaItemType( AgItemColumn );
                    default:
                        return _name;
                }
            }
        }

        // this gets the name and prepends the star or the display string.  
        public string AdItemTypeDisplayStringWithStar {
            // The four fixed columns ItemType, ItemID, ItemTitle and MeetingType are always
            // starred. The other fixed columns never are, whatever IsRequired says. Only rows
            // outside the listed columns fall through to the IsRequired check.
            get {
                switch ( AgItemColumn ) {
                    case (long)enumAgendaItemCol.ItemType:
                    case (long)enumAgendaItemCol.ItemID:
                    case (long)enumAgendaItemCol.ItemTitle:
                    case (long)enumAgendaItemCol.MeetingType:
                        return "* " + MakeDisplayStringFromAgendaItemType( AgItemColumn );
                    case (long)enumAgendaItemCol.Description:
                    case (long)enumAgendaItemCol.Action:
                    case (long)enumAgendaItemCol.Status:
                    case (long)enumAgendaItemCol.Submitter:
                    case (long)enumAgendaItemCol.ClosedSession:
                    case (long)enumAgendaItemCol.AgItemClosedSessionFlag:
                    case (long)enumAgendaItemCol.AttachmentClosedSessionFlag:
                    case (long)enumAgendaItemCol.Minutes:
                    case (long)enumAgendaItemCol.TargetMeeting:
                    case (long)enumAgendaItemCol.AMNumber:
                    case (long)enumAgendaItemCol.ConfidentialAttachment:
                        return MakeDisplayStringFromAgendaItemType( AgItemColumn );
                }

                // IsRequired can be true only when a form field is attached. For example, a Unity
                // row with key "Budget" whose field is required shows "* Budget", and the same row
                // with an optional field shows "Budget".
                if ( IsRequired ) {
                    return $"* {_name}";
                } else { 
                    return _name;
                }
            }
        }

        // this is what string is used in the mapping type column.
        public static string MakeDisplayStringFromGetFromOption( MappingInfo.enumMapTo option ) {
            // Placing default together with Invalid gives any undefined enumMapTo value an empty
            // string instead of throwing. Each other case looks up a localized resource string by
            // key.
            switch ( option ) {
                default:
                case MappingInfo.enumMapTo.Invalid:
                    return string.Empty; //should be invalid.
                case MappingInfo.enumMapTo.Const:		// value from configured string.
                    return Localization.Strings.GetString( "STR_RC_CONSTANT_VALUE" );
                case MappingInfo.enumMapTo.Field:			// value is the named Field (Field Name)
                    return Localization.Strings.GetString( "STR_RC_EFORM_FIELD_NAME" );
                case MappingInfo.enumMapTo.KeywordType:		// value is the keyword type
                    return Localization.Strings.GetString( "STR_RC_KEYWORDTYPE" );
                case MappingInfo.enumMapTo.Property:		// value is the workflow data item value
                    return Localization.Strings.GetString( "STR_RC_WF_PROPERTY" );
                case MappingInfo.enumMapTo.DocumentType:// what doctype is being used.
                    return Localization.Strings.GetString( "STR_RC_WF_AGENDA_MAP_TO_OPTION_DOCUMENT_TYPE_TITLE" );
            }
        }

        //what string is placed in the item type column.
        public static string MakeDisplayStringFromAgendaItemType( long col ) {
            // None, NextEnumAvailable and any number outside the enum, such as -1 or an ad hoc
            // column, reach the default case and return an empty string. AdItemTypeDisplayString
            // never passes those values here.
            switch ( col ) {
                case (long)enumAgendaItemCol.ItemID:
                    return Localization.Strings.GetString( "STR_RC_AGENDA_ITEM_PRIM_KEY" );
                case (long)enumAgendaItemCol.ItemType:
                    return Localization.Strings.GetString( "STR_RC_AGENDA_ITEM_TYPE" );
                case (long)enumAgendaItemCol.MeetingType:
                    return Localization.Strings.GetString( "STR_RC_MEETING_TYPE" );
                case (long)enumAgendaItemCol.ItemTitle:
                    return Localization.Strings.GetString( "STR_RC_AGENDA_ITEM_TITLE" );
                case (long)enumAgendaItemCol.Description:
                    return Localization.Strings.GetString( "STR_RC_DESCRIPTION" );
                case (long)enumAgendaItemCol.Action:
                    return Localization.Strings.GetString( "STR_RC_RECOMMENDED_ACTION" );
                case (long)enumAgendaItemCol.Status:
                    return Localization.Strings.GetString( "STR_RC_STATUS" );
                case (long)enumAgendaItemCol.Submitter:
                    return Localization.Strings.GetString( "STR_RC_REQUESTOR" );
                case (long)enumAgendaItemCol.TargetMeeting:
                    return Localization.Strings.GetString( "STR_RC_TARGET_MEETING" );
                case (long)enumAgendaItemCol.AMNumber:
                    return Localization.Strings.GetString( "STR_RC_AGENDA_ITEM_LABEL" );
                case (long)enumAgendaItemCol.ClosedSession:
                    return Localization.Strings.GetString( "STR_RC_CLOSED_SESSION" );
                case (long)enumAgendaItemCol.AgItemClosedSessionFlag:
                    return Localization.Strings.GetString( "STR_RC_AGENDA_ITEM_CLOSED_SESSION_FLAG" );
                case (long)enumAgendaItemCol.AttachmentClosedSessionFlag:
                    return Localization.Strings.GetString( "STR_RC_ATTACHMENT_EXCLUDE_FROM_PACKET_FLAG" );
                case (long)enumAgendaItemCol.Minutes:
                    return Localization.Strings.GetString( "STR_RC_AM_MINUTES" );
                case (long)enumAgendaItemCol.ConfidentialAttachment:
                    return Localization.Strings.GetString( "STR_RC_WF_AGENDA_MARK_ATTACHMENT_CONFIDENTIAL" );
                case (long)enumAgendaItemCol.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A row without a form field returns an empty key, even an ad hoc row whose _name is set,
        /// so FieldKey and AdItemTypeDisplayString can differ.
        /// </summary>
        public string FieldKey {
            get {
                string key = string.Empty;

                if ( this.BackingUnityFormField != null ) {
                    key = this.BackingUnityFormField.Key;
                }

                return key;
            }
        }

        /// <summary>
        /// The private setter limits changes to the constructors and PopulateFromUnityFormField, so
        /// the value stays in step with the attached form field when it is set through those paths.
        /// </summary>
        public Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaItemFormFieldType FieldSourceParameter { get; private set; }
        
        /// <summary>
        /// Rows without a form field always report false. The value is read live from the attached
        /// field on each access.
        /// </summary>
        public bool IsRequired {
            get {
                bool required = false;

                if ( this.BackingUnityFormField != null ) {
                    required = this.BackingUnityFormField.IsRequired;
                }

                return required;
            }
        }

        /// <summary>
        /// The ad hoc check runs first. A row with AgItemColumn above 16 reports LegacyAdHocField
        /// even if a form field is attached. Otherwise the presence of BackingUnityFormField
        /// decides, so the Unity constructor's -1 yields UnityField.
        /// </summary>
        public enumFieldItemType FieldItemType {
            get {
                // there are 15 agenda item columns in the legacy AM Form.  Anything over 16 in the AgendaItemColumn Enum
                // is the AdHocField value.
                if ( this.AgItemColumn > (long)enumAgendaItemCol.ConfidentialAttachment ) {
                    return enumFieldItemType.LegacyAdHocField;
                } else if ( this.BackingUnityFormField == null ) {
                    return enumFieldItemType.LegacyField;
                } else {
                    return enumFieldItemType.UnityField;
                }
            }
        }

        /// <summary>
        /// Assigning this property directly leaves FieldSourceParameter and _name as they were;
        /// PopulateFromUnityFormField updates all three together.
        /// </summary>
        public Meldanix.Configuration.Repository.Items.Helpers.UnityFormField BackingUnityFormField { get; set; }

        /// <summary>
        /// AgItemColumn is not changed here, so a legacy row at column 16 or below becomes a
        /// UnityField row, but an ad hoc row still reports LegacyAdHocField. No PropertyChanged is
        /// raised, so bound display strings keep their old text until something else refreshes
        /// them.
        /// </summary>
        public void PopulateFromUnityFormField( Meldanix.Configuration.Repository.Items.Helpers.UnityFormField unityFormField ) {
            this.BackingUnityFormField = unityFormField;
            // A null unityFormField is stored first and then throws NullReferenceException here,
            // leaving BackingUnityFormField null and the other two members unchanged.
            this.FieldSourceParameter = Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaFormsUtility.GetAgendaItemFormFieldTypeFromFieldSourceParameter( unityFormField.FieldSourceParameter );
            this._name = unityFormField.Key;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged( string propertyName ) {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if ( handler != null ) {
                handler( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }
    }
}
