/*
 * Holds one option of a user option policy: its name, category, data type, typed values, flags and
 * a list of property models, all as properties of a backing element created by the parameterless
 * constructor. The list is stored as an object, not as an element list, so reading Properties
 * gives back the very list that was set.
 */
namespace Meldanix.Common.Core.Model
{
    public class PolicyOptionModel : ModelBase
    {
        /// <summary>
        /// Starts with an empty property list, which callers fill with AddRange and Add.
        /// </summary>
        public PolicyOptionModel()
        {
            // Without this, Properties would read null, since a missing value comes back as the
            // type's default.
            Properties = new ModelListBase<PolicyOptionPropertyModel>();
        }
        public string CharOption
        {
            get { return GetValue<string>("CharOption"); }
            set { SetValue("CharOption", value); }
        }
        public Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes DataType
        {
            get { return GetValue<Meldanix.Common.Core.Canvas.CanvasUserOptionDataTypes>("DataType"); }
            set { SetValue("DataType", value); }
        }
        /// <summary>
        /// Reads DateTime.MinValue until set.
        /// </summary>
        public System.DateTime DateOption
        {
            get { return GetValue<System.DateTime>("DateOption"); }
            set { SetValue("DateOption", value); }
        }
        public string Description
        {
            get { return GetValue<string>("Description"); }
            set { SetValue("Description", value); }
        }
        /// <summary>
        /// Flags may combine bits, and ReadOnlyOption is the value 1, so test it with a mask, since
        /// any other set bit would make an equality check fail.
        /// </summary>
        public Meldanix.Common.Core.Model.UserOption.PolicyOptionFlags Flags
        {
            get { return GetValue<Meldanix.Common.Core.Model.UserOption.PolicyOptionFlags>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public long IntOption
        {
            get { return GetValue<long>("IntOption"); }
            set { SetValue("IntOption", value); }
        }
        public bool IsConfigured
        {
            get { return GetValue<bool>("IsConfigured"); }
            set { SetValue("IsConfigured", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public long PolicyId
        {
            get { return GetValue<long>("PolicyId"); }
            set { SetValue("PolicyId", value); }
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
        public string PolicyName
        {
            get { return GetValue<string>("PolicyName"); }
            set { SetValue("PolicyName", value); }
        }
        /// <summary>
        /// Setting null stores null, after which the getter returns null rather than an empty list.
        /// </summary>
        public ModelListBase<PolicyOptionPropertyModel> Properties
        {
            get { return GetValue<ModelListBase<PolicyOptionPropertyModel>>("Properties"); }
            set { SetValue("Properties", value); }
        }
    }
}
