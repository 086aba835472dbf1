/*
 * Holds one named property of a user's option: the user id, option name, property name and string
 * value, as properties of the backing element.
 */
namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// One named property of a user's option, as the option models carry them.
    /// </summary>
    public class UserOptionPropertyModel : ModelBase
    {
        /// <summary>
        /// Starts from a new empty element; UserId reads 0 and the strings read null until set.
        /// </summary>
        public UserOptionPropertyModel()
        {
        }
        /// <summary>
        /// Wraps e, so setters here change e itself; a null e gives an empty element.
        /// </summary>
        public UserOptionPropertyModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long UserId
        {
            get { return GetValue<long>("UserId"); }
            set { SetValue("UserId", value); }
        }
        public string OptionName
        {
            get { return GetValue<string>("OptionName"); }
            set { SetValue("OptionName", value); }
        }
        public string PropertyName
        {
            get { return GetValue<string>("PropertyName"); }
            set { SetValue("PropertyName", value); }
        }
        public string PropertyValue
        {
            get { return GetValue<string>("PropertyValue"); }
            set { SetValue("PropertyValue", value); }
        }
    }
}
