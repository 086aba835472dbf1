/*
 * Serializable snapshot of a document waiting for conversion, copied field by field from any
 * IDocumentToConvertBase at construction. Each file entry is copied into a concrete
 * SourceFileInfo, so the snapshot holds no objects supplied by the caller. All properties are
 * read-only from outside once the constructor has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.ConversionFrameworkPluginInterface;

namespace Meldanix.ThirdPartyConversionFramework.Common.DataObjects
{
    [Serializable]
    public class TPCFDocumentToConvertBase : IDocumentToConvertBase
    {
        public TPCFDocumentToConvertBase(IDocumentToConvertBase documentToConvert)
        {
            DocumentID = documentToConvert.DocumentID;
            BatchID = documentToConvert.BatchID;
            DateStored = documentToConvert.DateStored;
            DocumentDate = documentToConvert.DocumentDate;
            DocumentTypeID = documentToConvert.DocumentTypeID;
            DocumentTypeGroupID = documentToConvert.DocumentTypeGroupID;
            // The list is copied once, here, so later changes to the source document's files are
            // not reflected; a null FilesToConvert throws at this point.
            _filesToConvert = documentToConvert.FilesToConvert
                .Select(ftc => new SourceFileInfo(ftc)).ToList();

            ConversionDiskGroupID = documentToConvert.ConversionDiskGroupID;
            CDGDoNotStore = documentToConvert.CDGDoNotStore;
            CDGOnlyNeedsFiles = documentToConvert.CDGOnlyNeedsFiles;
        }

        public Int64 ConversionDiskGroupID { get; }
        public bool CDGDoNotStore { get; }
        public bool CDGOnlyNeedsFiles { get; }
        public Int64 DocumentID { get; private set; }
        public Int64 BatchID { get; private set; }
        public DateTime DateStored { get; private set; }
        public DateTime DocumentDate { get; private set; }
        public Int64 DocumentTypeID { get; private set; }
        public Int64 DocumentTypeGroupID { get; private set; }
        /// <summary>
        /// Exposes the private list through a read-only interface without copying it, so callers
        /// cannot add or remove files.
        /// </summary>
        public IReadOnlyList<ISourceFileInfo> FilesToConvert => _filesToConvert;

        private List<SourceFileInfo> _filesToConvert;
    }
}
