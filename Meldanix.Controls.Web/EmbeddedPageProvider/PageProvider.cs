using System;
using System.Collections;
using System.IO;
using System.Web.Caching;
using System.Web.Hosting;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider
{
	/// <summary>
	/// Represents an EmbeddedPageVirtualFile.
	/// </summary>
	internal class EmbeddedPageVirtualFile : System.Web.Hosting.VirtualFile
	{
		// Hold on to the EmbeddedPageResource representation of the file.

		private EmbeddedPageResource _embeddedPage;

		/// <summary>
		/// Initializes a new instance of the <see cref="EmbeddedPageVirtualFile"/> class.
		/// </summary>
		/// <param name="virtualPath">Virtual Path</param>
		/// <param name="embeddedPage">Embedded Page Resource</param>
		public EmbeddedPageVirtualFile(string virtualPath, EmbeddedPageResource embeddedPage) : base(virtualPath)
		{
			_embeddedPage = embeddedPage;
		}

		/// <summary>
		/// Open a stream to the embedded page.
		/// </summary>
		/// <returns>An open Stream to the page; otherwise, null.</returns>
		public override Stream? Open()
		{
			// This can return null if the resource assembly cannot be found.
			return EmbeddedPageHelper.GetEmbeddedPageStream(_embeddedPage);
		}
	}

	/// <summary>
	/// Represents a VirtualPathProvider.
	/// </summary>
	public class EmbeddedPageVirtualPathProvider : VirtualPathProvider
	{
		/// <summary>
		/// Method that is called before application starts.
		/// </summary>
		public static void PreApplicationStart()
		{
			// Register the virtual path provider
			var virtualPathProvider = new EmbeddedPageVirtualPathProvider();
			// Providers registered later wrap this one; it falls back to Previous for any path it
			// does not serve.
			HostingEnvironment.RegisterVirtualPathProvider(virtualPathProvider);
		}

		/// <summary>
		/// Determines whether a specified virtual path is within the virtual file system.
		/// </summary>
		/// <param name="virtualPath">Virtual Path</param>
		/// <returns>True if the virtual path is represented in the virtual file system by this provider; otherwise, false.</returns>
		public override bool FileExists(string virtualPath)
		{
			bool exists = false;
			// Check if the URl is for our EmbeddedPage
			EmbeddedPageResource? resource = EmbeddedPageHelper.FindEmbeddedPage(virtualPath);
			if (resource != null)
			{
				exists = true;
			}
			else
			{
				// Paths it does not recognise are passed down the chain so that ordinary files on
				// disk keep working.
				exists = Previous.FileExists(virtualPath);
			}
			return exists;
		}

		/// <summary>
		/// Creates a cache dependency for the specified virtual paths.
		/// </summary>
		/// <param name="virtualPath">Virtual Path</param>
		/// <param name="virtualPathDependencies">Dependencies</param>
		/// <param name="utcStart">Start Date/Time</param>
		/// <returns>A <see cref="CacheDependency"/> object.</returns>
		public override CacheDependency? GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
		{
			CacheDependency? cache = null;

			// If we are loading the virtual path by the provider we do not
			// cache route, otherwise, we can get this provider cache dependency
			if (EmbeddedPageHelper.FindEmbeddedPage(virtualPath) == null)
			{
				cache = Previous.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
			}
			return cache;
		}

		/// <summary>
		/// Gets a virtual file from the virtual file system.
		/// </summary>
		/// <param name="virtualPath">Virtual Path</param>
		/// <returns>A <see cref="VirtualFile"/> object.</returns>
		public override VirtualFile? GetFile(string virtualPath)
		{
			VirtualFile? file = null;
			// Check if the URl is for our EmbeddedPage
			EmbeddedPageResource? resource = EmbeddedPageHelper.FindEmbeddedPage(virtualPath);
			if (resource != null)
			{
				file = new EmbeddedPageVirtualFile(virtualPath, resource);
			}
			else
			{
				// The next provider in the chain handles every other file.
				file = Previous.GetFile(virtualPath);
			}
			return file;
		}
	}
}
