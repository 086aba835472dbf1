/*
 * Carries the inputs that describe one markup: page data, file type, file path, optional revision,
 * page, layer, markup type and user. The constructor sets every value, and only FileType can be
 * replaced afterward.
 */
using Meldanix.Common.Core;
using System;

namespace Meldanix.Core {
    internal class MarkupProps {
        private PageData _pageData;
        private FileType _fileType;
        private readonly string _filePath = string.Empty;
        private long? _revisionId;
        private long _pageId;
        private long _layerId;
        /// <summary>
        /// The constructor always overwrites this default with its markupType argument.
        /// </summary>
        private MarkupType _markupType = MarkupType.Document;
        private long _userID;

        public MarkupProps(PageData data, long pageId, long layerId, FileType fileType, string filePath, long? revisionId, MarkupType markupType, long userID) {
            _pageData = data;
            _fileType = fileType;
            _pageId = pageId;
            _layerId = layerId;
            _revisionId = revisionId;
            _markupType = markupType;
            _userID = userID;

            _filePath = filePath;
        }

        public string FilePath => _filePath;

        /// <summary>
        /// The only writable member, so callers may swap the file type after construction.
        /// </summary>
        public FileType FileType {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public PageData PageData => _pageData;

        public long? RevisionId => _revisionId;

        public long PageId => _pageId;

        public long LayerId => _layerId;

        public MarkupType Type => _markupType;

        public long UserID => _userID;

        /// <summary>
        /// HasOwner and UsesHash apply the same test, so they always agree. A Document markup gives
        /// false for both, and any other type gives true.
        /// </summary>
        public bool HasOwner => _markupType != MarkupType.Document;

        public bool UsesHash => _markupType != MarkupType.Document;
    }
}
