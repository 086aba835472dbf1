/*
 * Four bit flags, one bit each from 0x1 to 0x8, that combine with bitwise OR.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum FieldFlags {
        dtsFieldsTopLevelElementsOnly = 0x1,
        dtsFieldsAllowInvalidXmlNameCharacters = 0x2,
        dtsFieldsDoNotSwallowInvtalidXmlFilesInIndexing = 0x4,
        dtsFieldsDoNotStoreValuesLongerThan16KB = 0x8,
    }
}
