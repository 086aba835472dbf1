/*
 * Holds one chart metadata field's settings as named values in the base model, each read and
 * written through GetValue and SetValue under the property's own name. One constructor fills the
 * model from an element a client sent, another from nine separate values, and a third leaves it
 * empty. ExtensionFlags is computed rather than stored: each time it is read, it combines five of
 * the bool properties into one flags value.
 */
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// One chart metadata field as the assigning authority initializer task shows and saves it:
    /// its keyword types, default assigning authority (HL7 root) and the flags of its extension
    /// row, among them whether the task initializes the field.
    /// </summary>
    public class ChartMetaDataModel : ModelBase
    {
        /// <summary>
        /// Leaves every value unset, so that it can be filled through the setters.
        /// </summary>
        public ChartMetaDataModel()
        {
        }

        /// <summary>
        /// The getters read from the element handed to the base model; nothing is checked here.
        /// </summary>
        public ChartMetaDataModel(Element element)
            : base(element)
        {
        }

        /// <summary>
        /// Sets nine of the ten stored values; ProcessFieldInitialization stays unset, so set it
        /// afterwards if ExtensionFlags should carry that flag.
        /// </summary>
        public ChartMetaDataModel(long fieldID, string name, long keywordTypeID, long assigningAuthorityKeywordTypeID,
            string defaultAssigningAuthority, bool usesAssigningAuthority, bool validationHasPassed,
            bool defaultValueLocked, bool defaultValueAutoset)
        {
            FieldID = fieldID;
            Name = name;
            KeywordTypeID = keywordTypeID;
            AssigningAuthorityKeywordTypeID = assigningAuthorityKeywordTypeID;
            DefaultAssigningAuthority = defaultAssigningAuthority;
            UsesAssigningAuthority = usesAssigningAuthority;
            ValidationHasPassed = validationHasPassed;
            DefaultValueLocked = defaultValueLocked;
            DefaultValueAutoset = defaultValueAutoset;
        }

        /// <summary>
        /// Keys such as FieldID are the names the values are stored and sent under, so a client
        /// element must use the same spelling.
        /// </summary>
        public long FieldID
        {
            get { return GetValue<long>("FieldID"); }
            set { SetValue("FieldID", value); }
        }

        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }

        /// <summary>The name the task's settings report lists the field under.</summary>
        public string ReportName
        {
            // A read-only alias of Name with no stored value of its own.
            get { return Name; }
        }

        public long KeywordTypeID
        {
            get { return GetValue<long>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        public long AssigningAuthorityKeywordTypeID
        {
            get { return GetValue<long>("AssigningAuthorityKeywordTypeID"); }
            set { SetValue("AssigningAuthorityKeywordTypeID", value); }
        }

        public string DefaultAssigningAuthority
        {
            get { return GetValue<string>("DefaultAssigningAuthority"); }
            set { SetValue("DefaultAssigningAuthority", value); }
        }

        public bool UsesAssigningAuthority
        {
            get { return GetValue<bool>("UsesAssigningAuthority"); }
            set { SetValue("UsesAssigningAuthority", value); }
        }

        public bool ValidationHasPassed
        {
            get { return GetValue<bool>("ValidationHasPassed"); }
            set { SetValue("ValidationHasPassed", value); }
        }

        public bool DefaultValueLocked
        {
            get { return GetValue<bool>("DefaultValueLocked"); }
            set { SetValue("DefaultValueLocked", value); }
        }

        public bool DefaultValueAutoset
        {
            get { return GetValue<bool>("DefaultValueAutoset"); }
            set { SetValue("DefaultValueAutoset", value); }
        }

        /// <summary>True when the task is to initialize the field's assigning authority.</summary>
        public bool ProcessFieldInitialization
        {
            get { return GetValue<bool>("ProcessFieldInitialization"); }
            set { SetValue("ProcessFieldInitialization", value); }
        }

        /// <summary>The flags of the field's extension row (chartmetadataext.flags) as set here.</summary>
        public long ExtensionFlags
        {
            get
            {
                // Starts from no flags and ORs in one flag for each true bool; for example, with
                // UsesAssigningAuthority and ValidationHasPassed true and the rest false, the
                // result is HasAssigningAuthority | ValidationHasPassed.
                ChartMetaDataExtensionFlagTypes flags = 0;
                if (UsesAssigningAuthority)
                {
                    flags |= ChartMetaDataExtensionFlagTypes.HasAssigningAuthority;
                }
                if (DefaultValueLocked)
                {
                    flags |= ChartMetaDataExtensionFlagTypes.LockAssigningAuthorityValue;
                }
                if (ProcessFieldInitialization)
                {
                    flags |= ChartMetaDataExtensionFlagTypes.ProcessFieldInitialization;
                }
                if (DefaultValueAutoset)
                {
                    flags |= ChartMetaDataExtensionFlagTypes.IsAssigningAuthorityAutoset;
                }
                if (ValidationHasPassed)
                {
                    flags |= ChartMetaDataExtensionFlagTypes.ValidationHasPassed;
                }
                // Returned as a long; there is no setter, so the flags change only through the
                // five bool properties.
                return (long)flags;
            }
        }
    }
}
