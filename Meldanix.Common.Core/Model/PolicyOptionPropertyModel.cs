/*
 * Holds one named property of a policy's option: the policy id, option name, property name and its
 * string value, as properties of the backing element.
 */
namespace Meldanix.Common.Core.Model
{
    /// <summary>
    /// One named property of an option as a user option policy sets it.
    /// </summary>
    public class PolicyOptionPropertyModel : ModelBase
    {
        /// <summary>
        /// Starts from a new empty element, where PolicyId reads 0 and the names read null.
        /// </summary>
        public PolicyOptionPropertyModel()
        {
        }
        /// <summary>
        /// Wraps e, so values set through this model change e itself.
        /// </summary>
        public PolicyOptionPropertyModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public long PolicyId
        {
            get { return GetValue<long>("PolicyId"); }
            set { SetValue("PolicyId", value); }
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
