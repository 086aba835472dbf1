/*
 * Describes a DistProcess entry with an ID, a Name, a long Flags value and an IsDefault switch,
 * each stored under a key equal to its property name.
 */
namespace Meldanix.Common.Core.Model.CustomerInformation
{
    public class DistProcessModel : ModelBase
    {
        public long Flags
        {
            get { return GetValue<long>("Flags"); }
            set { SetValue("Flags", value); }
        }
        public long ID
        {
            get { return GetValue<long>("ID"); }
            set { SetValue("ID", value); }
        }
        public bool IsDefault
        {
            get { return GetValue<bool>("IsDefault"); }
            set { SetValue("IsDefault", value); }
        }
        public string Name
        {
            get { return GetValue<string>("Name"); }
            set { SetValue("Name", value); }
        }
        /// <summary>
        /// The parameterless constructor builds a new model, and the element constructor wraps data
        /// that is already held.
        /// </summary>
        public DistProcessModel()
        {
        }
        public DistProcessModel(Meldanix.Types.Element arg0)
            : base(arg0)
        {
        }
    }
}
