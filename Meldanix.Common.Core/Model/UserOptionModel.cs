/*
 * Holds one of a user's options: its name, category, data type, the three typed value slots, the
 * flags IsReadOnly, IsDefault and IsFromPolicy, and a list of property models, all kept in a
 * backing element. Value reads only the slot that DataType selects, so a caller must fill the slot
 * that matches the data type.
 */
namespace Meldanix.Common.Core.Model
{
    public class UserOptionModel : ModelBase
    {
        /// <summary>
        /// Starts with an empty property list, which callers fill with AddRange and Add.
        /// </summary>
        public UserOptionModel()
        {
            // The list object itself is stored, so the Properties getter returns this same
            // instance and items added to it stay with the model.
            Properties = new ModelListBase<UserOptionPropertyModel>();
        }
        /// <summary>
        /// Reads null if set to null, as a missing or null value reads as the type's default.
        /// </summary>
        public ModelListBase<UserOptionPropertyModel> Properties
        {
            get { return GetValue<ModelListBase<UserOptionPropertyModel>>("Properties"); }
            set { SetValue("Properties", value); }
        }
        public long UserId
        {
            get { return GetValue<long>("UserId"); }
            set { SetValue("UserId", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes DataType
        {
            get { return GetValue<Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes>("DataType"); }
            set { SetValue("DataType", value); }
        }
        public string Category
        {
            get { return GetValue<string>("Category"); }
            set { SetValue("Category", value); }
        }
        public string LocalizeConstant
        {
            get { return GetValue<string>("LocalizeConstant"); }
            set { SetValue("LocalizeConstant", value); }
        }
        public bool IsReadOnly
        {
            get { return GetValue<bool>("IsReadOnly"); }
            set { SetValue("IsReadOnly", value); }
        }
        public string CharOption
        {
            get { return GetValue<string>("CharOption"); }
            set { SetValue("CharOption", value); }
        }
        public System.DateTime DateOption
        {
            get { return GetValue<System.DateTime>("DateOption"); }
            set { SetValue("DateOption", value); }
        }
        public long IntOption
        {
            get { return GetValue<long>("IntOption"); }
            set { SetValue("IntOption", value); }
        }
        public bool IsDefault
        {
            get { return GetValue<bool>("IsDefault"); }
            set { SetValue("IsDefault", value); }
        }
        public bool IsFromPolicy
        {
            get { return GetValue<bool>("IsFromPolicy"); }
            set { SetValue("IsFromPolicy", value); }
        }

        /// <summary>
        /// The option's value by its data type: a boolean (the integer option not 0), the text,
        /// the date, or the integer.
        /// </summary>
        public object Value
        {
            get
            {
                // An unset DataType reads as the enum's default value, so the branch taken then is
                // the one for that value.
                switch (DataType)
                {
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.BooleanType:
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.Boolean:
                        // Booleans live in IntOption: IntOption 0 gives false, and 1 or any other
                        // value, such as 5, gives true.
                        return IntOption != 0;
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.CharType:
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.Char:
                        return CharOption;
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.EpochDateType:
                    case Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes.DateTime:
                        // DateOption reads DateTime.MinValue when unset.
                        return DateOption;
                    default:
                        // Any other data type returns the integer as a boxed long, 0 when unset.
                        return IntOption;
                }
            }
        }
    }
}
