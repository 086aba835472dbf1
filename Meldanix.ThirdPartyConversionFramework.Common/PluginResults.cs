/*
 * Builds the conversion output that a plugin fills in. A ConversionResult holds one main document
 * and any number of aux documents, each document holds revisions, each revision holds at most one
 * rendition per file type, and each rendition holds files and new notes. Every object keeps a
 * back-reference to the owning result, marked NonSerialized so serialization carries only the tree
 * below it. Image renditions collect many files through AddFile, other renditions hold one file
 * replaced by SetFile, and PlaceholderFileTypeNum is refused as a rendition type.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ThirdPartyConversionFramework.Common
{
    internal static class HashSetExtensions
    {
        /// <summary>
        /// Repeated items are dropped quietly, because HashSet.Add returns false rather than
        /// throwing.
        /// </summary>
        internal static void AddRange<T>(this HashSet<T> @this, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                @this.Add(item);
            }
        }
    }

    [Serializable]
    public class ConversionResult : IConversionResult
    {
        /// <summary>
        /// Used as the document type of an aux document that should take its parent's document
        /// type.
        /// </summary>
        private const long UseParentDocTypeNum = -1;

        private List<AuxDocument> _auxDocuments = new List<AuxDocument>();

        public ConversionResult()
        {
            // The main document is created at construction, so Document already holds revision 0
            // before any plugin code runs.
            Document = new ResultDocument(this);
        }

        public IResultDocument Document { get; set; }

        public IAuxDocument CreateAuxDocument(long documentTypeID)
        {
            var auxDocument = new AuxDocument(this, documentTypeID);
            // Aux documents are kept in creation order and cannot be removed through this class.
            _auxDocuments.Add(auxDocument);
            return auxDocument;
        }

        public IAuxDocument CreateAuxDocumentInParentDocType()
        {
            return CreateAuxDocument(UseParentDocTypeNum);
        }

        public IReadOnlyList<IAuxDocument> AuxDocuments => _auxDocuments;
    }

    [Serializable]
    public class ResultDocument : IResultDocument
    {
        [NonSerialized]
        private IConversionResult _conversionResult;
        private List<IResultRevision> _revisions = new List<IResultRevision>();

        public ResultDocument(IConversionResult conversionResult)
        {
            _conversionResult = conversionResult;
            // FirstRevision is the revision built here, which is revision 0 because the list
            // starts empty.
            FirstRevision = AddRevision();
        }

        public IResultRevision FirstRevision { get; }
        public IReadOnlyList<IResultRevision> Revisions => _revisions;

        private IResultRevision AddRevision()
        {
            // get next rev
            var newRevTableRev = (_revisions.Count > 0) ? _revisions.Last().RevisionID + 1 : 0;

            // AddRevision is called only from the constructor, so the new number is 0; on a
            // non-empty list it would be one past the last entry.
            var revision = new ResultRevision(_conversionResult, newRevTableRev);
            _revisions.Add(revision);
            return revision;
        }

        public IResultRevision GetOrCreateRevision(long revisionID)
        {
            // An unknown ID is created and the list re-sorted, so with revisions 0 and 5, asking
            // for 3 gives the order 0, 3, 5.
            IResultRevision returnRevision = _revisions.FirstOrDefault(r => r.RevisionID == revisionID);
            if (returnRevision == null)
            {
                // create it!
                returnRevision = new ResultRevision(_conversionResult, revisionID);
                _revisions.Add(returnRevision);
                _revisions.Sort((a, b) => a.RevisionID.CompareTo(b.RevisionID));
            }

            return returnRevision;
        }
    }

    [Serializable]
    public class ResultRevision : IResultRevision
    {
        internal const long ImageFileTypeNum = 2;
        internal const long PlaceholderFileTypeNum = 74;

        [NonSerialized]
        protected IConversionResult _conversionResult;
        private List<IResultRendition> _renditions = new List<IResultRendition>();

        public ResultRevision(IConversionResult conversionResult, long revisionID)
        {
            _conversionResult = conversionResult;
            RevisionID = revisionID;
        }

        public long RevisionID { get; }

        public IImageRendition AddImageRendition()
        {
            // Only one image rendition per revision; GetOrCreateRendition is the way to reach an
            // existing one.
            if (_renditions.FirstOrDefault(r => r.FileTypeNum == ImageFileTypeNum) != null)
                throw new Exception($"Revision {RevisionID} already contains an Image rendition. AddImageRendition cannot be called redundantly. Consider using GetOrCreateRendition.");

            var rendition = new ImageRendition(_conversionResult);
            _renditions.Add(rendition);

            return rendition;
        }

        public ISingleFileRendition AddRendition(long fileTypeNum)
        {
            // The duplicate check runs on every file type, including the image type, before the
            // placeholder check.
            if (_renditions.FirstOrDefault(r => r.FileTypeNum == fileTypeNum) != null)
                throw new Exception($"Revision {RevisionID} already contains a rendition of type {fileTypeNum}. AddRendition cannot be called redundantly. Consider using GetOrCreateRendition.");

            if (fileTypeNum == PlaceholderFileTypeNum)
                throw new Exception($"PlaceholderFile ({PlaceholderFileTypeNum}) cannot be used as in the conversion results.");

            var rendition = new SingleFileRendition(_conversionResult, fileTypeNum);
            _renditions.Add(rendition);

            return rendition;
        }

        public IReadOnlyList<IResultRendition> Renditions => _renditions;

        /// <summary>
        /// Returns an existing rendition as it is, whatever its concrete class, and routes new ones
        /// by type: ImageFileTypeNum gets an ImageRendition, any other number goes through
        /// AddRendition and its checks.
        /// </summary>
        public IResultRendition GetOrCreateRendition(long fileTypeNum)
        {
            IResultRendition rendition = _renditions.FirstOrDefault(r => r.FileTypeNum == fileTypeNum);
            if (rendition == null)
            {
                if (fileTypeNum == ImageFileTypeNum)
                {
                    rendition = AddImageRendition();
                }
                else
                {
                    rendition = AddRendition(fileTypeNum);
                }
            }

            return rendition;
        }
    }

    [Serializable]
    public class ResultRendition : IResultRendition
    {
        [NonSerialized]
        protected IConversionResult _conversionResult;
        /// <summary>
        /// Protected so the image and single-file subclasses can apply their own rules to the list.
        /// </summary>
        protected List<IContent> _files = new List<IContent>();
        private List<NoteData> _notes = new List<NoteData>();

        public ResultRendition(IConversionResult conversionResult, long fileTypeNum)
        {
            _conversionResult = conversionResult;
            FileTypeNum = fileTypeNum;
        }

        public long FileTypeNum { get; }
        public IReadOnlyList<IContent> Files => _files;
        public INoteData AddNote(long noteTypeID, long page, Size size, Position position, string text, string title)
        {
            // ID, DocumentID, DocumentRevisionID and CreationDate stay at their defaults, for
            // example 0 for the IDs.
            var note = new NoteData()
            {
                NoteTypeID = noteTypeID,
                Page = page,
                Size = size,
                Position = position,
                Text = text,
                Title = title
            };

            _notes.Add(note);

            return note;
        }

        /// <summary>
        /// Holds only the notes added through AddNote on this rendition.
        /// </summary>
        public IReadOnlyList<INoteData> NewNotes => _notes;
    }

    [Serializable]
    public class ImageRendition : ResultRendition, IImageRendition
    {
        public ImageRendition(IConversionResult conversionResult)
            : base(conversionResult, ResultRevision.ImageFileTypeNum)
        { }

        public void AddFile(IContent fileData)
        {
            // Appends without checking for duplicates, so files keep the order they were added in.
            _files.Add(fileData);
        }
    }

    [Serializable]
    public class SingleFileRendition : ResultRendition, ISingleFileRendition
    {
        public SingleFileRendition(IConversionResult conversionResult, long fileTypeNum)
            : base(conversionResult, fileTypeNum)
        { }

        public void SetFile(IContent fileData)
        {
            // Clearing first keeps at most one file, so a second SetFile replaces the first.
            _files.Clear();
            _files.Add(fileData);
        }
    }

    [Serializable]
    public class AuxDocument : ResultDocument, IAuxDocument
    {
        /// <summary>
        /// Each call to SetKeywordValue adds an entry, so setting the same keyword type twice keeps
        /// both values in order.
        /// </summary>
        private List<(long keywordTypeID, string value)> _keywords = new List<(long keywordTypeID, string value)>();

        public AuxDocument(IConversionResult conversionResult, long documentTypeID)
            : base(conversionResult)
        {
            DocumentTypeID = documentTypeID;
        }

        public long DocumentTypeID { get; }
        /// <summary>
        /// Stored here as a flag only; it defaults to false.
        /// </summary>
        public bool CopyKeywordsFromParentDocument { get; set; }

        public void SetKeywordValue(long keywordTypeID, string value)
        {
            _keywords.Add((keywordTypeID, value));
        }

        public IReadOnlyList<(long numericID, string displayName)> Keywords => _keywords;
    }
}
