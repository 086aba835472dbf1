/*
 * Names the context a deficiency belongs to; Document is its only value.
 */
namespace Meldanix.Common.MedicalRecords
{
    public enum DeficiencyContextType
    {
        Document
    }
}
