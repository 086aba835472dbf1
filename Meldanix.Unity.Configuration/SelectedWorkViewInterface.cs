using Meldanix.Unity.Common;

using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents an SelectedWorkViewInterface
    /// </summary>
    public class SelectedWorkViewInterface
    {
        private Int64 _selectedID;
        private SelectedWorkViewInterfaceType _type;

        /// <summary>
        /// Get/Set value representing if <see cref="SelectedWorkViewInterface"/> applies
        /// to class or filter level.  
        /// </summary>
        public Int64 SelectedID
        {
            get { return _selectedID; }
            set { _selectedID = value; }
        }

        /// <summary>
        /// The <see cref="Common.SelectedWorkViewInterfaceType"/>
        /// </summary>
        public SelectedWorkViewInterfaceType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">The Id of the new <see cref="SelectedWorkViewInterface"/></param>
        /// <param name="type">The <see cref="Common.SelectedWorkViewInterfaceType"/> of the new
        /// <see cref="SelectedWorkViewInterface"/></param>
        public SelectedWorkViewInterface(Int64 id, SelectedWorkViewInterfaceType type)
        {
            _selectedID = id;
            _type = type;
        }
    }
}
