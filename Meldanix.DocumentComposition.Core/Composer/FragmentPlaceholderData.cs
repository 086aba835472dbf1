/*
 * Supplies a whole fragment as a placeholder's value, always reported as formatted text. getValue
 * first looks in Module.Fragments by FullFragmentID. If the fragment is not there, it loads the
 * template (from the shared PlaceholderCache for the same template, otherwise through Module),
 * builds the fragment and stores it for reuse. Both paths add diagnostic comments naming the
 * source template and fragment, using a lazily created ConfigModule, and write a trace entry; a
 * cache hit adds them only if none exist yet. Errors while gathering those names are logged and do
 * not stop composition.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.DocumentComposition.Core.Composer;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Linq;
using System.Text;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
	internal class FragmentPlaceholderData : PlaceholderData, IFragmentPlaceholderData
	{

		#region Init

		/// <summary>
		/// Every constructor chains to this one, so each instance starts with its own new
		/// PlaceholderCache and the module's session.
		/// </summary>
		public FragmentPlaceholderData(Module module)
		{
			Session = module.Session;
			this.PlaceholderCache = new PlaceholderCache();
			this.Module = module;
		}

		internal FragmentPlaceholderData(Module module, ConfigModule configModule)
			: this(module)
		{
			this.ConfigModule = configModule;
		}

		/// <summary>
		/// Only the index map and XPath navigator come from the given cache; the same-template path
		/// in getValue also reads TemplateDocument and PlaceholderDataList from this instance's
		/// cache, so those must be set on it.
		/// </summary>
		public FragmentPlaceholderData(Module module, FullFragmentID fullFragmentID, bool isSameTemplate, DocumentRequestInfo requestInfo, PlaceholderCache cache)
			:
			this(module)
		{
			this.PlaceholderCache.PlaceholderIndexMap = cache.PlaceholderIndexMap;
			this.PlaceholderCache.XPathNavigator = cache.XPathNavigator;
			this.FullFragmentID = fullFragmentID;
			this.IsSameTemplate = isSameTemplate;
			this.RequestInfo = requestInfo;
		}

		#endregion // Init

		#region Properties

		private Module Module
		{
			get;
			set;
		}

		private ConfigModule ConfigModule
		{
			get;
			set;
		}

		public FullFragmentID FullFragmentID
		{
			get;
			set;
		}

		public bool IsSameTemplate
		{
			get;
			set;
		}

		/// <summary>
		/// Stored in PlaceholderCache; the getter tolerates a null cache, the setter does not.
		/// </summary>
		public WordprocessingDocument TemplateDocument
		{
			get
			{
				return PlaceholderCache?.TemplateDocument;
			}
			set
			{
				PlaceholderCache.TemplateDocument = value;
			}
		}

		public DocumentRequestInfo RequestInfo
		{
			get;
			set;
		}


		/// <summary>
		/// Always FormattedText, so Fragment.Compose hands this data to its formatted-text
		/// handling.
		/// </summary>
		public override PlaceholderContents PlaceholderContents
		{
			get { return PlaceholderContents.FormattedText; }
		}

		#endregion // Properties

		#region Methods

		protected override object getValue()
		{
			// Null only when both IDs are zero or negative; template ID 5 with fragment ID 0 still
			// proceeds.
			if (FullFragmentID.TemplateID <= 0 && FullFragmentID.FragmentID <= 0)
			{
				return null;
			}

			Fragment fragment = null;
			WordprocessingDocument templateDocument = null;
			PlaceholderDataList placeholderDataList = null;

			if (Module.Fragments.TryGetValue(FullFragmentID, out fragment))
			{
				// A cached fragment adds comments only when this instance has none, so repeated
				// reads do not duplicate them.
				if (Comments.Count == 0)
				{
					AddCommentsForFragments();
				}

				return fragment;
			}
			else
			{
				if (IsSameTemplate)
				{
					templateDocument = PlaceholderCache.TemplateDocument;
					placeholderDataList = PlaceholderCache.PlaceholderDataList;
				}
				else
				{
					templateDocument = Module.GetWordprocessingDocument(FullFragmentID.TemplateID);
					placeholderDataList = OpenXMLTools.GetPlaceholderDataList(Module, RequestInfo, templateDocument, FullFragmentID.TemplateID, PlaceholderCache);
				}
				// The cache is checked again after loading, and the fragment is built and added
				// only when still absent.
				if (!Module.Fragments.TryGetValue(FullFragmentID, out fragment))
				{
					// The inverse of MatchDestinationStyle and the field's exclusive-edit flag are
					// passed on to control how the fragment is built.
					fragment = OpenXMLTools.GetFragmentOrRepeater(templateDocument, FullFragmentID.FragmentID, placeholderDataList, !MatchDestinationStyle, Common.Core.DocumentComposition.ContentControlType.Fragment, false, Field.TemplateFieldFormat.IsExclusiveEdit);
					Module.Fragments.Add(FullFragmentID, fragment);
				}

				AddCommentsForFragments();

				return fragment;
			}
		}

		/// <summary>
		/// The format string yields "Building Fragment: T.F" or, with error set, "Error while
		/// building Fragment: T.F". A line naming the source template and one naming the
		/// placeholder follow.
		/// </summary>
		private void writeToTraceLog(string fragmentName, string templateName, bool error = false)
		{
			StringBuilder traceLogEntry = new StringBuilder();

			traceLogEntry.Append(string.Format("{0}uilding Fragment: {1}.{2}", error ? "Error while b" : "B", FullFragmentID.TemplateID, FullFragmentID.FragmentID));
			if (!string.IsNullOrEmpty(fragmentName))
			{
				traceLogEntry.Append("(" + fragmentName + ")");
			}
			traceLogEntry.AppendLine();
			if (IsSameTemplate)
			{
				traceLogEntry.Append("Fragment inserted from Template: Local Fragment");
			}
			else if (!string.IsNullOrEmpty(templateName))
			{
				traceLogEntry.Append("Fragment inserted from Template: " + templateName);
			}

			traceLogEntry.AppendLine();
			traceLogEntry.Append(string.Format("Document Fragment Placeholder: {0}.{1}({2})", FullFragmentID.TemplateID, PlaceholderID, this.Name));
			Logger.ILogger.LogWithProfile(LogLevel.Trace,
					"Document Composition",
					traceLogEntry.ToString());
		}

		/// <summary>
		/// Looks up the fragment's name among the template's fragments and the template's name,
		/// then adds a source comment (local fragment or template name) and a fragment-name comment
		/// when known.
		/// </summary>
		private void AddCommentsForFragments()
		{
			string fragmentName = string.Empty;
			string templateName = string.Empty;
			if (ConfigModule == null)
			{
				// Created on demand from the session and the module's license manager when the
				// short constructor was used.
				ConfigModule = new ConfigModule(Session, Module.LicenseManager);
			}
			try
			{

				Shared.Data.Fragment fragment = ConfigModule.GetFragments(FullFragmentID.TemplateID).FirstOrDefault(f => f.ID == this.FullFragmentID.FragmentID);
				if (fragment != null)
				{
					fragmentName = fragment.Name;
				}

				Shared.Data.Template template = ConfigModule.GetTemplate(FullFragmentID.TemplateID);
				if (template != null)
				{
					templateName = template.Name;
				}
				else
				{
					Logger.ILogger.LogWithProfile(LogLevel.Warning,
					"Document Composition",
					"Template referenced by Fragment not found.");
				}


				if (IsSameTemplate)
				{
					Comments.Add(new DocCompComments(Localization.Strings.GetString("STR_DC_Fragment_Inserted_FromTemplate"), Localization.Strings.GetString("STR_LocalFragment")));
				}
				else if (!string.IsNullOrEmpty(templateName))
				{
					Comments.Add(new DocCompComments(Localization.Strings.GetString("STR_DC_Fragment_Inserted_FromTemplate"), templateName));
				}

				if (!string.IsNullOrEmpty(fragmentName))
				{
					Comments.Add(new DocCompComments(Localization.Strings.GetString("STR_DC_Fragment_Name"), fragmentName));
				}

				writeToTraceLog(fragmentName, templateName);

			}
			catch (Exception)
			{
				writeToTraceLog(fragmentName, templateName, error: true);
				var message = "An exception occurred while adding diagnostic comments to Fragment {FragmentId}. Continuing with composition.";
				Logger.ILogger.LogWithProfile(LogLevel.Warning, "Document Composition", message, FullFragmentID.FragmentID);
				return;
			}
		}

		#endregion // Methods

	}
}
