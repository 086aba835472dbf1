using Meldanix.Core;
using Meldanix.Core.ReportServices;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Logging;
using DocumentFormat.OpenXml;
using OXPk = DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using W14 = DocumentFormat.OpenXml.Office2010.Word;
using W15 = DocumentFormat.OpenXml.Office2013.Word;
using System;
using System.Collections.Concurrent;

namespace Meldanix.DocumentComposition.Core {
    /// <summary>Provides global constants for Logging.</summary>
    public static class Logging {
        /// <summary>Holds the logging profile for DC.</summary>
        public const String PROFILE = "Document Composition";
    }
}
