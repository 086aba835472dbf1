/*
 * Plain data holders for the document transfer feature, with no logic of their own. FileDetails
 * describes one transferred stream by its guid, type number, extension, id, size, append flag and
 * status. PackageDetails sums up one package and can be filled straight from an XferSendQueue
 * entry. Exclusion carries a single id. PackageDetailsList and ExclusionList are bare List<T>
 * subclasses that only give those lists a named type.
 */
using System.Collections.Generic;
using Meldanix.Types.Emit;
using Meldanix.Core.Applications.DocumentTransfer;

namespace Meldanix.Core.Applications.DocumentTransfer
{
    [ElementClass(ElementSerialization.None)]
    public class FileDetails
    {
        #region Member Variables
        private string _streamGuid;
        private long _fileTypeNum;
        private long _uniqueId;
        private long _streamSize;
        private bool _appendToPrevious;
        private long _fileStatus;
        #endregion

        public FileDetails()
        {

        }

        public string StreamGuid
        {
            get { return _streamGuid; }
            set { _streamGuid = value; }
        }

        public long FileTypeNum
        {
            get { return _fileTypeNum; }
            set { _fileTypeNum = value; }
        }

        public string FileExtension { get; set; }

        public long UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }

        public long StreamSize
        {
            get { return _streamSize; }
            set { _streamSize = value; }
        }

        public bool AppendToPrevious
        {
            get { return _appendToPrevious; }
            set { _appendToPrevious = value; }
        }

        /// <summary>
        /// Stored as a plain long rather than the Status enum, so any number is accepted. Cast
        /// Status values to long when setting it, and note that a new instance starts at 0, which
        /// matches no Status member.
        /// </summary>
        public long FileStatus
        {
            get { return _fileStatus; }
            set { _fileStatus = value; }
        }

        /// <summary>
        /// Backed by long so its members convert directly to and from FileStatus. The values are
        /// fixed numbers, so renumbering them changes what already stored statuses mean.
        /// </summary>
        public enum Status : long
        {
            CorruptFile = -1,
            Ok = 1,
            EndOfPackage = 2
        }
    }

    [ElementClass(ElementSerialization.None)]
    public class PackageDetails
    {
        #region Member Variables
        private long _packageNum;
        private long _totalDocs;
        private long _pageCount;
        #endregion

        public PackageDetails(){}

        /// <summary>
        /// Copies the queue entry's ID, TotalDocs and PageCount one to one. sendqueue must not be
        /// null, since it is dereferenced straight away.
        /// </summary>
        public PackageDetails(XferSendQueue sendqueue)
        {
            PackageNum = sendqueue.ID;
            TotalDocuments = sendqueue.TotalDocs;
            PageCount = sendqueue.PageCount;
        }

        public long PackageNum
        {
            get { return _packageNum; }
            set { _packageNum = value; }
        }

        public long TotalDocuments
        {
            get { return _totalDocs; }
            set { _totalDocs = value; }
        }

        public long PageCount
        {
            get { return _pageCount; }
            set { _pageCount = value; }
        }
    }

    public class PackageDetailsList : System.Collections.Generic.List<PackageDetails>
    {
    }

    [ElementClass(ElementSerialization.None)]
    public class Exclusion
    {
        #region Member Variables
        private long _uniqueId;
        #endregion

        public Exclusion()
        {
        }

        public Exclusion(long uniqueId)
        {
            UniqueId = uniqueId;
        }

        public long UniqueId
        {
            get { return _uniqueId; }
            set { _uniqueId = value; }
        }
    }

    public class ExclusionList : List<Exclusion>
    {
        public ExclusionList()
        {
        }
    }
}
