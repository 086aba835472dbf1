/*
 * Bit flags for a deficiency type; each is its own power of two, so values combine with OR, and
 * None is zero.
 */
using System;

namespace Meldanix.Common.MedicalRecords
{
    [Flags]
    public enum DeficiencyTypeInfo
    {
        None = 0,
        IsText = 1,
        IsEditableTranscription = 2,
        IsMissingInfoOrDualForm = 4,
        IsMissingInfoDoc = 8,
        SupportsStagedDocs = 16,
        SignatureRequired = 32,
        SupportsDualSignature = 64,
        SupportsEditableTranscription = 128
    }
}
