using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;
using Constants = Meldanix.Configuration.Repository.RepositoryConstants;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
  /// <summary>
  ///   A component that displays static text placed in the document panel of the WorkView Document.<para/>
  ///   NOTE: This class is normally associated with <see
  ///   cref="DataAccessType"/> Label, but this is not a strict
  ///   requirement.
  /// </summary>
  public class WVLabelComponent : WVComponentBase, IConfigLabelComponent, ICSSSystemClassProvider
  {
    #region IConfigLabelComponent Properties

    /// <summary>The label for the component</summary>
    [ComponentProperty("label")] public string Label {
      // suppressException is true so a label with no stored text reads back without throwing.
      get => GetComponentPropertyAsString(
        Constants.ComponentDataKeys.LabelID,
        suppressException: true);
      // The setter's return value is discarded: no follow-up event fires on label changes, unlike
      // CSSClass.
      set => SetDataObjectProperty(
        Label,
        value,
        StringComparison.CurrentCulture,
        v => AddOrUpdateComponentProperty(
          Constants.ComponentDataKeys.LabelID,
          v),
        BindingEventArgs.Label);
    }

    #endregion

    #region IWVHeightWidthStyleable Properties

    /// <summary>The width of this component</summary>
    public string Width {
      // Unlike the image component, these setters call AddOrUpdateStyleBase directly, bypassing
      // the public AddOrUpdateStyle wrapper.
      get => GetStyleValueBase("width");
      set => AddOrUpdateStyleBase("width", value);
    }

    /// <summary>The height of this component</summary>
    public string Height {
      get => GetStyleValueBase("height");
      set => AddOrUpdateStyleBase("height", value);
    }

    #endregion

    #region IConfigComponent Properties

    /// <summary>Gets or sets the Background Color of this component.</summary>
    public string BackgroundColor {
      get => GetStyleValueBase("background-color");
      set => AddOrUpdateStyleBase("background-color", value);
    }

    /// <summary>Gets or sets the Text Alignment of this component.</summary>
    /// <inheritdoc cref="HorizontalAlignment"/>
    public string TextAlignment {
      // The value is the raw CSS text-align string; the choices offered in the editor come from
      // the text-align combobox below.
      get => GetStyleValueBase("text-align");
      set => AddOrUpdateStyleBase("text-align", value);
    }

    /// <summary>Gets or sets the CSS Class of this component.</summary>
    [ComponentProperty("class")] public string CSSClass {
      get => GetComponentPropertyAsString(
        Constants.ComponentDataKeys.CSSClassID,
        suppressException: true);
      set {
        // CSSClassChanged is raised only when the stored class actually changed under the current
        // culture's comparison.
        if (SetDataObjectProperty(
          CSSClass,
          value,
          StringComparison.CurrentCulture,
          v => AddOrUpdateComponentProperty(
            Constants.ComponentDataKeys.CSSClassID,
            v),
          BindingEventArgs.CSSClass))
        {
          OnCSSClassChanged();
        }
      }
    }

    #endregion

    #region Static Fields

    /// <summary>
    ///   The default name to use for this <see cref="WVLabelComponent"/>.
    /// </summary>
    public static readonly string DefaultName = Strings.GetString("STR_WV_COMP_LABEL");

    /// <summary>
    ///   The default text to use for this <see cref="WVLabelComponent"/>.
    /// </summary>
    public static readonly string DefaultText = Strings.GetString("STR_WV_COMP_LABEL");

    /// <summary>
    ///   The type of component of this <see cref="WVLabelComponent"/>.
    /// </summary>
    public static readonly ComponentType ComponentType = ComponentType.Label;
    #endregion

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="WVLabelComponent"/> class.</summary>
    public WVLabelComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
      : base(repository, itemType, itemData) { }

    #endregion

    #region Builder Classes

    /// <summary>
    ///   Builds a label component
    /// </summary>
    public class LabelCreationSettings : IComponentCreator
    {
      /// <summary>The name to use for the new <see cref="WVComponentBase"/>.</summary>
      public string Name { get; set; }

      /// <summary>
      ///   The text that comprises the label that this component represents.
      /// </summary>
      public string LabelText { get; set; }

      /// <summary>
      ///   The CSS class to use for the new <see cref="WVComponentBase"/>
      /// </summary>
      public string CSSClass { get; set; }

      /// <summary>
      ///   The style name/values to set when creating the new <see
      ///   cref="WVComponentBase"/>.
      /// </summary>
      public Dictionary<string, string> StyleName2Values => _styleName2Values;

      /// <summary>
      /// Created once in the constructor and exposed without a setter, so callers add styles to
      /// this instance rather than replacing it.
      /// </summary>
      private readonly Dictionary<string, string> _styleName2Values;

      /// <summary>
      /// Private, so instances come only from GetDefaultCreationSettingsAsync; no resource argument
      /// is needed, unlike the image settings.
      /// </summary>
      private LabelCreationSettings()
      {
        Name = WVLabelComponent.DefaultName;
        // DefaultText and DefaultName are read from the same localized string key, so a new
        // label's name and text start out identical.
        LabelText = WVLabelComponent.DefaultText;
        _styleName2Values = new Dictionary<string, string>();
      }


      /// <summary>
      ///   Gets a default instance of a <see cref="LabelCreationSettings"/>
      ///   NOTE: The default creation settings for all other label properties
      ///   are used.
      /// </summary>
      /// <returns>
      ///   A default instance of a <see cref="LabelCreationSettings"/>.
      /// </returns>
      public static Task<LabelCreationSettings> GetDefaultCreationSettingsAsync(
        CancellationToken cancellation = default(CancellationToken))
      {
        // Completes synchronously; the Task form only matches the shared factory shape and the
        // token is unused.
        return Task.FromResult(new LabelCreationSettings());
      }

      /// <summary>Create a label component</summary>
      public Task<WVLabelComponent> CreateLabelComponentAsync(
        Repository repository,
        WVComponentBase parentComponent,
        ItemID primaryComponentID,
        Guid componentGuid,
        CancellationToken cancellation = default(CancellationToken))
      {
        // Passes this settings object itself, so later changes to it are seen by the creation
        // call.
        return WVLabelComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
      }

      /// <summary>
      /// Explicit implementation lets generic creation code build a label through IComponentCreator
      /// while typed callers get a WVLabelComponent.
      /// </summary>
      async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
        Repository repository,
        WVComponentBase parentComponent,
        ItemID primaryComponentID,
        Guid componentGuid,
        CancellationToken cancellation)
      {
        return await CreateLabelComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation)
          .ConfigureAwait(continueOnCapturedContext: false);
      }

      /// <summary>The <see cref="ComponentType"/> for this component.</summary>
      public static readonly ComponentType TopLevelComponentType = ComponentType;
    }
    #endregion

    #region Static Methods

    /// <summary>
    ///   Creates a new <see cref="WVLabelComponent"/> from the given settings.
    /// </summary>
    /// <param name="repository">The <see cref="Repository"/> that the resources come from.</param>
    /// <param name="parentComponent">
    ///   The <see cref="WVComponentBase"/> to add this newly created <see
    ///   cref="WVComponentBase"/> to as a child.
    /// </param>
    public static async Task<WVLabelComponent> CreateAsync(
      Repository repository,
      WVComponentBase parentComponent,
      ItemID primaryComponentID,
      Guid componentGuid,
      LabelCreationSettings settings,
      CancellationToken cancellation = default(CancellationToken))
    {
      // The base item must exist before Label and CSSClass are written, since both setters store
      // into the component's data.
      WVLabelComponent newLabel = await CreateBaseComponentAsync<WVLabelComponent>(
        repository,
        parentComponent,
        primaryComponentID,
        WVLabelComponent.ComponentType,
        settings.Name,
        componentGuid,
        settings.StyleName2Values,
        initialProperties2Values: null,
        cancellation).ConfigureAwait(continueOnCapturedContext: false);
      // Label text is applied before the class; both go through the change-checking setters, so a
      // null text or class is simply passed on.
      newLabel.Label = settings.LabelText;
      newLabel.CSSClass = settings.CSSClass;

      return newLabel;
    }

    #endregion

    #region WorkViewComponentBase Methods

    /// <inheritdoc/>
    public IEnumerable<WVStyleBase> GetStyles()
    {
      return GetStylesBase();
    }

    /// <inheritdoc/>
    public string GetStyleValue(string styleName, bool returnEmptyIfNull = true)
    {
      return GetStyleValueBase(styleName, returnEmptyIfNull);
    }

    /// <inheritdoc/>
    public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue)
    {
      return AddOrUpdateStyleBase(styleName, styleValue);
    }

    /// <inheritdoc/>
    public bool RemoveStyle(string styleName)
    {
      return RemoveStyleBase(styleName);
    }

    /// <summary>Gets the WVComboboxStyleDisplayer for the text alignment style</summary>
    /// <returns>The <see cref="WVStyleDisplayer.WVComboboxStyleDisplayer"/>.</returns>
    public WVStyleDisplayer.WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer()
    {
      // The cast holds only while "text-align" is registered with a combobox displayer in
      // GetStyleName2StyleDisplayer; the indexer throws if the key is absent.
      return (WVStyleDisplayer.WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["text-align"];
    }
    /// <inheritdoc/>
    protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
    {
      // Keys prefixed with "--" are CSS custom properties; Unset entries come first with an empty
      // value so selecting them clears the style.
      return new SortedDictionary<string, WVStyleDisplayer>() {
        { "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "background-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
        { "text-align",
          new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>() {
            new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Unset), string.Empty),
            new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Left)),
            new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Center)),
            new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Right)),
            new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.Justify))
          }) },
        { "font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "font-weight",
          new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>() {
            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
          }) },
        { "color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
        { "border-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
        { "border-width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "border-style",
          new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>() {
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Unset), string.Empty),
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Solid)),
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Hidden)),
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dotted)),
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Dashed)),
            new NameDisplayObjectPair(WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.Double)),
          }) },
        { "--label-font-size", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "--label-font-color", new WVStyleDisplayer.WVColorSelectorStyleDisplayer() },
        { "--label-font-weight",
          new WVStyleDisplayer.WVComboboxStyleDisplayer(new List<NameDisplayObjectPair>() {
            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Unset), string.Empty),
            new NameDisplayObjectPair(WorkViewUtilities.GetFontWeightValue(CSSFontWeight.Bold))
          }) },
        { "--label-font-family", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
      };
    }

    /// <inheritdoc/>
    public async Task<IEnumerable<string>> GetAvailableSystemCSSClassStylesAsync(CancellationToken cancellationToken)
    {
      // No asynchronous work is done; the method returns a fixed list with one system class.
      return new List<string>() { "dranerel-card-label" };
    }

    #endregion

    /// <summary>
    ///   Contains the names of bindable properties that
    ///   use <see cref="INotifyPropertyChanged"/>.
    /// </summary>
    public class BindingEventArgs : WVComponentBase.BindingEventArgs
    {
      #region IWVHeightWidthStyleable static properties

      /// <summary>The binding property for width inherited from IWVHeightWidthStyleable.</summary>
      public static readonly PropertyChangedEventArgs Width = PropertyHelper.CreateEventArg<WVLabelComponent, string>(o => o.Width);

      /// <summary>The binding property for height inherited from IWVHeightWidthStyleable.</summary>
      public static readonly PropertyChangedEventArgs Height = PropertyHelper.CreateEventArg<WVLabelComponent, string>(o => o.Height);
      #endregion

      #region IConfigComponent static properties

      /// <summary>The binding property for the CSS class inherited from IConfigComponent</summary>
      public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVLabelComponent, string>(o => o.CSSClass);
      #endregion

      #region IConfigLabelComponent static properties

      /// <summary>The binding property for the label</summary>
      public static readonly PropertyChangedEventArgs Label = PropertyHelper.CreateEventArg<WVLabelComponent, string>(o => o.Label);
      #endregion
    }
  }
}
