/*
 * Resolves document pages to URLs and opens read streams on them for the session passed to the
 * constructor. Core document pages are wrapped in DGPageInfo, mounted on a volume and given a URL
 * bounded by GetPageBounds; other pages get an external document URL. The stream methods resolve
 * first, then log and rethrow any failure. Raw file paths are tried as given, then in mapped form.
 */
namespace Meldanix.PlatterManagement.Core
{
	using Meldanix.PlatterManagement.Dependencies;
	using System;
	using System.IO;
	using Meldanix.Common;
	using Meldanix.PlatterManagement.Core.StorageImpl;
	using Meldanix.Types;
	using Guard = Meldanix.Common.Guard;

	internal class Retrieval : IPMRetrieval, IRetrieval
	{
		/// <summary>
		/// Supplies the factory for file access and mounting, and the logger every method reports
		/// through.
		/// </summary>
		private IPMSessionContext _context;

		internal Retrieval(IPMSessionContext context)
		{
			Guard.VerifyArgumentNotNull<IPMSessionContext>(context, "IPMSessionContext");
			_context = context;
		}

		#region IRetrieval Implementation
		public Url ResolveUrl(IDocumentPagePM page)
		{
			return this.ResolvePMUrl(page);
		}

		public Stream GetFileStream(IDocumentPagePM page)
		{
			Guard.VerifyArgumentNotNull<IDocumentPagePM>(page, "DocumentPage");
			try
			{
				return ResolveUrl(page).GetFileStream();
			}
			catch(Exception ex)
			{
				// The error is logged, then rethrown with its original stack, so callers still see
				// the failure.
				_context.Logger.LogError(ex);
				throw;
			}			
		}

		public Stream GetDocStream(IDocumentPagePM page)
		{
			Guard.VerifyArgumentNotNull<IDocumentPagePM>(page, "DocumentPage");
			try
			{
				return ResolveUrl(page).GetDocStream();
			}
			catch (Exception ex)
			{
				_context.Logger.LogError(ex);
				throw;
			}	
		}

		/// <summary>
		/// Tries the path as given first, then its DDS-mapped form. Returns null when neither
		/// exists.
		/// </summary>
		public Stream OpenFileReadStream(string filepath)
		{
			IFileAccessImpl fileAccess = _context.Factory.GetFileAccessImpl();
			
			if (fileAccess.Exists(_context.Logger, filepath, null, true))
			{
				return fileAccess.OpenFileReadStream(_context, filepath);
			}
			else
			{
				string mappedPath;
				// Reached only when the given path does not exist; if mapping fails or the mapped
				// path is missing too, null is returned below.
				if (fileAccess.MapDDSPath(filepath, out mappedPath, false))
				{
					if(fileAccess.Exists(_context.Logger, mappedPath, null, true))
					{
						return fileAccess.OpenFileReadStream(_context, mappedPath);
					}
				}
			}
			return null;
		}

		public PMUrl ResolvePMUrl(IDocumentPagePM page)
		{
			Guard.VerifyArgumentNotNull<IDocumentPagePM>(page, "page");
			if (page.IsCoreDocument)
			{
				return ResolvePMUrl(new DGPageInfo(page));
			}
			else
			{
				return new ExternalDocumentUrl(_context, page.AsExternalDocumentPage());
			}
		}

		public PMUrl ResolvePMUrl(DGPageInfo pageInfo)
		{
			// Mounting comes first because its results supply both the mount path that builds the
			// URL and the physical platter number.
			MountResults results = _context.Factory.GetMounting().MountFileOnVolume(pageInfo);
			long offset, size;
			GetPageBounds(pageInfo, out offset, out size);
			PMUrl url = results.MountPath.CreateUrl(_context, pageInfo, offset, size, results.PhysicalPlatterNum);
			// Later log entries can then be tied to this URL.
			_context.Logger.SetLogUrl(url);
			return url;
		}

		/// <summary>
		/// For the listed display types the whole file is used: offset 0 and size -1. Otherwise the
		/// page's own offset and size are used, with a size of 0 also becoming -1.
		/// </summary>
		internal static void GetPageBounds(DGPageInfo pageInfo, out long offset, out long size)
		{
			offset = 0;
			size   = -1;
			switch (pageInfo.DisplayTypeID)
			{
				case DisplayType.HPPcl:
				case DisplayType.PclFilter:
				case DisplayType.AFP:
				case DisplayType.PclDictionary:
				case DisplayType.DJDE:
				case DisplayType.PclFullSize:
				case DisplayType.PclSelfContain:
				case DisplayType.PclOld:
				case DisplayType.HPPcl2:
					break;
				default:
					offset = pageInfo.Offset;
					size   = pageInfo.Size;
					// Example: offset 4096 with size 0 gives offset 4096 and size -1.
					if (size == 0)  size = -1;
					break;
			}
		}

		#endregion
	}
}
