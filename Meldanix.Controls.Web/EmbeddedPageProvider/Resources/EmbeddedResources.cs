using System;
using System.Web.UI;
using Meldanix.Applications.Web.EmbeddedResourceProvider;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Resources
{
	/// <summary>
	/// Resource names must exactly match the manifest names of the embedded files, because they are
	/// looked up by their full namespace path.
	/// </summary>
	public class EmbeddedResources
	{
		public const string MaterialIcons = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Styles.material-icons.css";
		public const string ChartViewer = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Styles.ChartViewer.css";
		public const string ChartViewerJS = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Scripts.chartviewer.js";
		public const string SignDocumentJS = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Scripts.SignDocument.js";
		public const string PrintDialogConfigJS = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Scripts.PrintDialogConfig.js";
		public const string CopyToClipboardJS = "Meldanix.Controls.Web.EmbeddedPageProvider.Resources.Scripts.CopyToClipboard.js";

		public static string GetWebResourceUrl(Page? page, string resourceName)
		{
			if (page == null)
			{
				// The string passed here becomes the exception's parameter name, not its message.
				throw new ArgumentNullException("The Page object cannot be null.");
			}

			// The URL is created against this type's assembly, so the resource has to be embedded
			// in this assembly and allowed as a web resource.
			return page.ClientScript.GetWebResourceUrl(typeof(EmbeddedResources), resourceName);
		}

		public static LiteralControl GetStyleLiteralControl(Page? page, string resourceName, string? id = null)
		{
			string url = GetWebResourceUrl(page, resourceName);
			// When no id is given, the first placeholder is filled with an empty string, which
			// leaves a double space inside the tag.
			string librayCSSTag = string.Format("<link {1} rel='stylesheet' type='text/css' href='{0}' />", url, id.IsNullOrEmpty() ? "" : $"id=\"{id}\"");
			return new LiteralControl(librayCSSTag);
		}

		/// <summary>
		/// Registers the SignDocument embedded javascript file into the <see cref="EmbeddedResourceManager"/>.
		/// </summary>
		/// <param name="embeddedResourceManager">An <see cref="EmbeddedResourceManager"/>.</param>
		public static void AddSignDocument(EmbeddedResourceManager? embeddedResourceManager)
		{
			IncludeClientScriptResource(
				embeddedResourceManager,
				SignDocumentJS,
				"SignDocumentScript");
		}

		/// <summary>
		/// Registers the CopyToClipboard embedded javascript file into the <see cref="EmbeddedResourceManager"/>.
		/// </summary>
		/// <param name="embeddedResourceManager">An <see cref="EmbeddedResourceManager"/>.</param>
		public static void AddCopyToClipboard(EmbeddedResourceManager? embeddedResourceManager)
		{
			IncludeClientScriptResource(
				embeddedResourceManager,
				CopyToClipboardJS,
				"CopyToClipboardScript");
		}

		/// <summary>
		/// Registers the PrintDialogConfig embedded javascript file into the <see cref="EmbeddedResourceManager"/>.
		/// </summary>
		/// <param name="embeddedResourceManager">An <see cref="EmbeddedResourceManager"/>.</param>
		public static void AddPrintDialogConfig(EmbeddedResourceManager? embeddedResourceManager)
		{
			IncludeClientScriptResource(
				embeddedResourceManager,
				PrintDialogConfigJS,
				"PrintDialogConfigScript");
		}

		/// <summary>
		/// Registers the given client script to the given <see cref="EmbeddedResourceManager"/>.
		/// ASP.NET AJAX only supports one embedded resource per assembly, so we delegated 
		/// this function to the <see cref="Applications.Web.EmbeddedResourceProvider.ExtendedScriptCollection"/> class.
		/// </summary>
		/// <param name="embeddedResourceManager">The <see cref="EmbeddedResourceManager"/>.</param>
		/// <param name="resourceName">The resource name.</param>
		/// <param name="id">The id.</param>
		private static void IncludeClientScriptResource(
			EmbeddedResourceManager embeddedResourceManager,
			string resourceName,
			string id)
		{
			// The id is the key for the script include; using the same id again refers to the same
			// script entry.
			embeddedResourceManager.Scripts.Include<EmbeddedResources>(id, resourceName);
		}

		/// <summary>
		/// Registers a client script web resource with embedded resources.
		/// </summary>
		/// <param name="page">Current Page</param>
		/// <param name="resourceName">Manifest Resource Name</param>
		public static void RegisterClientScriptResource(Page? page, string resourceName)
		{
			if (page == null)
			{
				throw new ArgumentNullException("The Page object cannot be null.");
			}

			page.ClientScript.RegisterClientScriptResource(typeof(EmbeddedResources), resourceName);
		}
	}
}
