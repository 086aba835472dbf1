/*
 * Builds the HTML for a WorkView view or screen as a tree of elements under one div and renders
 * that tree to a string. PreRender must run first. It checks the settings, chooses the screen path
 * or the view path, and fills the container's data entries and attributes. It then builds the
 * children in one of two ways: V2 parses a designer stylesheet template, and V3 walks a component
 * template. In V2, Workview tags are replaced by view item controls chosen by item type, and every
 * placed item is recorded in _foundViewItems so that duplicates and unplaced items can be
 * reported. V3 output is rendered once per template and UI culture and kept in a per-data-source
 * cache, and RenderTo then writes the finished tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web.UI;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Solutions;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using HtmlAgilityPack;
using Meldanix.Logging;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components;
using System.Drawing;
using Meldanix.WorkView.Solutions;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Providers;
using ITemplate = Meldanix.WorkView.Solutions.ITemplate;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
	/// <summary>
	/// Both constructors start a "div", so the whole output sits in one container element.
	/// PreRender sets that container's ID, classes, styles and data entries.
	/// </summary>
	internal class HtmlView : HTMLElement, IWorkViewScreen
	{
		/// <summary>
		/// Maps a string key to rendered HTML. ProcessV3Template keeps one per data source in the
		/// private cache, keyed by template UUID and UI culture LCID.
		/// </summary>
		private class TemplateCollection : LockingItemCollection<string, string>
		{
		}

		public bool IsInitialized { get; private set; }

		/// <summary>
		/// Anyone can set this, but only this class and its subclasses can read it. Every build
		/// step reads the session, the data source name and the debugging flag from it.
		/// </summary>
		public IWorkViewScreenSettings Settings
		{
			protected get
			{
				return _settings;
			}
			set
			{
				if (_settings != value)
				{
					_settings = value;
				}
			}
		}

		/// <summary>
		/// Starts as the constructor's view, which is null for the screen constructor. PreRender
		/// replaces it with the target view when the view is a redirection.
		/// </summary>
		public IView View
		{
			get
			{
				return _view;
			}
		}

		/// <summary>
		/// Returns a new, empty collection; it is the callback given to the static
		/// renderedTemplateDictionaryLoader field.
		/// </summary>
		private static TemplateCollection loadRenderedTemplateDictionary(string datasourceName)
		{
			return new TemplateCollection();
		}

		public HtmlView(IWorkViewScreenSettings settings, IRuleBuilderResolver ruleBuilderResolver, IView view) : base("div")
		{
			Settings = settings;
			_ruleBuilderResolver = ruleBuilderResolver;
			_view = view;
		}

		/// <summary>
		/// Leaves the view null, so only screens with a template can be prepared. The view path in
		/// PreRender stops at the null guard on View.
		/// </summary>
		public HtmlView(IWorkViewScreenSettings settings, IRuleBuilderResolver ruleBuilderResolver) : base("div")
		{
			Settings = settings;
			_ruleBuilderResolver = ruleBuilderResolver;
			_view = null;
		}

		/// <summary>
		/// Call after PreRender. Renders the whole tree into a StringWriter and hands the string
		/// back through renderedcontrol. When the settings are HtmlScreenControlSettings, it logs
		/// the start and the elapsed milliseconds at the render log level.
		/// </summary>
		public void RenderTo(ref object renderedcontrol)
		{
			DateTime start = DateTime.Now;
			(Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(LOG_LEVEL_RENDER, delegate
			{
				return string.Format(@"Rendering View {0} ({1})", View?.DisplayName, View?.ID);
			});
			using (StringWriter stringWriter = new StringWriter())
			{
				using (HtmlTextWriter htmlTextWriter = new HtmlTextWriter(stringWriter, Settings.Debugging ? @"    " : string.Empty))
				{
					// With debugging off, newlines and indentation are suppressed so the markup
					// comes out on one line. With debugging on, four-space indentation keeps it
					// readable.
					if (!Settings.Debugging)
					{
						htmlTextWriter.NewLine = string.Empty;
						htmlTextWriter.Indent = 0;
					}
					Render(htmlTextWriter);
					// Read inside the writer's using block, after Render has written everything.
					renderedcontrol = stringWriter.ToString();
				}
			}
			(Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(LOG_LEVEL_RENDER, () => string.Format(@"Rendering finished for View {0} ({1}) in {2}ms.", View?.DisplayName, View?.ID, (DateTime.Now - start).TotalMilliseconds));
		}

		/// <summary>
		/// V2 path: treats the view's StyleSheet text as the designer HTML template. The template's
		/// root element is not emitted; its attributes move onto this container and its element
		/// children become this element's children. Depends on _viewItems having been loaded by
		/// PreRender.
		/// </summary>
		private void ParseDesignerViewTemplate()
		{
			HtmlDocument htmlDocument = new HtmlDocument();
			Meldanix.WorkView.Core.Solutions.View view = (View as Meldanix.WorkView.Core.Solutions.View);
			// Only the CRLF pair is removed before parsing; a lone \n stays in the text.
			string templateHtml = view.StyleSheet.Trim().Replace("\r\n", string.Empty);
			// A template that is blank after trimming stops the whole view with an exception
			// instead of rendering an empty container.
			if (string.IsNullOrWhiteSpace(templateHtml))
			{
				throw new Exception(string.Format(@"View '{0}'({1}) template is corrupt or missing.", ((IComponent)View).Name, View.ID));
			}
			IGlobalStyle globalStyle = ServiceProvider.GetRequiredService<IGlobalStyleProvider>().GetGlobalStyle(_settings.Session.DataSourceName, GlobalStyleType.Label);
			if (globalStyle != null && !string.IsNullOrEmpty(globalStyle.Style))
			{
				// The label class is swapped only where it appears as the unquoted text
				// "class=dranerel_wv_label " with a trailing space. Quoted forms are left unchanged.
				templateHtml = templateHtml.Replace(string.Format(@"class={0} ", @"dranerel_wv_label"), string.Format(@"class={0} ", globalStyle.Style));
			}
			htmlDocument.LoadHtml(templateHtml);
			HtmlNode documentNode = htmlDocument.DocumentNode;
			// Copies the root's attributes except the designer-only ones and id, because PreRender
			// sets the container's ID from the view ID.
			foreach (HtmlAttribute htmlAttribute in documentNode.FirstChild.Attributes)
			{
				if (!DESIGNER_TAG_ATTRIBUTES.Contains(htmlAttribute.Name.ToLowerInvariant()) && htmlAttribute.Name.ToLowerInvariant() != @"id")
				{
					string attributeValue = htmlAttribute.Value;
					if (htmlAttribute.Name.ToLowerInvariant().Equals(@"class"))
					{
						// This guarantees the container always carries the dranerel_wv_view class,
						// whether the template supplies a class or not.
						if (!attributeValue.ToLowerInvariant().Contains(@"dranerel_wv_view"))
						{
							attributeValue = string.Format(@"{0} {1}", @"dranerel_wv_view", htmlAttribute.Value);
						}
						// Set whenever the root has any class attribute, so the fallback below
						// adds a bare class only when the root had none.
						_hasViewClassBeenAdded = true;
					}
					_attributes.Add(htmlAttribute.Name, attributeValue, false);
				}
			}
			if (!_hasViewClassBeenAdded)
			{
				_attributes.Add(@"class", @"dranerel_wv_view", false);
			}
			// Comments and text directly under the root are dropped. A failure in one child is
			// logged and only that child's subtree is lost; the other children still render.
			foreach (HtmlNode htmlNode in documentNode.FirstChild.ChildNodes)
			{
				if (htmlNode.NodeType != HtmlNodeType.Comment && htmlNode.NodeType != HtmlNodeType.Text)
				{
					try
					{
						_children.Add(ProcessHtmlNodeIntoControl(htmlNode));
					}
					catch (Exception exception)
					{
						ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
					}
				}
			}
			// The count comparison is a quick check; the loop then names each view item whose ID
			// was never recorded while building the tree. Example: with 5 items and 4 placed, one
			// "Unable to locate ... in stylesheet" message is written for the fifth.
			if (_foundViewItems.Keys.Count < _viewItems.Count)
			{
				foreach (IViewItem viewItem in _viewItems)
				{
					Meldanix.WorkView.Core.Solutions.ViewItem viewItem2 = (Meldanix.WorkView.Core.Solutions.ViewItem)viewItem;
					if (!_foundViewItems.ContainsKey(viewItem2.ID))
					{
						string message = string.Format(@"Unable to locate ViewItem with name ""{0}"" for view ""{1}""({2}{3}) in stylesheet.", new object[]
						{
							viewItem2.ItemName,
							View.DisplayName,
							View.ID,
							View.IsRedirection ? string.Format(@" redirected to {0} ({1})", View.DisplayName, View.ID) : string.Empty
						});
						ErrorViewerWriter.WriteMessage(message, new object[0]);
						(Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(LOG_LEVEL_RENDER, () => message);
					}
				}
			}
		}

		/// <summary>
		/// Converts one parsed node and recurses into its element children. Ordinary tags are
		/// copied as elements, and a Workview tag is replaced by the view item control named in its
		/// first attribute.
		/// </summary>
		private IHtmlElement ProcessHtmlNodeIntoControl(HtmlNode node)
		{
			HTMLElement htmlelement = null;
			if (node.Name.ToLowerInvariant() != WORKVIEW_NAMESPACE_TAG_NAME.ToLowerInvariant())
			{
				// Void elements get none of the text and child handling below.
				bool flag = HTMLElement.VOID_ELEMENTS.Contains(node.Name.ToLowerInvariant());
				if (flag)
				{
					if (node.Name.ToLowerInvariant() == HTML_TAG_IMG)
					{
						htmlelement = ProcessHtmlImgElement(node);
					}
					else
					{
						htmlelement = new HTMLVoidElement(node.Name);
					}
				}
				else
				{
					htmlelement = new HTMLElement(node.Name);
				}
				foreach (HtmlAttribute htmlAttribute in node.Attributes)
				{
					if (!DESIGNER_TAG_ATTRIBUTES.Contains(htmlAttribute.Name.ToLowerInvariant()))
					{
						if (flag)
						{
							// The src of an img is not copied, because ProcessHtmlImgElement has
							// already set the source from the resource or the file.
							if (!(node.Name.ToLowerInvariant() == HTML_TAG_IMG) || !(htmlAttribute.Name == @"src"))
							{
								((HTMLVoidElement)htmlelement).Attributes.Add(htmlAttribute.Name, htmlAttribute.Value, false);
							}
						}
						else
						{
							htmlelement.Attributes.Add(htmlAttribute.Name, htmlAttribute.Value, false);
						}
					}
				}
				if (!flag)
				{
					// A missing or non-numeric data-viewitemid leaves 0, which sends the node down
					// the ordinary child-processing branch.
					long dataViewItemID = 0L;
					if (node.Attributes[@"data-viewitemid"] != null)
					{
						long.TryParse(node.Attributes[@"data-viewitemid"].Value, out dataViewItemID);
					}
					HtmlNode firstChild = node.ChildNodes.FirstOrDefault<HtmlNode>();
					// In this branch the node's leading text is the view item's caption. The
					// node's other children are not processed, and if no item has that ID the
					// element is left with no content.
					if (dataViewItemID > 0L && firstChild != null && firstChild.NodeType == HtmlNodeType.Text)
					{
						IEnumerable<IViewItem> matchingItems = from x in _viewItems
						where x.ID == dataViewItemID
						select x;
						if (matchingItems != null && matchingItems.FirstOrDefault<IViewItem>() != null)
						{
							IViewItem viewItem = matchingItems.FirstOrDefault<IViewItem>();
							LocalizedConfigItem localizedName = LocalizedConfigItem.GetLocalizedName(_settings.Session.DataSourceName, ConfigurationItemType.WorkViewViewItem, viewItem.ID);
							// When the view item has a localized name, it overrides the template's
							// text.
							htmlelement.InnerHTML = (localizedName == null) ? ((HtmlTextNode)firstChild).Text.Trim() : localizedName.TranslatedValue.Trim();
							if (!_foundViewItems.ContainsKey(viewItem.ID))
							{
								_foundViewItems.Add(viewItem.ID, viewItem.ItemName);
							}
							else
							{
								ErrorViewerWriter.WriteMessage(string.Format(@"Duplicate ViewItem with name ""{0}"" for view ""{1}""({2}{3}) in designer template.", new object[]
								{
									viewItem.ItemName + " (" + viewItem.ID.ToString() + ")",
									View.DisplayName,
									View.ID,
									View.IsRedirection ? string.Format(@" redirected to {0} ({1})", View.DisplayName, View.ID) : string.Empty
								}), new object[0]);
							}
						}
					}
					else
					{
						// Only element children become child elements. Each non-blank text child
						// overwrites InnerHTML, so the last one wins. Example: "<p> a <b>x</b> b
						// </p>" ends with InnerHTML "b" and one b child whose InnerHTML is "x".
						foreach (HtmlNode childNode in node.ChildNodes)
						{
							if (childNode.NodeType != HtmlNodeType.Comment && childNode.NodeType != HtmlNodeType.Text)
							{
								htmlelement.Children.Add(ProcessHtmlNodeIntoControl(childNode));
							}
							if (childNode.NodeType == HtmlNodeType.Text && ((HtmlTextNode)childNode).Text.Trim().IsNotNullOrEmpty())
							{
								htmlelement.InnerHTML = ((HtmlTextNode)childNode).Text.Trim();
							}
						}
					}
				}
			}
			else
			{
				// The first attribute's value is taken as the view item name, whatever that
				// attribute is called. Names are matched case-sensitively.
				string viewItemName = node.Attributes.First<HtmlAttribute>().Value;
				IEnumerable<IViewItem> enumerable = (from x in _viewItems
				where x.ItemName == viewItemName
				select x).ToList<IViewItem>();
				if (enumerable == null || enumerable.FirstOrDefault<IViewItem>() == null)
				{
					string message = String.Format("Unable to locate ViewItem with name \"{0}\" for view \"{1}\"({2}{3}) in database.", new object[]
					{
						viewItemName,
						View.DisplayName,
						View.ID,
						View.IsRedirection ? String.Format(" redirected to {0} ({1})", View.DisplayName, View.ID) : String.Empty
					});
					ErrorViewerWriter.WriteMessage(message, new object[0]);
					(Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(LOG_LEVEL_RENDER, () => message);
					// An unknown name still yields an empty span, so the surrounding layout is
					// kept.
					htmlelement = new HTMLElement("span");
				}
				else
				{
					IViewItem viewItem = enumerable.First<IViewItem>();
					// Only the first Workview tag for an item gets a control. Later tags for the
					// same item are reported as duplicates, and htmlelement stays null for them.
					if (!_foundViewItems.ContainsKey(viewItem.ID))
					{
						_foundViewItems.Add(viewItem.ID, viewItem.ItemName);
						htmlelement = ReplaceDesignerViewItemsTemplates(viewItem);
					}
					else
					{
						ErrorViewerWriter.WriteMessage(string.Format(@"Duplicate ViewItem with name ""{0}"" for view ""{1}""({2}{3}) in designer template.", new object[]
						{
							viewItem.ItemName + " (" + viewItem.ID.ToString() + ")",
							View.DisplayName,
							View.ID,
							View.IsRedirection ? string.Format(@" redirected to {0} ({1})", View.DisplayName, View.ID) : string.Empty
						}), new object[0]);
					}
				}
			}
			return htmlelement;
		}

		/// <summary>
		/// Builds a base64 image element. It prefers the database resource named by data-res-id and
		/// falls back to the file named by src. If neither yields data, the element is returned
		/// without a source.
		/// </summary>
		private HTMLElement ProcessHtmlImgElement(HtmlNode node)
		{
			HTMLImgBase64 htmlimgBase = new HTMLImgBase64();
			htmlimgBase.Attributes.Add(@"draggable", false, false);
			IEnumerable<HtmlAttribute> enumerable = from x in node.Attributes
			where x.Name.ToLowerInvariant() == @"data-res-id"
			select x;
			IEnumerable<HtmlAttribute> enumerable2 = from x in node.Attributes
			where x.Name.ToLowerInvariant() == @"src"
			select x;
			bool flag = false;
			if (enumerable.HasItems<HtmlAttribute>())
			{
				// A data-res-id that is not a valid number throws here, and this method does not
				// catch the exception.
				long num = Convert.ToInt64(enumerable.First<HtmlAttribute>().Value);
				IResource resource = ServiceProvider.GetRequiredService<IResourceProvider>().FromIDNonCache(_settings.Session.DataSourceName, num);
				if (resource != null)
				{
					htmlimgBase.Source = resource.GenerateBase64String();
					flag = true;
				}
			}
			// Runs only when no resource was loaded, which includes the case where data-res-id
			// named a resource that was not found.
			if (!flag && enumerable2.HasItems<HtmlAttribute>())
			{
				HtmlAttribute htmlAttribute = enumerable2.First<HtmlAttribute>();
				if (File.Exists(htmlAttribute.Value.ToString()))
				{
					try
					{
						using (FileStream fileStream = new FileStream(htmlAttribute.Value, FileMode.Open, FileAccess.Read))
						{
							using (MemoryStream memoryStream = new MemoryStream())
							{
								fileStream.CopyTo(memoryStream);
								// Files over 100000 bytes are linked, not inlined, through the
								// static resource path plus the file name and type=wvresfile.
								// Example: a 250000-byte logo.png becomes StaticResourcePath +
								// "logo.png&type=wvresfile".
								if (memoryStream.Length > 100000L)
								{
									htmlimgBase.Source = string.Format(@"{0}{1}&type=wvresfile", Settings.StaticResourcePath, Path.GetFileName(htmlAttribute.Value));
								}
								else
								{
									// CopyTo leaves the position at the end, so the stream is
									// rewound before Image.FromStream reads it. ToArray reads the
									// whole buffer whatever the position.
									memoryStream.Position = 0L;
									string imageFileType = HTMLImgBase64.GetImageFileType(Image.FromStream(memoryStream));
									string text = Convert.ToBase64String(memoryStream.ToArray());
									htmlimgBase.Source = string.Format(@"data:image/{0};base64,{1}", imageFileType, text);
								}
								flag = true;
								// Logged for both the linked and the inlined case, since either
								// way the image came from disk rather than the database.
								WarningLogWriter.Write(@"Image is stored in the resources directory but not in the database. Please run the WorkView Doctor in OnBase Studio to import resource files into the database.", new object[0]);
							}
						}
					}
					catch (Exception exception)
					{
						ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
					}
				}
			}
			return htmlimgBase;
		}

		/// <summary>
		/// Picks the control by item type, and Attribute and AttributeEvent share one control. Any
		/// other type throws; in V2 the top-level parse loop catches and logs it.
		/// </summary>
		private HTMLElement ReplaceDesignerViewItemsTemplates(IViewItem viewItem)
		{
			switch (viewItem.Type)
			{
			case ItemType.Attribute:
			case ItemType.AttributeEvent:
				return new HtmlViewItemAttribute(Settings, viewItem);
			case ItemType.Button:
				return new HtmlViewItemButton(Settings, viewItem);
			case ItemType.Filter:
				return new HtmlViewItemFilter(Settings, viewItem);
			case ItemType.Folder:
				return new HtmlViewItemFolder(Settings, viewItem);
			case ItemType.Hyperlink:
				return new HtmlViewItemHyperlink(Settings, viewItem);
			}
			throw new Exception(@"Unknown ViewItem type");
		}

		/// <summary>
		/// Must run before RenderTo. A screen with a template takes the screen path, and anything
		/// else takes the view path. IsInitialized is set only when building finishes without
		/// throwing.
		/// </summary>
		public override void PreRender()
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(Settings, "Settings");
			IComponentManager requiredService = ServiceProvider.GetRequiredService<IComponentManager>();
			SettingsValidator.ValidateSettings(Settings);
			if (Settings.Screen.HasTemplate)
			{
				PreRenderScreen();
				return;
			}
			Meldanix.Common.Guard.VerifyArgumentNotNull(View, "View");
			base.PreRender();
			// The element ID and the data entries come from the view as it was passed in, before
			// the redirection swap below.
			ID = string.Format(@"_view{0}", View.ID);
			_data.Add(@"screenid", Settings.Screen.ID.ToString());
			if (View.IsRedirection)
			{
				_data.Add(@"redirectedviewid", View.RedirectedFromId.ToString());
			}
			_data.Add(@"viewid", View.ID.ToString());
			_data.Add(@"editorversion", ((int)View.EditorVersion).ToString());
			_data.Add(@"title", (View.DisplayNameLocalizedShortCutRemoved != null) ? View.DisplayNameLocalizedShortCutRemoved : View.DisplayNameLocalized);
			_data.Add(@"description", View.HelpTextLocalized);
			_data.Add(@"sequence", View.Sequence.ToString());
			// The screen path does not add this style, so only views start hidden.
			_styles.Add(@"display", @"none");
			_attributes.Add(@"tabindex", -1, false);
			_attributes.Add(@"template-container", bool.TrueString.ToLowerInvariant(), false);
			// Order matters here. The data entries above describe the redirecting view, but the
			// items and template below come from the view named by RedirectedFromId, which
			// replaces _view. Example: view 12 redirected from 40 gets ID "_view12" and viewid 12,
			// yet shows view 40's content.
			if (View.IsRedirection)
			{
				_view = requiredService.ViewFromID(Settings.Session, View.RedirectedFromId);
				Meldanix.Common.Guard.VerifyArgumentNotNull(View, "View");
			}
			EditorVersion editorVersion = View.EditorVersion;
			switch (editorVersion)
			{
			case EditorVersion.V1:
				throw new UnsupportedViewVersionException(String.Format("Unable to create a ViewWriter for View ({0}) because it is a classic/original view.", View.DisplayName));
			case EditorVersion.V2:
				// Items are loaded before the template is parsed, because parsing matches Workview
				// tags and data-viewitemid values against them.
				_viewItems = requiredService.GetViewItemsForView(Settings.Session, View);
				AppendV2ClientScripts();
				ParseDesignerViewTemplate();
				break;
			case EditorVersion.V3:
				{
					_viewItems = requiredService.GetViewItemsForView(Settings.Session, View);
					ITemplate componentTemplate = requiredService.GetComponentTemplate(Settings.Session, View);
					if (componentTemplate == null)
					{
						throw new TemplateNotFoundException(View);
					}
					ProcessV3Template(componentTemplate);
					break;
				}
			default:
				throw new UnsupportedViewVersionException(String.Format("Unable to create a ViewWriter for View ({0}) with an unknown type.", View.DisplayName));
			}
			IsInitialized = true;
		}

		/// <summary>
		/// Screen path, and only V3 screens are supported. The title is the localized display name,
		/// or the plain name if that is empty, with macros resolved against the settings' wvObject
		/// and masking forced on. viewid is fixed at -2 and sequence at 0.
		/// </summary>
		private void PreRenderScreen()
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(Settings.Screen, "Screen");
			base.PreRender();
			IMacroStringManager macroStringManager = ServiceProvider.GetRequiredService<IMacroStringManagerFactory>().CreateMacroStringManager(_settings.wvObject);
			macroStringManager.ForceMaskingToBeApplied = true;
			string value = Settings.Screen.DisplayNameLocalized.IsNotNullOrEmpty() ? macroStringManager.ResolveMacros(Settings.Screen.DisplayNameLocalized) : macroStringManager.ResolveMacros(Settings.Screen.Name);
			_data.Add(@"screenid", Settings.Screen.ID.ToString());
			_data.Add(@"viewid", @"-2");
			_data.Add(@"editorversion", ((int)Settings.Screen.EditorVersion).ToString());
			_data.Add(@"sequence", @"0");
			_data.Add(@"title", value);
			_data.Add(@"description", Settings.Screen.HelpTextLocalized);
			_attributes.Add(@"tabindex", -1, false);
			EditorVersion editorVersion = Settings.Screen.EditorVersion;
			if (editorVersion == EditorVersion.V3)
			{
				IComponentManager requiredService = ServiceProvider.GetRequiredService<IComponentManager>();
				_viewItems = requiredService.GetViewItemsForScreen(Settings.Session, Settings.Screen.ID);
				ITemplate componentTemplate = requiredService.GetComponentTemplate(Settings.Session, Settings.Screen);
				if (componentTemplate == null)
				{
					throw new TemplateNotFoundException(Settings.Screen);
				}
				ProcessV3Template(componentTemplate);
			}
			else
			{
				throw new UnsupportedViewVersionException(String.Format("Unable to create a ViewWriter for Screen ({0}) using Editor Version {1}", Settings.Screen.DisplayName, Settings.Screen.EditorVersion));
			}
			IsInitialized = true;
		}

		/// <summary>
		/// Builds the V3 container. It sets the classes and styles, then fills InnerHTML with HTML
		/// rendered from the template's components, cached per data source.
		/// </summary>
		private void ProcessV3Template(ITemplate template)
		{
			_componentHtmlElementFactory = new ComponentHtmlElementFactory(Settings);
			string alignmentClass = "";
			// The alignment flags are checked in the order left, center, right, and the first one
			// set wins. If none is set, the alignment stays empty.
			if (FlagUtility.IsFlagSet(template.Behaviors, ComponentTemplateBehaviors.AlignLeft))
			{
				alignmentClass = "left";
			}
			else if (FlagUtility.IsFlagSet(template.Behaviors, ComponentTemplateBehaviors.AlignCenter))
			{
				alignmentClass = "center";
			}
			else if (FlagUtility.IsFlagSet(template.Behaviors, ComponentTemplateBehaviors.AlignRight))
			{
				alignmentClass = "right";
			}
			// Class order is dranerel_wv_view, then the alignment, then the view's CSS class, then the
			// template's. Empty parts leave extra spaces in the attribute.
			string viewCssClass = View?.CSSClass ?? "";
			setAttributeValue("class", "dranerel_wv_view " + alignmentClass + " " + viewCssClass + " " + template.CSSClass);
			// View styles are added first and the template's styles after them.
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (View != null)
			{
				dictionary.AddRange(View.Styles);
			}
			dictionary.AddRange(template.Styles);
			foreach (KeyValuePair<string, string> keyValuePair in dictionary)
			{
				_styles.Add(keyValuePair.Key, keyValuePair.Value);
			}
			_data.Add(@"templatecomponentid", template.ComponentID.ToString());
			TemplateCollection cachedItem = ServiceProvider.GetRequiredService<IPrivateDataSourceCacheProvider>().GetPrivateDataSourceCache(_settings.Session.DataSourceName).GetCachedItem<TemplateCollection>((string dsn) => new TemplateCollection(), null);
			// Example: a template with UUID u under en-US (LCID 1033) uses the key "u_1033", so
			// each UI language gets its own cached HTML.
			string key = string.Format(@"{0}_{1}", template.ComponentUUID.ToString(), CultureInfo.CurrentUICulture.LCID.ToString());
			// The factory runs only when the key is missing, so scripts and content are built once
			// per template and culture and reused by later views in the same data source. The
			// wrapper div itself is not rendered, only its children, with the scripts first. If
			// nothing was built, the result is null.
			InnerHTML = cachedItem.GetOrAdd(key, delegate(string guid)
			{
				IHtmlElement htmlElement = new HTMLElement(@"div");
				AppendV3ComponentScripts(template.ComponentID, htmlElement);
				long? id = template.ComponentID;
				RecursivelyProcessV3Nodes(template.GetContentComponents(Settings.Session, true), id, htmlElement);
				if (htmlElement.Children.Count > 0)
				{
					using (StringWriter stringWriter = new StringWriter())
					{
						using (HtmlTextWriter htmlTextWriter = new HtmlTextWriter(stringWriter, _settings.Debugging ? @"    " : string.Empty))
						{
							foreach (IHtmlElement childElement in htmlElement.Children)
							{
								childElement.Render(htmlTextWriter);
							}
							return stringWriter.ToString();
						}
					}
				}
				return null;
			});
		}

		/// <summary>
		/// Receives the template's whole flat component list. At each level it picks the components
		/// whose ParentID equals lastParentID, ordered by Sequence. Example: under template T, A
		/// (seq 2), B (seq 1) and C (child of B) become B containing C, then A.
		/// </summary>
		private void RecursivelyProcessV3Nodes(IEnumerable<IComponent> componentQueue, long? lastParentID, IHtmlElement parentComponent)
		{
			foreach (IComponent component in from x in componentQueue
			where (x.ParentID == lastParentID)
			orderby x.Sequence
			select x)
			{
				IViewItem viewItem = _viewItems.Find(component.ComponentID);
				IHtmlElement htmlElement = _componentHtmlElementFactory.GetHtmlElement(component, viewItem);
				// When the factory returns null, the component and its whole subtree are left out.
				if (htmlElement != null)
				{
					parentComponent.AddChild(htmlElement);
					IEnumerable<IComponent> enumerable = (from x in componentQueue
					where (x.ParentID == component.ComponentID)
					select x).ToList<IComponent>();
					// Recursion happens only when at least one child exists, and each level scans
					// the full list again.
					if (enumerable != null && enumerable.HasItems<IComponent>())
					{
						RecursivelyProcessV3Nodes(componentQueue, component.ComponentID, htmlElement);
					}
				}
			}
		}

		/// <summary>
		/// V2 only: appends each of the view's client scripts in list order. It skips
		/// attribute-scoped scripts with FieldID -1 and view-scoped scripts with ViewID -1.
		/// </summary>
		private void AppendV2ClientScripts()
		{
			ICoreObjectList<IClientScript> clientScriptList = ServiceProvider.GetRequiredService<IClientScriptProvider>().GetClientScriptsForView(_settings.Session.DataSourceName, View.ID);
			if (clientScriptList != null)
			{
				foreach (IClientScript clientScript in clientScriptList)
				{
					if (clientScript.FieldID == -1L && clientScript.ScopeType == ScriptScope.Attribute)
					{
						continue;
					}
					if (clientScript.ViewID == -1L && clientScript.ScopeType == ScriptScope.View)
					{
						continue;
					}
					Children.Add(HtmlRenderingUtilities.RenderClientSideAPIScript(clientScript));
				}
			}
		}

		/// <summary>
		/// Adds the template's component API script, then its primary component API script, each
		/// only when non-empty. Both are added before the content, so they come first in the cached
		/// HTML.
		/// </summary>
		private void AppendV3ComponentScripts(long templateComponentID, IHtmlElement parentStub)
		{
			IComponentManager requiredService = ServiceProvider.GetRequiredService<IComponentManager>();
			string apiscriptForComponent = requiredService.GetAPIScriptForComponent(Settings.Session.DataSourceName, templateComponentID, _ruleBuilderResolver);
			if (apiscriptForComponent.IsNotNullOrEmpty())
			{
				parentStub.Children.Add(new HTMLScript
				{
					InnerText = apiscriptForComponent
				});
			}
			string apiscriptForPrimaryComponent = requiredService.GetAPIScriptForPrimaryComponent(Settings.Session.DataSourceName, templateComponentID, _ruleBuilderResolver);
			if (apiscriptForPrimaryComponent.IsNotNullOrEmpty())
			{
				parentStub.Children.Add(new HTMLScript
				{
					InnerText = apiscriptForPrimaryComponent
				});
			}
		}

		/// <summary>
		/// Matched against lowercased attribute names, so these entries must stay lowercase.
		/// Matching attributes are left out both when the root's attributes are copied and when
		/// nodes are converted.
		/// </summary>
		private readonly string[] DESIGNER_TAG_ATTRIBUTES = new string[]
		{
			@"hy_designer",
			@"hilight"
		};

		private static DatasourceLoader<TemplateCollection> renderedTemplateDictionaryLoader = new DatasourceLoader<TemplateCollection>(loadRenderedTemplateDictionary);

		private ComponentHtmlElementFactory _componentHtmlElementFactory;

		/// <summary>
		/// Passed as the level for every render log message in this class.
		/// </summary>
		private const long LOG_LEVEL_RENDER = 1L;

		/// <summary>
		/// Compared with node names ignoring case.
		/// </summary>
		private const string WORKVIEW_NAMESPACE_TAG_NAME = @"Workview";

		private const string HTML_TAG_IMG = @"img";

		/// <summary>
		/// Set in PreRender before any template is processed; both V2 matching and V3 lookups read
		/// it.
		/// </summary>
		private ICoreObjectList<IViewItem> _viewItems;

		private bool _hasViewClassBeenAdded;

		private IRuleBuilderResolver _ruleBuilderResolver;

		private IWorkViewScreenSettings _settings;

		private IView _view;

		/// <summary>
		/// Maps view item ID to item name for each item placed from the V2 template. It is used to
		/// flag duplicates and to list items that were never placed.
		/// </summary>
		private Dictionary<long, string> _foundViewItems = new Dictionary<long, string>();
	}
}
