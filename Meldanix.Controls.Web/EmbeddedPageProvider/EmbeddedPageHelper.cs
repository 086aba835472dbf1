using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Meldanix.Types;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider
{
	/// <summary>
	/// Helper class to find embedded pages
	/// </summary>
	internal static class EmbeddedPageHelper
	{
		private const string PAGE_RESOURCE_PATH = "EmbeddedPage";
		/// <summary>
		/// Only these page file names can be served from embedded resources; any other name under
		/// the embedded path is left to the previous provider.
		/// </summary>
		private static readonly List<String> ACCEPTED_PAGES = new List<String>() {
			"AddNoteToPage.aspx",
			"ChartViewer.aspx",
			"Close.aspx",
			"CreateNewDocument.aspx",
			"DocumentHistory.aspx",
			"DocumentProperties.aspx",
			"DocumentRevisionDlg.aspx",
			"HtmlSaveFileDialog.aspx",
			"NotesContainer.aspx",
			"print_request.aspx",
			"PrintDialog.aspx",
			"process_request.aspx",
			"Reindex.aspx",
			"Reindex_action.aspx",
			"RevisionComment.aspx",
			"RevisionsRenditions.aspx",
			"SendToFile.aspx",
			"SendToClipboard.aspx",
			"SendToMail.aspx",
			"CloudMail.aspx",
			"SessionExpire.aspx",
			"SessionOverride.aspx",
			"ThumbnailSettings.aspx",
			"ViewKeywords.aspx",
			"ViewThumbnails.aspx",
			"SignDocument.aspx",
			"ViewSignatures.aspx",
			"CaptureSignatureDialog.aspx",
			"ScanOptions.aspx"
		};

		private static readonly IEnumerable<EmbeddedPageResource>? _embeddedPages;

		private static IEnumerable<Assembly>? _assemblies;

		/// <summary>
		/// The resource list is built once per application domain, so pages embedded after this
		/// point are never picked up.
		/// </summary>
		static EmbeddedPageHelper()
		{
			_embeddedPages = GetEmbeddedPages();
		}

		/// <summary>
		/// Finds the embedded page for the given virtual path.
		/// </summary>
		internal static EmbeddedPageResource? FindEmbeddedPage(string virtualPath)
		{
			EmbeddedPageResource? foundResource = null;
			if (ValidVirtualPath(virtualPath))
			{
				string fileName = Path.GetFileName(virtualPath);

				string? assemblyName = String.Empty;
				// The comparer passed here is what makes the lookup case-insensitive, so
				// "close.aspx" still matches "Close.aspx".
				if (ACCEPTED_PAGES.Contains(fileName, new PageNameComprarer()))
				{
					// The name is matched with Contains against manifest resource names, so the
					// resource must be embedded under this namespace prefix followed by the file
					// name.
					assemblyName = $"Meldanix.Controls.Web.EmbeddedPageProvider.Pages.{fileName}";
				}
				if (assemblyName.IsNotNullOrEmpty())
				{
					// If no assembly could be read at startup, the page list is null here and this
					// call throws.
					foundResource = _embeddedPages.FirstOrDefault(a => a.Name.Contains(assemblyName!, StringComparison.InvariantCultureIgnoreCase));
				}
			}
			return foundResource;
		}

		/// <summary>
		/// Gets the list of assemblies to load embedded resources from.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{Assembly}"/> containing the Assemblies.</returns>
		private static IEnumerable<Assembly>? GetAssemblies()
		{
			if (_assemblies == null)
			{
				try
				{
					// GetCallingAssembly returns the assembly that called this method, which
					// decides where pages are looked up; the result is then cached for later
					// calls.
					var assemblies = new List<Assembly>
					{
						Assembly.GetCallingAssembly(),
					};

					_assemblies = assemblies;
				}
				catch
				{
					/**
					 * Assemblies that are not full trust are bad assemblies
					 * they will throw NotSupported exception
					 */
				}
			}
			return _assemblies;
		}

		/// <summary>
		/// Gets the embedded page resources.
		/// </summary>
		/// <returns>An <see cref="IEnumerable{EmbeddedPageResource}"/> containing the embedded page resources.</returns>
		private static IEnumerable<EmbeddedPageResource>? GetEmbeddedPages()
		{
			// An empty or unavailable assembly list leaves the page list null rather than empty.
			if (GetAssemblies() is not IEnumerable<Assembly> assemblies || assemblies.Count() == 0)
			{
				return null;
			}

			var embeddedPages = new List<EmbeddedPageResource>();
			foreach (Assembly assembly in assemblies)
			{
				var assemblyResourceNames = GetNamesOfAssemblyResources(assembly);
				if (assemblyResourceNames == null || assemblyResourceNames.Length == 0)
				{
					continue;
				}

				// Path.GetExtension keeps the leading dot, so the check tests the end of the
				// string, for example ".aspx".
				IEnumerable<string> resoures = assemblyResourceNames.Select(name => new { name, ext = Path.GetExtension(name) })
					.Where(a => a.ext.EndsWith("aspx", StringComparison.InvariantCultureIgnoreCase))
					.Select(a => a.name);

				foreach (string resource in resoures)
				{
					embeddedPages.Add(new EmbeddedPageResource()
					{
						Name = resource,
						AssemblyFullName = assembly.FullName
					});
				}
			}
			return embeddedPages;
		}

		/// <summary>
		/// Returns an open stream for the underlying embeddedpage resource.
		/// </summary>
		/// <param name="embeddedPageResource">The resource file</param>
		/// <returns>An open stream for the underlying embeddedpage resource.</returns>
		internal static Stream? GetEmbeddedPageStream(EmbeddedPageResource embeddedPageResource)
		{

			Assembly? asmBlyResourcefromLoadedAssemblies = GetAssemblies().FirstOrDefault(
				a => a.FullName.Equals(embeddedPageResource.AssemblyFullName, StringComparison.InvariantCultureIgnoreCase));

			// A null return means the recorded assembly is no longer in the cached list.
			return asmBlyResourcefromLoadedAssemblies == null ? null : asmBlyResourcefromLoadedAssemblies.GetManifestResourceStream(embeddedPageResource.Name);
		}

		/// <summary>
		/// Returns an array of Manifest resource names from the given assembly
		/// Some assemblies throw NotSupported Exception so create an empty manifest resource names libsit.
		/// </summary>
		private static string[]? GetNamesOfAssemblyResources(Assembly assembly)
		{
			string[]? assemblyResources = null;
			try
			{
				assemblyResources = assembly.GetManifestResourceNames();
			}
			catch
			{
				/**
				 * Assemblies that are not full trust are bad assemblies
				 * they will throw NotSupported exception
				 */
				assemblyResources = new string[0];
			}
			return assemblyResources!;
		}

		/// <summary>
		/// Determines if we support the given virtual path.
		/// </summary>
		/// <param name="virtualPath">Virtual Path</param>
		/// <returns>True if we support the given virtual path; otherwise, false.</returns>
		private static bool ValidVirtualPath(string virtualPath)
		{
			// We are looking for aspx pages that would reside in the Embedded Assembly EmbeddedPage
			bool valid = false;
			// Both the folder marker and the extension must match before the file name is checked
			// against the list of allowed pages.
			if (virtualPath.Contains(PAGE_RESOURCE_PATH, StringComparison.InvariantCultureIgnoreCase))
			{
				string extension = Path.GetExtension(virtualPath);
				valid = extension.EndsWith("aspx", StringComparison.InvariantCultureIgnoreCase);
			}
			return valid;
		}
	}

	/// <summary>
	/// Class used to track the name of the embedded resource and the assembly it was loaded from.
	/// </summary>
	internal class EmbeddedPageResource
	{
		/// <summary>
		/// Manifest resource name.
		/// </summary>
		public string? Name { get; set; }

		/// <summary>
		/// The full assembly name the embedded resource was loaded from.
		/// </summary>
		public string? AssemblyFullName { get; set; }
	}

	internal class PageNameComprarer : IEqualityComparer<string>
	{

		public bool Equals(string? x, string? y)
		{
			return string.Compare(x, y, true) == 0; // true to ignore cases
		}

		public int GetHashCode(string obj)
		{
			// The hash uses the lower-case form so strings that differ only in case land in the
			// same bucket.
			return obj.ToLower().GetHashCode();
		}
	}
}
