namespace Meldanix.Common.MedicalRecords
{
    /// <summary>
    /// The kinds of deficiency types as the medical records code tells them apart: a chart
    /// deficiency (loaded as a ChartDeficiency: dictation, external and missing-item deficiencies,
    /// which no document holds yet) or a document deficiency (loaded as a DocumentDeficiency), and
    /// within them the signature, dictation and external ones.
    /// </summary>
    public static class DeficiencyTypeExtensions
    {
        public static bool IsSignatureDeficiency(this DeficiencyType type)
        {
            switch (type)
            {
                case DeficiencyType.Signature:
                case DeficiencyType.SignatureDual:
                case DeficiencyType.DualSignature:
                case DeficiencyType.DualSignatureDeficiency:
                case DeficiencyType.MissingSignature:
                case DeficiencyType.ExtMissingSignature:
                case DeficiencyType.BypassSignature:
                case DeficiencyType.PhysicianSignature:
                case DeficiencyType.SecondarySignature:
                case DeficiencyType.DocumentationSignature:
                case DeficiencyType.SignatureNote:
                case DeficiencyType.NoteDualSignaturePhys:
                case DeficiencyType.NoteDualSignatureResident:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsDictationDeficiency(this DeficiencyType type)
        {
            switch (type)
            {
                case DeficiencyType.Dictation:
                case DeficiencyType.DualDictation:
                case DeficiencyType.PhysicianDictation:
                case DeficiencyType.MissingDictation:
                case DeficiencyType.MissingDualDictation:
                case DeficiencyType.DocumentMissingDictation:
                case DeficiencyType.DocumentMissingDictationDual:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsExternalDeficiency(this DeficiencyType type)
        {
            switch (type)
            {
                case DeficiencyType.ExtMissingSignature:
                case DeficiencyType.ExtUnsignedOrder:
                case DeficiencyType.MissingInfoExternal:
                case DeficiencyType.ExternalMissingInfoFax:
                case DeficiencyType.ExternalMissingDocument:
                case DeficiencyType.ExternalDocumentReview:
                case DeficiencyType.ExternalMissingInformation:
                case DeficiencyType.CompleteExternal:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A deficiency of the chart rather than of one of its documents.
        /// </summary>
        public static bool IsChartDeficiency(this DeficiencyType type)
        {
            if (type.IsDictationDeficiency() || type.IsExternalDeficiency())
            {
                return true;
            }
            switch (type)
            {
                case DeficiencyType.MissingDocument:
                case DeficiencyType.MissingDoc:
                case DeficiencyType.MissingDocElectronic:
                case DeficiencyType.MissingDocumentation:
                case DeficiencyType.MissingForm:
                case DeficiencyType.MissingFormDeficiency:
                case DeficiencyType.SpecificMissingForm:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsDocumentDeficiency(this DeficiencyType type)
        {
            return !type.IsChartDeficiency();
        }

        /// <summary>
        /// A type a covering physician with limited completion rights may complete: the chart
        /// deficiencies (physician assignment asks only limited rights for them).
        /// </summary>
        public static bool IsLimitedCompletionType(this DeficiencyType type)
        {
            return type.IsChartDeficiency();
        }
    }
}
