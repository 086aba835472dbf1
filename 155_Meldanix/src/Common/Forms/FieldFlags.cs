using System;

namespace Meldanix.Common.Forms
{
    [Flags]
    public enum FieldFlags
    {
        None = 0,
        FieldRequired = 1,
        dtsFieldsTopLevelElementsOnly = 2,
        dtsFieldsAllowInvalidXmlNameCharacters = 4,
        dtsFieldsDoNotSwallowInvtalidXmlFilesInIndexing = 8,
        dtsFieldsDoNotStoreValuesLongerThan16KB = 16
    }
}
