/*
 * Holds a user option policy: id, name, description, flags, priority and its options as a list of
 * PolicyOptionModel, kept in a backing element.
 */
namespace Meldanix.Common.Core.Model
{
    public class UserOptionPolicyModel : ModelBase
    {
        public string Description
        {
            get { return GetValue<string>("Description"); }
            set { SetValue("Description", value); }
        }
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public long Id
        {
            get { return GetValue<long>("Id"); }
            set { SetValue("Id", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        public long Priority
        {
            get { return GetValue<long>("Priority"); }
            set { SetValue("Priority", value); }
        }
        /// <summary>
        /// No constructor creates this list, so it reads null until set; the list object is stored
        /// as is and comes back as the same instance.
        /// </summary>
        public Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Model.PolicyOptionModel> UserOptions
        {
            get { return GetValue<Meldanix.Common.Core.ModelListBase<Meldanix.Common.Core.Model.PolicyOptionModel>>("UserOptions"); }
            set { SetValue("UserOptions", value); }
        }
        public UserOptionPolicyModel()
        {
        }
        /// <summary>
        /// Sets only Id on a new element; the other values read as their defaults, such as null for
        /// UserOptions.
        /// </summary>
        public UserOptionPolicyModel(long id)
        {
            Id = id;
        }
        public UserOptionPolicyModel(Meldanix.Types.Element e)
            : base(e)
        {
        }
    }
}
