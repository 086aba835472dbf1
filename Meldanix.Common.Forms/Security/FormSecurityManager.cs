using System.Collections.Generic;

namespace Meldanix.Common.Forms.Security
{
    /// <summary>
    /// The user group permissions on the controls of one form revision, by control key.
    /// </summary>
    public class FormSecurityManager
    {
        private readonly Dictionary<string, ISet<FormControlUserGroupSecurityTuple>> _mappings =
            new Dictionary<string, ISet<FormControlUserGroupSecurityTuple>>(ControlBase.IDComparer);

        /// <summary>
        /// The permissions held for the control; the set is the manager's own, so what a caller
        /// adds to it is held for the control. A control with none gets an empty set.
        /// </summary>
        public ISet<FormControlUserGroupSecurityTuple> GetSecurityMappingForControl(string controlID)
        {
            ISet<FormControlUserGroupSecurityTuple> set;
            if (!_mappings.TryGetValue(controlID, out set))
            {
                set = new HashSet<FormControlUserGroupSecurityTuple>();
                _mappings.Add(controlID, set);
            }
            return set;
        }
    }
}
