using System;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// The bits of an admit type's flags column (admittype.flags) that say which kinds of stay it supports.
    /// </summary>
    [Flags]
    public enum ADT_FlagBits : long
    {
        ADT_FLAGS_ADMITTYPE_SUPPORTS_PREADMIT = 1,
        ADT_FLAGS_ADMITTYPE_SUPPORTS_OBSVSTAY = 2,
        ADT_FLAGS_ADMITTYPE_SUPPORTS_CLINICALTRIAL = 4,
        ADT_FLAGS_ADMITTYPE_SUPPORTS_PROVISIONALADMIT = 8,
        ADT_FLAGS_ADMITTYPE_SUPPORTS_ADMIT = 16,
        ADT_FLAGS_ADMITTYPE_SUPPORTS_3DAYOUTPATIENT = 32
    }
}
