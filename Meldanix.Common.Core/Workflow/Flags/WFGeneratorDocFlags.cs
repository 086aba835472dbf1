/*
 * Bits of a document item generator, combined with bitwise OR in a long.
 */
using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a document item generator.
    /// </summary>
    [Flags]
    public enum WFGeneratorDocFlags : long
    {
        WFGenDocContentIsDocument = 0x1,
        WFGenDocContentIsTemplate = 0x2,
        WFGenDocIsUnityForm = 0x4,
        /// <summary>
        /// These three share the values of the three bits above.
        /// </summary>
        GenDocFromDoc = WFGenDocContentIsDocument,
        UseDocumentAsTemplate = WFGenDocContentIsTemplate,
        IsUnityForm = WFGenDocIsUnityForm,
        GenDocFromForm = 0x8,
    }
}
