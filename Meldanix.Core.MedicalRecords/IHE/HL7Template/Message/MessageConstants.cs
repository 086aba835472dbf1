/*
 * Holds the characters that split HL7 version 2 message text into fields, components,
 * subcomponents and repetitions, together with lower bounds for identifier numbering.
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
    internal static class MessageConstants
    {
        /// <summary>
        /// These four characters match the HL7 default encoding characters. EscapeConstants holds
        /// the sequences that replace them when they appear inside data.
        /// </summary>
        public const char FieldSeparator = '|';
        public const char ComponentSeparator = '^';
        public const char SubcomponentSeparator = '&';
        public const char Repetition = '~';
        public const int MinimumIdentifier = 1;
        /// <summary>
        /// LowestComponentId and MinComponentId are both 2, so code that uses either one gets the
        /// same bound.
        /// </summary>
        public const int LowestComponentId = 2;
        public const int MinComponentId = 2;
        public const int MinSubcomponentId = 2;
    }
}
