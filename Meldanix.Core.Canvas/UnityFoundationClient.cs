/*
 * Combinable client-target bit flags; each member is one distinct bit.
 */
using System;

namespace Meldanix.Core.Canvas
{
    [Flags]
    public enum UnityFoundationClient
    {
        Hidden = 0x0001,
        Foundation = 0x0002,
        Client = 0x0004,
        RacAdministration = 0x0008,
        MedicalRecordsManagement = 0x0010,
        Afrm = 0x0020,
        Roi = 0x0040,
        Centricity = 0x0080,
        RCM = 0x0100,
        /// <summary>
        /// 512 equals 0x0200, the next bit after RCM's 0x0100.
        /// </summary>
        ClientFramework = 512,
    }
}
