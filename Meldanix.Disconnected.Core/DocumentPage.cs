using System;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Unity;

namespace Meldanix.Disconnected.Core
{
	/// <summary>
	/// Represents a document page object within the OnBase object model.
	/// </summary>
	/// <remarks>
	/// The <see cref="IDocumentPage"/> interface exposes properties used to describe or otherwise act upon
	/// a <see cref="Document"/> page.  This includes page settings, size, DPI, and other features.
	/// </remarks>
	internal sealed class DocumentPage : IDocumentPage
	{
		/// <summary>
		/// Flip, FileExtension, Page and Rotation are read from this object on every call, so later
		/// changes to it show through.
		/// </summary>
		private readonly DocumentPageDataObject _dataObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentPage"/> class.
		/// </summary>
		/// <param name="dataObject">The <see cref="DocumentPageDataObject"/> to create the document page from.</param>
		/// <exception cref="ArgumentNullException">The value of <paramref name="dataObject"/> is <see langword="null" />.</exception>
		public DocumentPage(DocumentPageDataObject dataObject)
		{
			// A null data object is rejected here, so the properties never have to check for null.
			Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));

			_dataObject = dataObject;
		}

		/// <summary>
		/// Gets the flip view of this page.
		/// </summary>
		/// <value>
		/// One of the <see cref="PageFlip"/> enumeration values that indicates the flip status of this page.
		/// </value>
		public PageFlip Flip => _dataObject.Flip;

		/// <summary>
		/// Gets the file extension for this page.
		/// </summary>
		/// <value>The file extension, such as TIF or PDF, including the dot character (for example, ".tif").</value>
		/// <seealso cref="DocumentPageDataObject.FileExtension"/>
		public string FileExtension => _dataObject.FileExtension;

		/// <summary>
		/// Gets the horizontal dots-per-inch (DPI) of the page.
		/// </summary>
		/// <value>
		/// The resolution, in dots per inch, of the page measured horizontally.
		/// </value>
		public long HorizontalDPI => 0L;

		/// <summary>
		/// Gets a value indicating whether this page has no content.
		/// </summary>
		/// <value>Always returns <see langword="false"/>.</value>
		public bool IsBlank => false;
		
		/// <summary>
		/// Gets the page number of this page.
		/// </summary>
		/// <value>The zero-based number of this page within the document.</value>
		public long Page => _dataObject.Page;

		/// <summary>
		/// Gets the rotational orientation of a page.
		/// </summary>
		/// <value>
		/// One of the <see cref="PageRotation"/> enumeration values that indicates the rotation of the page.
		/// </value>
		public PageRotation Rotation => _dataObject.Rotation;

		/// <summary>
		/// Gets the vertical dots-per-inch (DPI) of the page.
		/// </summary>
		/// <value>
		/// The resolution, in dots per inch, of the page measured vertically.
		/// </value>
		public long VerticalDPI => 0L;

		/// <summary>
		/// This throws NotSupportedException whether it is called through the class or the
		/// interface.
		/// </summary>
		public long ImageType => throw new NotSupportedException();

		/// <summary>
		/// Gets the ID of the display type for this page.
		/// </summary>
		/// <exception cref="NotSupportedException">
		/// Thrown because this feature does not apply to disconnected objects.
		/// </exception>
		DisplayType IDocumentPage.DisplayTypeID => throw new NotSupportedException();

		/// <summary>
		/// These explicit members can be reached only through IDocumentPage, and every one of them
		/// throws NotSupportedException.
		/// </summary>
		string IDocumentPage.RelativePath => throw new NotSupportedException();

		long IDocumentPage.DiskgroupID => throw new NotSupportedException();

		long IDocumentPage.LogicalPlatterID => throw new NotSupportedException();

		long IDocumentPage.FileTypeID => throw new NotSupportedException();

		string IDocumentPage.Extension => throw new NotSupportedException();
	}
}
