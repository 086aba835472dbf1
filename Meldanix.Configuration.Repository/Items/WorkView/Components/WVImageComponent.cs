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
  ///   A component that displays an image resource.<para/>
  ///   NOTE: This class is normally associated with <see
  ///   cref="DataAccessType"/> Image, but this is not a strict
  ///   requirement.
  /// </summary>
  public class WVImageComponent : WVComponentBase, IConfigImageComponent
  {
    #region Fields

    /// <summary>
    ///   The default name to use for this <see
    ///   cref="WVImageComponent"/>.
    /// </summary>
    public static readonly string DefaultName = Strings.GetString("STR_RC_WVD_IMAGE");

    /// <summary>
    ///   The type of component of this <see
    ///   cref="WVImageComponent"/>.
    /// </summary>
    public static readonly ComponentType ComponentType = ComponentType.Image;

    #endregion

    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="WVImageComponent"/> class.</summary>
    public WVImageComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
      : base(repository, itemType, itemData) { }

    #endregion

    #region IWVHeightWidthStyleable Properties

    /// <summary>The width of this component</summary>
    public string Width {
      // Reads straight from the component's style collection; the value is whatever string was
      // stored, with no unit or range check here.
      get => GetStyleValueBase("width");
      // Routes through the public AddOrUpdateStyle wrapper rather than the base method directly,
      // so a subclass change to that wrapper also affects this setter.
      set => AddOrUpdateStyle("width", value);
    }

    /// <summary>The height of this component</summary>
    public string Height {
      get => GetStyleValueBase("height");
      set => AddOrUpdateStyle("height", value);
    }

    #endregion

    #region IConfigComponent Properties

    /// <summary>Gets or sets the CSS Class of this component.</summary>
    [ComponentProperty("class")] public string CSSClass {
      // suppressException is true so an item that never had a CSS class stored reads back without
      // throwing.
      get => GetComponentPropertyAsString(
        Constants.ComponentDataKeys.CSSClassID,
        suppressException: true);
      set {
        // The underlying property is written, and CSSClassChanged raised, only when
        // SetDataObjectProperty reports a change under the current culture's comparison.
        if (SetDataObjectProperty(
          CSSClass,
          value,
          StringComparison.CurrentCulture,
          v => AddOrUpdateComponentProperty(
            Constants.ComponentDataKeys.CSSClassID,
            v),
          BindingEventArgs.CSSClass))
        {
          // Raised after the new value is stored, so listeners reading CSSClass see the updated
          // class.
          OnCSSClassChanged();
        }
      }
    }

    #endregion

    #region IConfigImageComponent Properties

    /// <summary>The <see cref="WVResource"/> associated with this <see cref="WVImageComponent"/></summary>
    public ItemID ResourceID {
      // The stored value is resolved as a Resource item ID; the type tells the helper which kind
      // of repository item the number refers to.
      get => GetComponentPropertyAsItemID(
        Constants.ComponentDataKeys.ResourcePropertyID,
        RepositoryItemType.Resource);
      // The current value is compared in its Int64 property form, so the change check matches what
      // is actually stored rather than comparing ItemID instances.
      set => SetDataObjectProperty(
        Utility.GetItemIDAsInt64PropertyValue(ResourceID),
        value,
        v => AddOrUpdateComponentProperty(
          Constants.ComponentDataKeys.ResourcePropertyID,
          v),
        BindingEventArgs.ResourceID);
    }

    #endregion

    #region Builder Classes

    /// <summary>
    ///   Builds an image component
    /// </summary>
    public class ImageCreationSettings : IComponentCreator
    {
      #region Constants

      /// <summary>The <see cref="ComponentType"/> for this component.</summary>
      public static readonly ComponentType TopLevelComponentType = ComponentType;

      #endregion

      #region Properties

      /// <summary>The name to use for the new <see cref="WVComponentBase"/>.</summary>
      public string Name { get; set; }

      /// <summary>The CSS class to use for the new <see cref="WVComponentBase"/>.</summary>
      public string CSSClass { get; set; }

      /// <summary>
      ///   The style name/values to set when creating the new <see
      ///   cref="WVComponentBase"/>.
      /// </summary>
      public Dictionary<string, string> StyleName2Values => _styleName2Values;

      /// <summary>
      ///   The settings used to create the <see cref="WVResource"/>
      ///   that will be associated with the new <see cref="WVComponentBase"/>.
      /// </summary>
      public WVResource.ResourceCreationSettings ResourceCreationSettings => _resourceCreationSettings;

      #endregion

      #region Variables

      /// <summary>The dictionary of style names to style values of the component to be built.</summary>
      private readonly Dictionary<string, string> _styleName2Values;

      /// <summary>The settings used to create the resource that will be associated with this image component.</summary>
      private readonly WVResource.ResourceCreationSettings _resourceCreationSettings;

      #endregion

      #region Constructor

      /// <summary>
      ///   Initializes a new instance of the <see cref="ImageCreationSettings"/> class.
      /// </summary>
      /// <param name="resourceSettings">The settings used to create the resource associated with this image component.</param>
      public ImageCreationSettings(WVResource.ResourceCreationSettings resourceSettings)
      {
        // A resource is always created alongside the image, so settings without resource settings
        // are rejected up front instead of failing later inside CreateAsync.
        Guard.VerifyArgumentNotNull(resourceSettings, nameof(resourceSettings));

        // CSSClass is left null and the style dictionary starts empty; callers fill these in
        // before creating the component.
        Name = WVImageComponent.DefaultName;
        _resourceCreationSettings = resourceSettings;
        _styleName2Values = new Dictionary<string, string>();
      }
      #endregion

      /// <summary>
      ///   Gets a default instance of a <see cref="ImageCreationSettings"/> with
      ///   the specified resource creation settings.<para/>
      ///   NOTE: The default creation settings for all other img properties
      ///   are used.
      /// </summary>
      /// <returns>
      ///   A default instance of a <see cref="ImageCreationSettings"/>.
      /// </returns>
      public static Task<ImageCreationSettings> GetDefaultCreationSettingsAsync(
        WVResource.ResourceCreationSettings resourceSettings,
        CancellationToken cancellation = default(CancellationToken))
      {
        // Nothing here is awaited; the Task form only matches the signature other
        // creation-settings factories share, and the token is unused.
        return Task.FromResult(new ImageCreationSettings(resourceSettings));
      }

      /// <summary>Create an image component</summary>
      public Task<WVImageComponent> CreateImageComponentAsync(
        Repository repository,
        WVComponentBase parentComponent,
        ItemID primaryComponentID,
        Guid componentGuid,
        CancellationToken cancellation = default(CancellationToken))
      {
        // Passes this settings object itself, so changes made to it after this call but before
        // creation completes are not guarded against.
        return WVImageComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
      }

      /// <summary>
      /// Explicit implementation lets generic creation code build an image without knowing its
      /// concrete settings type, while callers with the concrete type get a WVImageComponent back.
      /// </summary>
      async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
        Repository repository,
        WVComponentBase parentComponent,
        ItemID primaryComponentID,
        Guid componentGuid,
        CancellationToken cancellation)
      {
        return await CreateImageComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation)
          .ConfigureAwait(continueOnCapturedContext: false);
      }
    }

    #endregion

    #region Static Methods

    /// <summary>
    ///   Gets a default instance of a <see cref="WVImageComponent"/> with the <see
    ///   cref="DataAccessType.Image"/>
    /// </summary>
    /// <param name="repository">The <see cref="Repository"/> that the resources come from.</param>
    /// <param name="parentComponent">
    ///   The <see cref="WVComponentBase"/> to add this newly created <see
    ///   cref="WVComponentBase"/> to as a child.
    /// </param>
    public static async Task<WVImageComponent> CreateAsync(
      Repository repository,
      WVComponentBase parentComponent,
      ItemID primaryComponentID,
      Guid componentGuid,
      ImageCreationSettings settings,
      CancellationToken cancellation = default(CancellationToken))
    {
      // The base item, with name and initial styles, must exist before CSSClass and ResourceID can
      // be written, since both setters store into the component's data.
      WVImageComponent newImage = await CreateBaseComponentAsync<WVImageComponent>(
        repository,
        parentComponent,
        primaryComponentID,
        WVImageComponent.ComponentType,
        settings.Name,
        componentGuid,
        settings.StyleName2Values,
        initialProperties2Values: null,
        cancellation).ConfigureAwait(continueOnCapturedContext: false);

      // A null CSSClass from default settings is passed through unchanged to the setter's change
      // check.
      newImage.CSSClass = settings.CSSClass;
      // The resource is created after the component, so if this step fails or is cancelled the
      // component already exists without a resource linked.
      WVResource resource = await WVResource.CreateAsync(
        repository,
        settings.ResourceCreationSettings,
        cancellation).ConfigureAwait(continueOnCapturedContext: false);
      // Links the component to the newly created resource by ID only; the resource object itself
      // is not held by the component.
      newImage.ResourceID = resource.ID;
      return newImage;
    }

    #endregion

    #region Public Methods

    /// <summary>Get the resource associated with this component.</summary>
    public async Task<WVResource> GetResourceAsync(CancellationToken cancellation = default(CancellationToken))
    {
      // Uses the Try form, so a missing or unlinked resource yields whatever that call returns for
      // not found rather than an exception raised here.
      return await Repository.TryGetRepositoryItemAsync<WVResource>(
        ResourceID,
        cancellation).ConfigureAwait(continueOnCapturedContext: false);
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

    /// <inheritdoc/>
    protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
    {
      // Only these keys get an editor; the border-style combobox lists Unset first with an empty
      // value so choosing it clears the style.
      return new SortedDictionary<string, WVStyleDisplayer>() {
        { "width", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
        { "height", new WVStyleDisplayer.WVTextFieldStyleDisplayer() },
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
        };
    }

    #endregion
    #region Child classes

    /// <summary>
    ///   Contains the names of bindable properties that
    ///   use <see cref="INotifyPropertyChanged"/>.
    /// </summary>
    public class BindingEventArgs : WVComponentBase.BindingEventArgs
    {
        #region IConfigImageComponent static properties

      /// <summary>The binding property for the CSS class inherited from IConfigComponent</summary>
      public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVImageComponent, string>(o => o.CSSClass);
      /// <summary>The binding property for the resource</summary>
      public static readonly PropertyChangedEventArgs ResourceID = PropertyHelper.CreateEventArg<WVImageComponent, ItemID>(o => o.ResourceID);
      #endregion
    }
    #endregion
  }
}
