/*
 * Holds the transcription text, characters per line and file type as named values in the ModelBase
 * store. Both constructors lead into the one that assigns all three properties.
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
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class TranscriptionModel
                : ModelBase
    {
        public string Body
        {
            // Each getter reads with the same string key that its setter writes, so changing a key
            // on only one side would break the round trip.
            get { return GetValue<string>("Body"); }
            set { SetValue("Body", value); }
        }

        public long CharactersPerLine
        {
            get { return GetValue<long>("CharactersPerLine"); }
            set { SetValue("CharactersPerLine", value); }
        }

        public string FileType
        {
            get { return GetValue<string>("FileType"); }
            set { SetValue("FileType", value); }
        }

        /// <summary>
        /// Uses the transcription's BodyForEditing as the body. A null transcription throws before
        /// the chained constructor runs.
        /// </summary>
        public TranscriptionModel(Transcription transcription, long charactersPerLine, string fileType)
            : this(transcription.BodyForEditing, charactersPerLine, fileType)
        {
        }

        public TranscriptionModel(string body, long charactersPerLine, string fileType)
        {
            this.Body = body;
            this.CharactersPerLine = charactersPerLine;
            this.FileType = fileType;
        }
    }
}
