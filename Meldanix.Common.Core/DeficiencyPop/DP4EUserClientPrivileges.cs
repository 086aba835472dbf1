namespace Meldanix.Common.Core.DeficiencyPop
{
    /// <summary>
    /// What the current user may do with deficiencies that are not yet approved, by kind of
    /// deficiency (missing information or missing signature).
    /// </summary>
    public class DP4EUserClientPrivileges
    {
        public bool CanDeleteNonApprovedMissingInformationDeficiency { get; set; }

        public bool CanDeleteNonApprovedMissingSignatureDeficiency { get; set; }

        public bool CanCreateNonApprovedMissingInformationDeficiency { get; set; }

        public bool CanCreateNonApprovedMissingSignatureDeficiency { get; set; }

        public bool CanEditNonApprovedMissingInformationDeficiency { get; set; }

        public bool CanEditNonApprovedMissingSignatureDeficiency { get; set; }

        public bool CanViewNonApprovedMissingInformationDeficiency { get; set; }

        public bool CanViewNonApprovedMissingSignatureDeficiency { get; set; }
    }
}
