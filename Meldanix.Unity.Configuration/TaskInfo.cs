using System.Collections.Generic;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents all of the information related to a task.
    /// </summary>
    public class TaskInfo
    {
        /// <summary>
        /// Created on first read of UserGroups, so callers never see null and can add to the list
        /// directly; there is no setter.
        /// </summary>
        private List<UserGroup> _userGroups;

        /// <summary>
        /// The task ID.
        /// </summary>
        public long? ID { get; set; }
        public string DisplayName { get; set; }
        public long? LargeIconID { get; set; }
        public long? SmallIconID { get; set; }
        public string HelpText { get; set; }
        public List<UserGroup> UserGroups
        {
            get
            {
                if (_userGroups == null)
                {
                    _userGroups = new List<UserGroup>();
                }

                return _userGroups;
            }
        }
    } 
}
