/*
 * Pairs an uploaded stream with a name and a document ID, and keeps these pairs in a set sorted by
 * name, ignoring case.
 */
using Meldanix.Data.Legacy;
using Meldanix.PDF;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO.Compression;

namespace Meldanix.Applications.PlanReview.Services
{
    internal class UploadedPDFFile : IComparable<UploadedPDFFile>
    {
        public StreamedFile StreamedFile;
        public string Name = string.Empty;
        public int PageCount { get { return (int)StreamedFile.Tag; } }

        public int CompareTo(UploadedPDFFile b)
        {
            return string.Compare(Name, b.Name, true);
        }
        public long DocumentID = -1;
    }

    /// <summary>
    /// Names that differ only in case compare as equal, so the set keeps only the first of them.
    /// </summary>
    internal class SortedUploadedPDFFileList : SortedSet<UploadedPDFFile>
    {
    }

}
