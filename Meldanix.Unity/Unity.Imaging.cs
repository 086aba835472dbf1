using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Types;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Used for manipulating the pages that make up an image rendition.  This is done through the
    /// <see cref="Imaging"/> object returned by <see cref="Rendition.Imaging"/> on the <see cref="Rendition"/>
    /// object representing the image rendition to edit.
    /// </summary>
    public sealed class Imaging : UnityObject
    {
        /// <summary>
        /// The rendition being edited. Its NumberOfPages is read before each add or delete and
        /// replaced with the count the service returns, so it stays current without a reload.
        /// </summary>
        private readonly Rendition _rendition;

        /// <summary>
        /// Built by Rendition.Imaging, which creates one only for image display types.
        /// </summary>
        internal Imaging(Application application, Rendition rendition)
            : base(application)
        {
            _rendition = rendition;
        }

        /// <summary>
        /// Adds a single page with the specified filepath to this rendition.
        /// </summary>
        /// <param name="filepath">The full or relative file path of the file to add.</param>
        /// <param name="insertBeforePage">
        /// A page number representing the location in the rendition where the page should be inserted. All current
        /// pages will shift up eg: You wish to insert 2 new preliminary pages. You insert 3 new pages through this method.
        /// The first current page will be at index 4. You add a single page
        /// the new first page would be inserted before the current first page like the following
        /// ie InsertBeforePage = 1.
        /// </param>
        /// <exception cref="IOException">
        /// Thrown when an error occurs while accessing the specified file.
        /// </exception>
        /// <exception cref="InvalidOperationException">Thrown when an error occurs while adding a page to the rendition.</exception>
        /// <seealso cref="AddPage(Meldanix.Unity.PageData,long)"/>
        /// <example>
        /// This demonstrates how to add a page to the rendition stack.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentAddPageImage" lang="cs"/>
        /// </example>
        public void AddPage(string filepath, long insertBeforePage)
        {
            // An empty path is refused before the file system is touched. File.OpenRead then
            // throws for a missing or unreadable file.
            if (String.IsNullOrEmpty(filepath))
            {
                throw ArgumentExceptions.StringNullOrEmpty("filepath", filepath);
            }
            // The file is open only for this call. It is closed when AddPage returns or throws, so
            // the PageData built from it must not be used afterwards.
            using (Stream filestream = File.OpenRead(filepath))
            {
                // The page format extension is taken from the path, not from the file contents.
                AddPage(new PageData(filestream, Utility.GetPageDataExtension(filepath)), insertBeforePage);
            }
        }

        /// <summary>
        /// Adds a single page from to the rendition.
        /// </summary>
        /// <param name="pageData">The pageData to add.</param>
        /// <param name="insertBeforePage">
        /// A page number representing the location in the rendition where the page should be inserted. All current
        /// pages will shift up eg: You wish to insert 2 new preliminary pages. You insert 3 new pages through this method.
        /// The first current page will be at index 4. You add a single page
        /// the new first page would be inserted before the current first page like the following
        /// ie InsertBeforePage = 1.
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown when pageData is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown when an error occurs while adding a page to the rendition.</exception>
        /// <example>
        /// This demonstrates how to add a page to the rendition stack.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentAddPageData" lang="cs"/>
        /// </example>
        public void AddPage(PageData pageData, long insertBeforePage)
        {
            if (pageData == null)
            {
                throw ArgumentExceptions.ObjectNull("pageData");
            }
            // A fresh one-item list, disposed when the call ends, whether it succeeds or throws.
            using (var pageDataList = new PageDataList())
            {
                pageDataList.Add(pageData);
                // Follows the same insert position and note invalidation rules as
                // AddPages(PageDataList, long).
                AddPages(pageDataList, insertBeforePage);
            }
        }

        /// <summary>
        /// Adds all of the files specified in the filepathList as pages in the same order to the rendition at the
        /// specified location.
        /// </summary>
        /// <param name="filepathList">
        /// A <see cref="T:System.Collections.Generic.List`1"/> of strings, identifying the file paths of
        /// images to add.
        /// </param>
        /// <param name="insertBeforePage">
        /// A page number representing the location in the rendition where the page should be inserted. All current
        /// pages will shift up eg: You wish to insert 2 new preliminary pages. You insert 3 new pages through this method.
        /// The first current page will be at index 4. You add a single page
        /// the new first page would be inserted before the current first page like the following
        /// ie InsertBeforePage = 1.
        /// </param>
        /// <seealso cref="AddPages(System.Collections.Generic.IEnumerable{Meldanix.Unity.PageData},long)"/>
        /// <seealso cref="AddPages(Meldanix.Unity.PageDataList,long)"/>
        /// <exception cref="IOException">
        /// Thrown when an error occurs while accessing the specified file.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <c>filepathList</c> is null.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        public void AddPages(IEnumerable<string> filepathList, long insertBeforePage)
        {
            if (filepathList == null)
            {
                throw ArgumentExceptions.ObjectNull("filepathList");
            }
            // Every file is opened before anything is sent. A path that cannot be opened fails the
            // whole call before the rendition changes.
            var pageDataList = new PageDataList();
            FileStream stream = null;
            try
            {
                // The order of the paths is the order of the new pages.
                foreach (string filepath in filepathList)
                {
                    stream = File.OpenRead(filepath);
                    pageDataList.Add(new PageData(stream, Utility.GetPageDataExtension(filepath)));
                }
                AddPages(pageDataList, insertBeforePage);
            }
            finally
            {
                // Runs on success and on failure, including when a path fails to open partway
                // through the list.
                stream?.Dispose();
                pageDataList.Dispose();
            }
        }

        /// <summary>
        /// Adds all of the travelers in the specified traveler list as new pages in the same order to
        /// the rendition at the specified location.
        /// </summary>
        /// <param name="pageDataList">
        /// A <see cref="ICollection{PageData}">ICollection&lt;PageData&gt;</see> of <see cref="PageData"/> objects representing the pages to add.
        /// </param>
        /// <param name="insertBeforePage">
        /// A page number representing the location in the rendition where the page should be inserted. All current
        /// pages will shift up eg: You wish to insert 2 new preliminary pages. You insert 3 new pages through this method.
        /// The first current page will be at index 4. You add a single page
        /// the new first page would be inserted before the current first page like the following
        /// ie InsertBeforePage = 1.
        /// </param>
        /// <seealso cref="AddPages(System.Collections.Generic.IEnumerable{string},long)"/>
        /// <seealso cref="AddPages(Meldanix.Unity.PageDataList,long)"/>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <c>pageDataList</c> is null.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown when an invalid operation occurs.
        /// </exception>
        /// <example>
        /// This example demonstrates how to add pages to the rendition.
        /// <code source="..\\..\\Doc_Snippets\\RenditionPaging.cs" region="AddPages" lang="cs"/>
        /// </example>
        public void AddPages(IEnumerable<PageData> pageDataList, long insertBeforePage)
        {
            if (pageDataList == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDataList");
            }

            // Copied into a PageDataList in enumeration order, which sets the page order. The
            // source is enumerated once.
            var list = new PageDataList();
            foreach (PageData pageData in pageDataList)
            {
                list.Add(pageData);
            }
            AddPages(list, insertBeforePage);
        }

        /// <summary>
        /// Adds all of the travelers in the specified traveler list as new pages in the same order to
        /// the rendition at the specified location.
        /// </summary>
        /// <param name="pageDataList">A <see cref="PageDataList"/> object representing the pages to add.</param>
        /// <param name="insertBeforePage">
        /// A page number representing the location in the rendition where the page should be inserted. All current
        /// pages will shift up eg: You wish to insert 2 new preliminary pages. You insert 3 new pages through this method.
        /// The first current page will be at index 4. You add a single page
        /// the new first page would be inserted before the current first page like the following
        /// ie InsertBeforePage = 1.
        /// </param>
        /// <seealso cref="AddPages(System.Collections.Generic.IEnumerable{string},long)"/>
        /// <seealso cref="AddPages(System.Collections.Generic.IEnumerable{Meldanix.Unity.PageData},long)"/>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <c>pageDataList</c> is null.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Thrown when an invalid operation occurs.
        /// </exception>
        public void AddPages(PageDataList pageDataList, long insertBeforePage)
        {
            if (pageDataList == null)
            {
                throw ArgumentExceptions.ObjectNull("pageDataList");
            }
            // An empty list is an error here, while DeletePages and SetRotations simply return on
            // empty input.
            if (pageDataList.Count == 0)
            {
                throw new InvalidOperationException("List Count is 0, no pages have been added.");
            }

            IDocumentServiceAccess d = Application.CoreContext.DocumentServiceAccess;
            // Read before the call so the returned count shows whether pages were actually added.
            long initialPageCount = _rendition.NumberOfPages;
            // The service returns the new page count, which replaces the cached one.
            _rendition.NumberOfPages = d.AddPages(_rendition, insertBeforePage, pageDataList);
            // Notes are dropped only when pages were added and existing pages shifted. With 5
            // pages, insertBeforePage 6 appends and keeps the notes, while 5 or 1 drops them.
            if (initialPageCount != _rendition.NumberOfPages && insertBeforePage <= initialPageCount)
            {
                _rendition.Revision.Document.InvalidateNotes();
            }
        }

        /// <summary>
        /// Deletes the specified page from the rendition.
        /// </summary>
        /// <param name="page">The number of the page to delete from the rendition.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <example>
        /// This example demonstrates how to delete a single page from the rendition stack.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentDeletePage" lang="cs"/>
        /// </example>
        public void DeletePage(long page)
        {
            // Checked against the cached NumberOfPages before the one-item list is built.
            ValidatePageNum(page);
            var pagesToDelete = new List<long> { page };
            DeletePages(pagesToDelete);
        }

        /// <summary>
        /// Deletes the specified pages from the rendition.
        /// </summary>
        /// <param name="pageNumbers">
        /// An <see cref="T:System.Collections.Generic.ICollection`1"/> of integers, identifying the set of unique
        /// page numbers to delete from the rendition.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <c>pageNumbers</c> is null.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <example>
        /// This example demonstrates how to delete the specified pages from the rendition.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentDeletePageCollection" lang="cs"/>
        /// </example>
        public void DeletePages(ICollection<long> pageNumbers)
        {
            if (pageNumbers == null)
            {
                throw ArgumentExceptions.ObjectNull("pageNumbers");
            }
            // Empty input does nothing: no service call and no note invalidation.
            if (pageNumbers.Count == 0)
            {
                return;
            }
            // Every number is checked before the service call, so one bad number leaves the
            // rendition unchanged.
            ValidatePageNumbers(pageNumbers);

            IDocumentServiceAccess d = Application.CoreContext.DocumentServiceAccess;

            long initialPageCount = _rendition.NumberOfPages;
            _rendition.NumberOfPages = d.DeletePages(_rendition, pageNumbers);
            // A changed count means later pages may have moved, so notes are dropped. An unchanged
            // count keeps them.
            if (initialPageCount != _rendition.NumberOfPages)
            {
                _rendition.Revision.Document.InvalidateNotes();
            }
        }

        /// <summary>
        /// Move a page to a new positionwithin the pages of the rendition.
        /// </summary>
        /// <param name="pageToMove">The page that is being mvoed to a new position</param>
        /// <param name="newIndex">The location the page should be moved to.</param>
        /// <exception cref="ArgumentException">
        /// Thrown when <c>pageToMove</c> is less than 1 OR <c>pageToMove</c> is greater
        /// Than the number of pages in the rendition. (Rendition.NumberOfPages)
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <example>
        /// This example demonstrates how to move a page to a new location in the rendition block.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentMovePage" lang="cs"/>
        /// </example>
        public void MovePage(long pageToMove, long newIndex)
        {
            // Valid range is 1 to NumberOfPages inclusive; with 5 pages, both 0 and 6 throw.
            if (pageToMove < 1 || pageToMove > _rendition.NumberOfPages)
            {
                throw ArgumentExceptions.OutOfRange("pageToMove", pageToMove, 1, _rendition.NumberOfPages);
            }

            Application.CoreContext.DocumentServiceAccess.MovePage(_rendition, pageToMove, newIndex);
            // Notes are dropped after every move, with no check on whether any page positions
            // actually changed.
            _rendition.Revision.Document.InvalidateNotes();
        }

        /// <summary>
        /// Sets the specified page to be rotated the specified number of degrees in the specified direction.
        /// </summary>
        /// <param name="pageToRotate">The index of the page to rotate. This is a 1 indexed number.</param>
        /// <param name="pageRotation">
        /// Represents the rotation to apply to the page.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        /// <example>
        /// This example demonstrates how to rotate a single page.
        /// <code source="..\\..\\Doc_Snippets\\DocumentExamples.cs" region="DocumentSetRotation" lang="cs"/>
        /// </example>
        public void SetRotation(long pageToRotate, PageRotation pageRotation)
        {
            // Wraps the single page and rotation in one-element arrays so the same count and range
            // checks apply.
            SetRotations(new[] { pageToRotate }, new[] { pageRotation });
        }

        /// <summary>
        /// Sets the specified pages to be rotated the specified number of degrees in the specified direction.
        /// </summary>
        /// <param name="pageNumbers">
        /// An <see cref="T:System.Collections.Generic.ICollection`1"/> of integers, identifying the unique page
        /// numbers of the pages to rotate.
        /// </param>
        /// <param name="rotations">
        /// An <see cref="T:System.Collections.Generic.ICollection`1"/> of <see cref="PageRotation"/> values, representing
        /// the rotation to apply to each page. The sequence of <see cref="PageRotation"/> values identified here must
        /// correspond on a 1-to-1 basis to the sequence of integers identified by the <c>pageNumbers</c> parameter.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown when a value is not valid for the specified <c>parameter</c>, or when the number of
        /// values identified in a given sequence parameter does not match the number of values in a corresponding
        /// sequence parameter.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <c>pageNumbers</c> or <c>rotations</c> is null.
        /// </exception>
        /// <exception cref="UnityException">
        /// Thrown when the rendition <c>this</c> belongs to is already verified.
        /// </exception>
        /// <exception cref="DatabaseConnectionException">
        /// Thrown when failing to communicate with the Enterprise Database.
        /// </exception>
        /// <exception cref="DocumentLockedException">
        /// Thrown when the document this rendition belongs to is checked out elsewhere.
        /// </exception>
        public void SetRotations(ICollection<long> pageNumbers, ICollection<PageRotation> rotations)
        {
            if (pageNumbers == null)
            {
                throw ArgumentExceptions.ObjectNull("pageNumbers");
            }
            if (rotations == null)
            {
                throw ArgumentExceptions.ObjectNull("rotations");
            }
            // The count check comes before the empty case, so one empty and one non-empty
            // collection still throws.
            if (pageNumbers.Count != rotations.Count)
            {
                throw ArgumentExceptions.Custom("rotations", "The number of pages and rotations did not match");
            }
            if (pageNumbers.Count == 0)
            {
                return;
            }
            // Pages and rotations are all checked before the service call, so one invalid entry
            // changes nothing. The two collections are paired in enumeration order.
            ValidatePageNumbers(pageNumbers);
            ValidatePageRotations(rotations);

            // Unlike add, delete and move, this neither updates NumberOfPages nor drops notes.
            Application.CoreContext.DocumentServiceAccess.SetRotations(_rendition, pageNumbers, rotations);
        }

        private static void ValidatePageRotations(IEnumerable<PageRotation> pageRotations)
        {
            foreach (PageRotation pageRotation in pageRotations)
            {
                // Any integer can be cast to the enum, so values outside the declared span from
                // None to RotatedAntiClockwise90Degrees are rejected here.
                if (pageRotation < PageRotation.Rotate_0 || pageRotation > PageRotation.Rotate_270)
                {
                    throw ArgumentExceptions.Custom("pageRotations", String.Format("Invalid page rotation specified: {0}", pageRotation));
                }
            }
        }

        private void ValidatePageNum(long pageNum)
        {
            // Pages are 1-based. With five pages, 1 through 5 pass and 0 or 6 throw.
            if (pageNum < 1 || pageNum > _rendition.NumberOfPages)
            {
                throw ArgumentExceptions.Custom("pageNum", String.Format("The specified page# {0} was not found.", pageNum));
            }
        }

        /// <summary>
        /// Stops at the first invalid page, and the exception names that page.
        /// </summary>
        private void ValidatePageNumbers(IEnumerable<long> pageNumbers)
        {
            foreach (long pageNum in pageNumbers)
            {
                ValidatePageNum(pageNum);
            }
        }
    }
}
