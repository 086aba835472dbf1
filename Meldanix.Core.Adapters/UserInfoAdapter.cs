using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of UserInfoAdapterBase to create an object adapter for user info
    /// </summary>
    public class UserInfoAdapter : UserInfoAdapterBase<UserInfo>
    {
        /// <summary>
        /// Default constructor for this UserInfoAdapter
        /// </summary>
        /// <param name="o"></param>
        public UserInfoAdapter(UserInfo o)
            : base(o)
        {
        }

        /// <summary>
        /// Gets the ID of the User
        /// </summary>
        public override long ID
        {
            // All properties forward to the wrapped user info and are read live on each access,
            // not cached.
            get { return DataObject.ID; }
        }

        /// <summary>
        /// Gets the Name of the User
        /// </summary>
        public override string Name
        {
            get { return DataObject.Name; }
        }

        /// <summary>
        /// Gets the Real Name of the User
        /// </summary>
        public override string RealName
        {
            get { return DataObject.RealName; }
        }

        /// <summary>
        /// Gets the Display Name of the User
        /// </summary>
        public override string DisplayName
        {
            get { return DataObject.DisplayName; }
        }

        /// <summary>
        /// Gets the Email address of the User
        /// </summary>
        public override string EmailAddress
        {
            // Returned exactly as stored in the wrapped user info, with no formatting or checks
            // applied here.
            get { return DataObject.EmailAddress; }
        }
    }
}
