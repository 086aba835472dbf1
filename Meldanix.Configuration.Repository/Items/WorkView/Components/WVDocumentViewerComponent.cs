using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.WorkView;
using Meldanix.WorkView.Internal;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
	/// <summary>
	///     The document viewer component in WorkView.
	/// </summary>
	public class WVDocumentViewerComponent : WVComponentBase, IConfigDocumentViewerComponent
	{
		/// <summary>
		///     Construct a <see cref="WVDocumentViewerComponent"/>
		/// </summary>
		/// <param name="repository">The <see cref="Repository"/> to associate the component will be in.</param>
		/// <param name="itemType">The type of the object.</param>
		/// <param name="itemData">The item data.</param>
		public WVDocumentViewerComponent(Repository repository, Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
		{
		}

		/// <summary>
		///     Get the styles of the document viewer component.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<WVStyleBase> GetStyles()
		{
			// The component adds no styles of its own; every style operation goes through the base
			// class, keyed by style name.
			return GetStylesBase();
		}

		/// <summary>
		///     Get the style value of the given style name
		/// </summary>
		/// <returns>The style value. If the style is not found then an empty string is returned.</returns>
		public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
		{
			// With returnEmptyIfNull left true a missing style reads as an empty string; passing
			// false lets the base return null so callers can tell "unset" from "set to empty".
			return GetStyleValueBase(styleName, returnEmptyIfNull);
		}

		/// <summary>
		///     Adds or updates a style name and value to the document viewer component. If the style name already exists, the
		///     style value will be updated.
		/// </summary>
		/// <param name="styleName">Name of the style</param>
		/// <param name="styleValue">Value of the style</param>
		public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
		{
			// The third argument true is passed explicitly here, while the Width and Height
			// setters use the base overload without it, so the two paths may behave differently.
			return AddOrUpdateStyleBase(styleName, styleValue, true);
		}

		/// <summary>
		///     Removes a style from the Document Viewer dictionary of custom styles.
		/// </summary>
		/// <param name="styleName">The name of the style to remove.</param>
		public bool RemoveStyle(string styleName)
		{
			// The result tells the caller whether a style was removed.
			return RemoveStyleBase(styleName);
		}

		/// <summary>
		///     The styles associated to the document viewer and their specific ui displayer
		/// </summary>
		/// <returns>A styleName to <see cref="WVStyleDisplayer"/> dictionary.</returns>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
		{
			// These keys decide which styles the editor offers and which input control each one
			// gets; a key missing here has no displayer.
			SortedDictionary<string, WVStyleDisplayer> styleName2StyleDisplayer = new SortedDictionary<string, WVStyleDisplayer>
			{
				{ "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--document-background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--document-border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
				{ "--document-border-radius", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--document-border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
				{ "--document-border-style", new WVStyleDisplayer.WVComboboxStyleDisplayer(
					new List<Common.Core.WorkView.NameDisplayObjectPair>
					{
						new Common.Core.WorkView.NameDisplayObjectPair((WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.NoBorder)),
							string.Empty),
						new Common.Core.WorkView.NameDisplayObjectPair(
							WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
						new Common.Core.WorkView.NameDisplayObjectPair(
							WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
						new Common.Core.WorkView.NameDisplayObjectPair(
							WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
						new Common.Core.WorkView.NameDisplayObjectPair(
							WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Double)),
						new Common.Core.WorkView.NameDisplayObjectPair(
							WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Ridge))
					})},
			};

			return styleName2StyleDisplayer;
		}

		#region Properties

		/// <summary>
		///     The label prompt for the displayed file (Optional).
		/// </summary>
		[ComponentProperty("label")]
		public string Label
		{
			// The label is stored as the LabelPrompt component property, while the attribute
			// exposes it under the name "label".
			get => GetComponentPropertyAsString(ComponentProperty.LabelPrompt);
			set
			{
				// SetDataObjectProperty compares the current and new values with a
				// culture-sensitive string comparison and raises the Label change event through
				// BindingEventArgs.Label.
				SetDataObjectProperty(Label,
					value,
					StringComparison.CurrentCulture,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.LabelPrompt, v),
					BindingEventArgs.Label);
			}
		}

		/// <summary>
		///     The style sheet dependent width - shortcut to <see cref="GetStyleValueBase" /> for editing convenience.
		/// </summary>
		public string Width
		{
			// Width and Height bypass the component-property store and live in the style
			// dictionary, so they appear among the styles from GetStyles.
			get => GetStyleValueBase("width", true);
			set => AddOrUpdateStyleBase("width", value);
		}

		/// <summary>
		///     The style sheet dependent height - shortcut to <see cref="GetStyleValueBase" /> for editing convenience.
		/// </summary>
		public string Height
		{
			get => GetStyleValueBase("height", true);
			set => AddOrUpdateStyleBase("height", value);
		}

		/// <summary>
		///     Value that is typically databound with the component. Ex. If this is WV, or maybe SDC, it is the
		///     WorkView databinding address for a specific attribute. Please see the data address documentation
		///     in the WorkView documentation.
		/// </summary>
		public string DataAddress
		{
			get => GetComponentPropertyAsString(ComponentProperty.DataAddress);
			set
			{
				// DataAddress is compared with the current culture and raises the DataAddress
				// binding event defined in BindingEventArgs below.
				SetDataObjectProperty(DataAddress,
					value,
					StringComparison.CurrentCulture,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.DataAddress, v),
					BindingEventArgs.DataAddress);
			}
		}
		#endregion // Properties

		#region Public Classes/Enums
		/// <summary>
		///     A class that defines a Document Viewer's component binding events.
		/// </summary>
		public class BindingEventArgs : WVComponentBase.BindingEventArgs
		{
			/// <summary>
			///     Property changed event args for the Label property.
			/// </summary>
			public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVDocumentViewerComponent, string>(
					o => o.Label);

			/// <summary>
			///     Property changed event args for the WV DataAddress property.
			/// </summary>
			public static readonly PropertyChangedEventArgs DataAddress = PropertyHelper.CreateEventArg<WVDocumentViewerComponent, string>(
					o => o.DataAddress);

			/// <summary>
			///     Property changed event args for the CSS Class property.
			/// </summary>
			public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVDocumentViewerComponent, string>(
				o => o.CSSClass);
		}

		#region CSS Class

		/// <summary>
		///     The CSS stylesheet class for the component.
		/// </summary>
		[ComponentProperty("class")]
		public string CSSClass
		{
			get => GetComponentPropertyAsString(ComponentProperty.CSSClassName);
			set
			{
				// OnCSSClassChanged runs only when SetDataObjectProperty returns true, so
				// assigning the current value again does not trigger it.
				if (SetDataObjectProperty(CSSClass,
					value,
					StringComparison.CurrentCulture,
					(v) => AddOrUpdateComponentProperty(ComponentProperty.CSSClassName, v),
					BindingEventArgs.CSSClass))
				{
					OnCSSClassChanged();
				}
			}
		}

		#endregion

		#endregion // Public Classes/Enums
	}
}
