using System;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
    /// <summary>
    /// A Container class to hold user input mask configuration
    /// </summary>
    public struct MaskConfigurationContainer
    {
        /// <summary>
        /// As a struct, a default instance has null pattern and placeholder and StoreMaskCharacters
        /// false.
        /// </summary>
        public string MaskPattern { get; set; }
        public string MaskPlaceholder { get; set; }
        public Boolean StoreMaskCharacters { get; set; }
    }
}
