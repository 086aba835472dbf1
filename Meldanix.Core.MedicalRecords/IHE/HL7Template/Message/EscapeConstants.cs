/*
 * Holds the HL7 version 2 escape sequences that stand in for delimiter characters inside field
 * data, along with the escape character that opens and closes each sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
    internal static class EscapeConstants
    {
        /// <summary>
        /// Every escape string below starts and ends with this backslash. The doubled backslashes
        /// in the literals are C# escaping, so EscapeField is the three characters \F\.
        /// </summary>
        public const char EscapeChar = '\\';
        public const string EscapeField = "\\F\\";
        public const string EscapeComponent = "\\S\\";
        public const string EscapeSubcomponent = "\\T\\";
        public const string EscapeRepetition = "\\R\\";
        public const string EscapeEscape = "\\E\\";
    }
}
