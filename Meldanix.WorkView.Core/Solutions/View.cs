/*
 * Wraps one rmview row as a legacy view component. Most properties map straight onto the row's
 * columns, and the rest are derived lazily. The view's markup (Html) comes either from a
 * stylesheet resource stored in the database or from a file whose path GetStyleSheetPath resolves.
 * CSSClass and Styles parse the first node of that markup with HtmlAgilityPack. A StyleSheetPath
 * beginning with "@" redirects the view to another view, whose stylesheet path and view items are
 * then used. Derived values are cached on the instance once computed, and the markup, class and
 * styles are built behind double-checked locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using HtmlAgilityPack;
using Meldanix.Logging;
using ICoreObjectList_IV2ViewItem = Meldanix.ICoreObjectList<Meldanix.WorkView.IV2ViewItem>;
using IReadOnlyDictionary_string_string = System.Collections.Generic.IReadOnlyDictionary<string, string>;
using IEnumerable_ValueTuple_ComponentDataSourceType_Int64 = System.Collections.Generic.IEnumerable<(Meldanix.WorkView.ComponentDataSourceType Type, System.Int64 Id)>;
using String = System.String;
using rmview = FenteLor.rmview;
using Meldanix.Providers;

namespace Meldanix.WorkView.Core.Solutions;

internal class View : BasicDataObjectContainer<rmview>, ILegacyView
{
    /// <summary>
    /// A new GUID is made for each instance, so two View objects built from the same row report
    /// different ComponentUUIDs.
    /// </summary>
    private readonly Guid _uniqueID = Guid.NewGuid();
    /// <summary>
    /// Separate locks let the markup, class and styles load independently. CSSClass and Styles read
    /// Html while holding their own lock, and Html takes _syncLock without taking either of those.
    /// </summary>
    private readonly object _syncLock = new();
    private readonly object _stylesLock = new();
    private readonly object _classLock = new();
 
    private IResource? _styleSheetResource;
    private ICoreObjectList_IV2ViewItem? _viewItems;
    /// <summary>
    /// volatile so that the unlocked first null check in the double-checked getters sees a value
    /// published by another thread.
    /// </summary>
    private volatile String? _className;
    private volatile IReadOnlyDictionary_string_string? _styles;
    private string? _styleSheet;
    private string? _styleSheetPath;
    private volatile String? _html;

    private readonly IDataObjectHelper _dataObjectHelper;
    private readonly ILocalizedConfigItemProvider _localizedConfigItemProvider;
    private readonly IComponentServicePrivate _componentService;
    private readonly IResourceProvider _resourceProvider;

    public View(
        String dataSourceName,
        rmview view,
        IDataObjectHelper dataObjectHelper,
        ILocalizedConfigItemProvider localizedConfigItemProvider,
        IComponentServicePrivate componentService,
        IResourceProvider resourceProvider
    ) : base(view)
    {
        DataSourceName = dataSourceName;
        _dataObjectHelper = dataObjectHelper;
        _localizedConfigItemProvider = localizedConfigItemProvider;
        _componentService = componentService;
        _resourceProvider = resourceProvider;
    } //end constructor


    public String DataSourceName { get; private set; }

    private ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;

    private IV2ViewItemProvider ViewItemProvider => _dataObjectHelper.ProviderAccess.V2ViewItemProvider;
    private ISystemPropertyProvider SystemPropertyProvider => _dataObjectHelper.ProviderAccess.SystemPropertyProvider;

    public Int64 ID
    {
        get => DataObject.viewid;
        set => DataObject.viewid = value;
    } //end ID

    ComponentType IComponent.ComponentType => ComponentType.VIEW;

    public Int64 ScreenID
    {
        get => DataObject.screenid;
        set => DataObject.screenid = value;
    }//end screen id


    public Int64 Sequence
    {
        get => DataObject.sequenceid;
        set => DataObject.sequenceid = value;
    } //end SequenceID

    public String DisplayName
    {
        get => DataObject.rmtitle;
        set => DataObject.rmtitle = value;
    }//end description

    public String StyleSheetPath
    {
        get => DataObject.stylesheetpath;
        set => DataObject.stylesheetpath = value;
    }

    public String HelpText
    {
        get => DataObject.rmdescription;
        set => DataObject.rmdescription = value;
    }//end HelpText

    public EditorVersion EditorVersion
    {
        get => (EditorVersion)DataObject.editorversion;
        set => DataObject.editorversion = (Int32)value;
    }//end editor version

    public DateTime LastModified
    {
        get => DataObject.lastmodified;
        set => DataObject.lastmodified = value;
    }//end lastmodified


    public long RedirectedFromId => (IsRedirection) ? System.Convert.ToInt64(StyleSheetPath.Substring(1)) : 0;
    public string RedirectedFromTitle => (IsRedirection) ? RedirectedView!.DisplayName : System.String.Empty;

    #region IComponent Members

    public string Name => DisplayName;

    Int64? IComponent.ParentID => null;

    Guid IComponent.ComponentUUID => _uniqueID;

    #endregion


    public string HelpTextLocalized => HelpText;


    /// <summary>
    /// A resource ID above zero means the markup is read from the database resource rather than
    /// from a file.
    /// </summary>
    public bool IsStyleSheetSavedInDB => (DataObject.stylesheetresourceid > 0);


    public string DisplayNameLocalized
    {
        get
        {
            // The localization lookup runs on every read; when there is no translation, the raw
            // DisplayName is returned.
            ILocalizedConfigItem? energyViewLocalizedName = _localizedConfigItemProvider.GetLocalizedName(DataSourceName,
                ConfigurationItemType.ViewName, ID);
            return energyViewLocalizedName is not null
                ? energyViewLocalizedName.TranslatedValue
                : DisplayName;
        }//end DisplayNameLocalized
    }//end displayname

    public string? DisplayNameLocalizedShortCutRemoved { get; set; }

    #region ITemplatedComponent


    /// <summary>
    /// Always reports 0 as the template component ID and Guid.Empty as the template UUID.
    /// </summary>
    public Int64 ComponentID => 0;

    Guid ITemplatedComponent.ContentTemplateUUID => Guid.Empty;

    #endregion ITemplatedComponent


    #region IStyledComponent


    string IStyledComponent.CSSClass
    {
        get
        {
            // When Html is null or empty, or the parsed document has no first child, the class
            // stays null and is worked out again on the next read.
            if (_className == null && Html.IsNotNullOrEmpty())
            {
                lock (_classLock)
                {
                    // Checked again inside the lock so that only one thread parses the markup.
                    if (_className == null)
                    {
                        HtmlDocument document = new HtmlDocument();
                        document.LoadHtml(Html);

                        if (document.DocumentNode is not null && document.DocumentNode.FirstChild is not null)
                        {
                            // Only the first top-level node is inspected, so the class must be on
                            // the outermost element of the markup.
                            HtmlAttribute? checkClass = document.DocumentNode.FirstChild.Attributes["class"];

                            if (checkClass is not null && checkClass.Value.IsNotNullOrEmpty())
                            {
                                // The base class "dranerel_wv_view" is stripped, so "dranerel_wv_view blue"
                                // yields "blue".
                                _className = checkClass.Value.Replace("dranerel_wv_view", String.Empty).Trim();
                            }
                            else
                            {
                                _className = String.Empty;
                            }
                        }
                    }
                }
            }
            return _className;
        }//end get
    }//end CSSClass


    IReadOnlyDictionary_string_string IStyledComponent.Styles
    {
        get
        {
            // Unlike CSSClass, the Html check is made inside the lock; if Html is empty, _styles
            // stays null and this getter returns null.
            if (_styles == null)
            {
                lock (_stylesLock)
                {
                    if (_styles == null && Html.IsNotNullOrEmpty())
                    {
                        Dictionary<String, String> localStyles = new Dictionary<String, String>();
                        HtmlDocument document = new HtmlDocument();

                        document.LoadHtml(Html);

                        if (document.DocumentNode is not null && document.DocumentNode.FirstChild is not null)
                        {
                            HtmlAttribute? checkStyle = document.DocumentNode.FirstChild.Attributes["style"];

                            if (checkStyle is not null && checkStyle.Value.IsNotNullOrEmpty())
                            {
                                // For a style of "color: red; width:10px;" the split gives two
                                // items, which become color = red and width = 10px after trimming.
                                String[]? items = checkStyle.Value.Split(new Char[] { ';' },
                                    StringSplitOptions.RemoveEmptyEntries);

                                foreach (String item in items)
                                {
                                    if (!String.IsNullOrWhiteSpace(item) && item.IndexOf(':') > -1)
                                    {
                                        // The limit of 2 keeps any later colons in the value, so
                                        // "background:url(a:b)" maps background to "url(a:b)".
                                        string[]? entry = item.Split(new char[] { ':' }, 2);

                                        if (entry.Length > 1)
                                        {
                                            // A repeated property name keeps the last value.
                                            localStyles[entry[0].Trim()] = entry[1].Trim();
                                        }
                                    }
                                }
                            }
                        }
                        // Published only after the dictionary is fully filled, so readers never
                        // see it partly built.
                        _styles = localStyles;
                    }
                }
            }
            return _styles;
        }//end get
    }//end Styles

    #endregion IStyledComponent

    /// <summary>
    /// Any StyleSheetPath that begins with "@" counts as a redirect, whatever follows it.
    /// </summary>
    public virtual Boolean IsRedirection => StyleSheetPath.StartsWith("@");

    public View? RedirectedView
    {
        get
        {
            if (IsRedirection)
            {
                // Returns null when the target is not found, is not a View, or is this same view.
                if (_componentService.ActiveViewFromID(DataSourceName, RedirectedFromId) is View redirectedView && redirectedView.ID != ID)
                {
                    return redirectedView;
                }
            }
            return null;
        }//end get redirectedview
    }//end redirected view


    public ICoreObjectList_IV2ViewItem ViewItems
    {
        get
        {
            if (_viewItems is null)
            {
                // Views below editor version V2 always throw, before any redirect is considered.
                if (this.EditorVersion < EditorVersion.V2)
                {
                    throw new Exception($"This view {ID} does not support view items.");
                }

                if (IsRedirection)
                {
                    ILegacyView? view = RedirectedView;
                    if (view is not null)
                    {
                        // The target's items are returned without being cached here, so every read
                        // resolves the redirect again.
                        return view.ViewItems;
                    }
                    throw new Exception($"Cannot find view with ID {RedirectedFromId} for redirected View: {Name} {ID}");
                }

                // Loaded once from the view item provider and kept for later reads; this cache is
                // filled without a lock.
                _viewItems = ViewItemProvider.GetViewItems(DataSourceName, ID);
            }
            return _viewItems;
        }//end get
    }//end v2 view items


    #region ILegacyView Implementation
    public ComponentDataSourceType DataSourceType => ComponentDataSourceType.View;
    public Int64 DataSourceID
    {
        get
        {
            // Resolved through the owning screen on every read; the explicit cast throws
            // InvalidCastException if the screen is not an IDataSourceContainer.
            IDataSourceContainer? screen = (IDataSourceContainer?)_componentService.GetActiveScreenByID(DataSourceName, ScreenID);
            if (screen is null)
            {
                throw new Exception($"Error on View {ID}: Cannot find Screen with ID {ScreenID}");
            }
            return screen.DataSourceID;
        }//end get
    }//end data source id
    #endregion

    #region IView Implementation
    public string GetStyleSheetPath()
    {
        if (_styleSheetPath is null)
        {
            string? localPath = String.Empty;
            string? localStyleSheetPath = StyleSheetPath;

            //check for a reference to a completely different path
            if (localStyleSheetPath.StartsWith("\\"))
            {
                localPath = localStyleSheetPath;
            }
            //check for a reference to another existing view
            else if (localStyleSheetPath.StartsWith("@"))
            {
                long redirectViewId = System.Convert.ToInt64(localStyleSheetPath.Substring(1));
                // A view that names itself is rejected here, because RedirectedView would
                // otherwise return null and lead to the missing-view error below.
                if (redirectViewId == ID)
                {
                    throw new Exception("Circular reference in view redirect.");
                }

                View? redirectView = RedirectedView;

                if (redirectView is not null)
                {
                    // Resolves recursively through the target view, which may itself redirect.
                    localPath = redirectView.GetStyleSheetPath();
                }
                else
                {
                    throw new Exception($"The view '{DisplayName}'({HelpText}) with id {ID} has a redirected view to view {redirectViewId}, which no longer exists.  Please remove this view.");
                }
            }
            //otherwise, this is just a filename for the current stylesheet folder.
            else
            {
                // For a stylesheet folder of Styles and a path of blue.htm, this gives
                // Styles\blue.htm.
                localPath = SystemPropertyProvider.GetStyleSheetPath(DataSourceName) + "\\" + localStyleSheetPath;
            }
            // Cached, so later changes to StyleSheetPath do not change the path this instance
            // returns.
            _styleSheetPath = localPath;
        }//end if

        return _styleSheetPath;
    }//end GetStyleSheetPath()

    public IResource? StyleSheetResource
    {
        get
        {
            if (_styleSheetResource is null)
            {
                // Fetched from the provider without its cache, and only on the first read.
                _styleSheetResource =
                    _resourceProvider.FromIDNonCache(
                        DataSourceName, DataObject.stylesheetresourceid);
            }
            return _styleSheetResource;
        }
        set
        {
            _styleSheetResource = value;
            // Keeps the row's resource ID in step with the object, so setting null resets the ID
            // to 0 and IsStyleSheetSavedInDB becomes false.
            DataObject.stylesheetresourceid = _styleSheetResource is not null
                ? _styleSheetResource.ID
                : 0;
        }
    }

    public string? StyleSheet
    {
        get
        {
            // An empty cached value reads Html again; Html is itself cached, so this mostly copies
            // its value.
            if (String.IsNullOrEmpty(_styleSheet))
            {
                //call html without sync - it does its own
                _styleSheet = Html;
            }
            return _styleSheet;
        }
    }//end StyleSheet

    private string? Html
    {
        get
        {
            if (_html is null)
            {
                lock (_syncLock)
                {
                    if (_html is null)
                    {
                        // The database resource takes priority over any file path whenever a
                        // resource ID is set.
                        if (IsStyleSheetSavedInDB)
                        {
                            _html = StyleSheetResource!.ResourceData;
                        }
                        else
                        {
                            // The stylesheet folder must be configured even when StyleSheetPath is
                            // a full path or a redirect, because this check runs before the path
                            // is resolved.
                            if (SystemPropertyProvider.GetStyleSheetPath(DataSourceName) == String.Empty)
                            {
                                throw new Exception("Could not determine the path to the stylesheets.");
                            }

                            string filePath = GetStyleSheetPath();

                            // A missing file gives an empty string, which is cached, so the file
                            // is not looked for again and CSSClass and Styles return null.
                            if (File.Exists(filePath))
                            {
                                _html = Encoding.UTF8.GetString(WorkViewUtility.ReadFile(filePath));
                                // The warning is written each time a View instance loads its
                                // markup from disk.
                                WarningLogWriter.Write($"{DisplayName} (View ID: {ID}) does not have its stylesheet saved in the Database. Please update your Views using the WorkView Doctor.");
                            }
                            else
                            {
                                _html = String.Empty;
                            }
                        }
                    }
                }
            }
            return _html;
        }//end get
    }//end html
    #endregion //IView Implementation

    #region ILogicallyStructuredComponent
    /// <summary>
    /// Views report no slot name.
    /// </summary>
    public String? SlotName => null;
    #endregion

    #region ISecurityConfigurationData Implementation
    /// <summary>
    /// Views report no configuration data to be checked for security.
    /// </summary>
    public IEnumerable_ValueTuple_ComponentDataSourceType_Int64 GetReferencedConfigDataForSecurity() => Enumerable.Empty<(ComponentDataSourceType, long)>();
    #endregion
}//end class View
