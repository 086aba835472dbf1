using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.DocumentSelectList;
using Meldanix.Controls.Web.UniversalListControl.Columns;
using Meldanix.Controls.Web.UniversalListControl.Configuration;
using Meldanix.Controls.Web.UniversalListControl.Templates;
using Meldanix.Common;
using Infragistics.Web.UI.GridControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.Serialization;

namespace Meldanix.Controls.Web.UniversalListControl
{
  [ParseChildren(true)]
  [PersistenceMode(PersistenceMode.InnerProperty)]
  [ToolboxData("<{0}:UniversalListControl runat=server></{0}:UniversalListControl>")]
  public class UniversalListControl<TDataSource, TColumnCollection, TContextMenu> : Meldanix.Controls.Web.UpdateControl
    where TContextMenu : Meldanix.Controls.Web.ContextMenu.ContextMenu, new()
    where TDataSource : Meldanix.Controls.Web.DataSources.OBDataSource, new()
    where TColumnCollection : Meldanix.Controls.Web.UniversalListControl.Columns.ColumnCollection, new()
  {
    private bool __EnableActivityIndicator = true;
    private string __displaySingleDocument = "true";
    private TContextMenu __ContextMenu;
    private Meldanix.Controls.Web.UniversalListControl.Configuration.ClientSideHandlerConfiguration __ClientSideHandlersConfiguration;
    protected TColumnCollection __Columns;
    private HiddenField __ConfirmedCountWarning;
    private TDataSource __DataSource;
    private Meldanix.Controls.Web.UniversalListControl.Configuration.PagingConfiguration __PagingConfiguration;
    private Meldanix.Controls.Web.UniversalListControl.Configuration.RowStylesConfiguration
      __RowStylesConfiguration;
    private Meldanix.Controls.Web.UniversalListControl.Configuration.SortingConfiguration
      __SortingConfiguration;
    private const long DocumentTypeRevisions = 0x0000000000000001L;
    private string __StyleUrl;
    protected WebDataGrid __Grid;
    private bool _isDarkmode = false;
    private Guid _ulcId = Guid.NewGuid();
    private bool _useDarkSortIcons = false;

    /// <summary>
    /// 	Creates an instance of the Universal List Control.
    /// </summary>
    public UniversalListControl()
    {
      this.UpdateMode = UpdatePanelUpdateMode.Conditional;
      this.ChildrenAsTriggers = true;

      __Grid = new WebDataGrid();
      // String concatenation treats a null ID as empty, giving "_Grid".
      __Grid.ID = this.ID + "_Grid";
      __Grid.AutoGenerateColumns = false;
      __Grid.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Selection>();
      __Grid.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Paging>();
      __Grid.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.Sorting>();
      __Grid.Behaviors.CreateBehavior<Infragistics.Web.UI.GridControls.ColumnResizing>();
      __Grid.Behaviors.Selection.CellClickAction = CellClickAction.Row;
      __Grid.AjaxIndicator.Enabled = Infragistics.Web.UI.DefaultableBoolean.False;
      // Grid AJAX is off. Updates go through this control's UpdatePanel (conditional mode,
      // children as triggers) instead.
      __Grid.EnableAjax = false;

      //setup where custom asset files are
      Infragistics.WebUI.Shared.AppStyling.AppStylingManager.Settings.StyleSetPath =
        WebPath.StyleDir + "/ig";

        __ContextMenu = new TContextMenu();

        //read custom web config value
        if (StringUtils.IsNotNullOrEmpty(ConfigurationManager.AppSettings["displaySingleDocument"]))
        {
            __displaySingleDocument = ConfigurationManager.AppSettings["displaySingleDocument"];
        }
    }

    /// <summary>
    /// 	Gets or sets the <see cref="ContextMenu"/> for this instance of UniversalListControl.
    /// </summary>
    public TContextMenu ContextMenu
    {
      get
      {
        return __ContextMenu;
      }
      set
      {
        __ContextMenu = value;
      }
    }

    /// <summary>
    /// Gets the ClientID for the control.
    /// </summary>
    public string ClientId
    {
      get
      {
        return this.ClientID;
      }
    }

    /// <summary>
    /// Gets or privately sets the ID of this instance of the Universal List Control.
    /// </summary>
    public Guid UlcId { get { return _ulcId; } private set { _ulcId = value; } }

    /// <summary>
    /// Gets or sets whether the sort icons will be displayed using the dark set.
    /// </summary>
    public bool UseDarkSortIcons { get { return _useDarkSortIcons; } set { _useDarkSortIcons = value; } }

    protected static MeldanixWebUtility.SoaAccessor Soa
    {
      get
      {
        return Applications.Web.MeldanixWebUtility.SoaAccessor.Instance;
      }
    }
    protected static MeldanixWebUtility.JSON Json
    {
      get
      {
        return Applications.Web.MeldanixWebUtility.JSON.Instance;
      }
    }
    protected static MeldanixWebUtility.LocalizeStrings Localization
    {
      get
      {
        return Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance;
      }
    }

    /// <summary>
    /// 	Gets the <see cref="ClientSideHandlerConfiguration">ClientSideHandlers</see> for
    /// 	this instance of UniversalListControl.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ClientSideHandlerConfiguration ClientSideHandlers
    {
      get
      {
        if (__ClientSideHandlersConfiguration == null)
        {
          __ClientSideHandlersConfiguration = new ClientSideHandlerConfiguration();
        }

        return __ClientSideHandlersConfiguration;
      }
    }

    /// <summary>
    /// 	Gets the <see cref="Columns.ColumnCollection">Columns</see> for this instance of
    /// 	UniversalListControl.
    /// </summary>
    [PersistenceMode( PersistenceMode.InnerProperty )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
    public virtual TColumnCollection Columns
    {
      get
      {
        if( __Columns == null )
        {
          __Columns = new TColumnCollection();
        }

        return __Columns;
      }
    }

    /// <summary>
    /// 	Gets the <see cref="PagingConfiguration">Paging</see> for this instance of
    /// 	UniversalListControl.
    /// </summary>
    [PersistenceMode( PersistenceMode.InnerProperty )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
    public PagingConfiguration Paging
    {
      get
      {
        if( __PagingConfiguration == null )
        {
          __PagingConfiguration = new PagingConfiguration( __Grid.Behaviors.Paging );
        }

        return __PagingConfiguration;
      }
    }

    /// <summary>
    /// 	Gets or sets the <see cref="RowSelection">RowSelection</see> type that determines
    /// 	how the user may select rows in the Universal List Control.
    /// </summary>
    /// <value>
    /// 	The <see cref="RowSelection">RowSelection</see> type that determines how the user
    /// 	may select rows in the Universal List Control.
    /// </value>
    public RowSelection RowSelection
    {
      get
      {
        return RowSelectionMapper.Map( __Grid.Behaviors.Selection.RowSelectType );
      }
      set
      {
        __Grid.Behaviors.Selection.RowSelectType = RowSelectionMapper.Map( value );
      }
    }

    /// <summary>
    /// 	Gets the <see cref="RowStylesConfiguration">RowStyles</see> for this instance of
    /// 	UniversalListControl.
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerProperty)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public RowStylesConfiguration RowStyles
    {
      get
      {
        if (__RowStylesConfiguration == null)
        {
          __RowStylesConfiguration = new RowStylesConfiguration(__Grid);
        }

        return __RowStylesConfiguration;
      }
    }

    /// <summary>
    /// 	Gets the <see cref="SortingConfiguration">Sorting</see> for this instance of
    /// 	UniversalListControl.
    /// </summary>
    [PersistenceMode( PersistenceMode.InnerProperty )]
    [DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
    public SortingConfiguration Sorting
    {
      get
      {
        if( __SortingConfiguration == null )
        {
          __SortingConfiguration = new SortingConfiguration( __Grid.Behaviors.Sorting );
        }

        return __SortingConfiguration;
      }
    }

    public virtual bool ColumnResizing
    {
      get
      {
        return __Grid.Behaviors.ColumnResizing.Enabled;
      }
      set
      {
        __Grid.Behaviors.ColumnResizing.Enabled = value;
      }
    }

    /// <summary>
    /// 	Gets or sets the URL to the CSS file for controlling the look of the Universal
    /// 	List Control.
    /// </summary>
    /// <value>
    /// 	The URL to the CSS file for controlling the look of the Universal List Control.
    /// </value>
    /// <remarks>
    /// 	If the value is null, the default style URL is retrieved from
    /// 	<see cref="P:Meldanix.Applications.Web.WebPath.Style" /> .
    /// </remarks>
    public virtual string StyleUrl
    {
      get
      {
        // A null or empty value falls back to WebPath.Style, so the getter never returns empty
        // unless that default is empty.
        return string.IsNullOrEmpty( __StyleUrl ) ? WebPath.Style : __StyleUrl;
      }
      set
      {
        __StyleUrl = value;
      }
    }

    public override Unit Height
    {
      get
      {
        return __Grid.Height;
      }
      set
      {
        // The grid and the outer control always get the same size.
        base.Height = __Grid.Height = value;
      }
    }

    public override Unit Width
    {
      get
      {
        return __Grid.Width;
      }
      set
      {
        base.Width = __Grid.Width = value;
      }
    }

    /// <summary>
    /// 	Gets the DataSource for the Universal List Control.
    /// </summary>
    protected TDataSource DataSource
    {
      get
      {
        return __DataSource;
      }
    }

    /// <summary>
    /// 	This property will be true when the posted confirmedCountWarning value is "true"
    /// 	(case insensitive).
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the posted confirmedCountWarning value equals "true" (case insensitive);
    /// 	otherwise, <c>false</c> .
    /// </value>
    private bool ConfirmedCountWarning
    {
      get
      {
        bool tmpConfirmedCountWarning = false;
        // A missing or unparsable form value leaves this false.
        bool.TryParse( this.Context.Request.Form["confirmedCountWarning"], out tmpConfirmedCountWarning );
        return tmpConfirmedCountWarning;
      }
    }
    /// <summary>
    /// 	This property tells the Universal List Control whether to display an activity
    /// 	indicator when performing heavy operations (such as search, clear, and paging) to
    /// 	give the visual indication that something is happening.
    /// </summary>
    public bool EnableActivityIndicator
    {
      get
      {
        return __EnableActivityIndicator;
      }
      set
      {
        __EnableActivityIndicator = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the alternate row color setting of the UniversalListControl
    /// and the RowStyles.AlternateRowCssClass should be respected.
    /// </summary>
    public bool EnableRowColoring { get; set; }

    protected virtual bool HideStaticDisplayColumnsForDynamicDisplayColumns
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether when a refresh happens the page resets to the start,
    /// or handles how it would during a partial rendering.
    /// </summary>
    protected bool ResetPageIndexAfterRefresh { get; set; }

    /// <summary>
    /// Script that is executed when the window the control is on is unloaded and ULC has not been closed,
    /// i.e. click on the 'X' of the modal, navigane the window away from the current page.
    /// </summary>
    public string OnUnloadScript { get; set; }

    /// <summary>
    /// 	If the specified CSS file is not already referenced, add it.
    /// </summary>
    private void AddStyleSheetToPageHeader(string styleUrl)
    {
      //check to see if the style sheet is already included
      HtmlHead head = this.Page.Header;
      bool fileFound = false;
      foreach (Control control in head.Controls)
      {
        HtmlLink link = control as HtmlLink;
        if (link != null)
        {
          // The href comparison ignores case, so the same URL in a different case is not added
          // twice.
          if (string.Compare(styleUrl, link.Href, /* ignoreCase */ true) == 0)
          {
            fileFound = true;
            break;
          }
        }
      }

      //add it
      if (!fileFound)
      {
        HtmlLink padd = new HtmlLink();
              padd.ID = "ULC_css";
        padd.Attributes.Add( "type", "text/css" );
        padd.Attributes.Add( "rel", "stylesheet" );
        padd.Href = styleUrl;
        head.Controls.Add( padd );
      }
    }

    /// <summary>
    /// 	Handles initial client-side configuration.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      // A post carrying CloseResults comes from the unload script that releases cached results. No
      // styling, child controls or grid handlers are set up for it.
      if (string.IsNullOrEmpty(this.Context.Request.Form["CloseResults"]))
      {
        EnsureChildControls();
        this.CssClass = string.Format("ULC_MainStyle__default {0}", this.CssClass);
        this.RowStyles.RowCssClass = string.Format("ULC_Row_Normal__default {0}", this.RowStyles.RowCssClass);
        // The alternate row class is applied only when EnableRowColoring is set before OnInit
        // runs.
        if (EnableRowColoring)
        {
          this.RowStyles.AlternateRowCssClass = string.Format("ULC_Row_Alternate__default {0}", this.RowStyles.AlternateRowCssClass);
        }
        if (Meldanix.Applications.Web.Utilities.Locale.IsRTL)
        {
          RowStyles.HeaderCssClass += " ULC_Header_RTL";
        }
        this.RowStyles.HeaderCssClass = string.Format("ULC_Header__default bgGreen TwelvePixelFontSize {0}", this.RowStyles.HeaderCssClass);
        this.RowStyles.FooterCssClass = string.Format("ULC_Footer__default {0}", this.RowStyles.FooterCssClass);
        this.RowStyles.PagingCssClass = string.Format("ULC_Pager__default {0}", this.RowStyles.PagingCssClass);
        this.RowStyles.SelectedRowCssClass = string.Format("ULC_Row_Selected__default {0}", this.RowStyles.SelectedRowCssClass);

        __Grid.Behaviors.ColumnResizing.ResizeIndicatorCssClass = "ULC_Column_Resize_Indicator__default";
        // The format has no placeholder, so the handler name is always the fixed
        // intermediateColumnsResized function from the startup script.
        __Grid.Behaviors.ColumnResizing.ColumnResizingClientEvents.ColumnResized = string.Format("intermediateColumnsResized", this.ClientID);
        __Grid.DataBinding += Grid_DataBinding;
        __Grid.DataBound += Grid_DataBound;
      }
    }

    /// <summary>
    /// 	Creates child controls
    /// </summary>
    protected override void CreateChildControls()
    {
      base.CreateChildControls();

      this.ContentTemplateContainer.Controls.Add(__Grid);
      this.ContentTemplateContainer.Controls.Add(__ContextMenu);

      __DataSource = new TDataSource();
      // The data source view receives the static columns, so it can combine them with the dynamic
      // columns it returns.
      __DataSource.View.staticColumns = this.Columns;
      __DataSource.View.IsHierarchicalList = false;
      __DataSource.ID = "DataSource";
      this.ContentTemplateContainer.Controls.Add(__DataSource);
      __Grid.DataSource = __DataSource;

      __ConfirmedCountWarning = new HiddenField();
      __ConfirmedCountWarning.ID = "confirmedCountWarning";
      this.ContentTemplateContainer.Controls.Add(__ConfirmedCountWarning);

      if (EnableActivityIndicator)
      {
        // Convert.ToBoolean on a missing session value gives false, so the light images are the
        // default.
        _isDarkmode = Convert.ToBoolean(this.Context.Session["darkmode"]);
        string fileLocation = _isDarkmode ? ".Darkmode" : string.Empty;

        var progress = new UpdateProgress();
        progress.AssociatedUpdatePanelID = this.ID;
        // The indicator shows only if the update takes longer than 100 ms.
        progress.DisplayAfter = 100;
        progress.DynamicLayout = true;
        // Dark mode inserts ".Darkmode" into the embedded-resource name, so both image folders
        // must contain the same files.
        progress.ProgressTemplate = new ULCProgressTemplate(Page.ClientScript.GetWebResourceUrl(typeof(UniversalListControl<TDataSource, TColumnCollection, TContextMenu>), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.Loading_Dots_60x18.gif", fileLocation)));
        this.ContentTemplateContainer.Controls.Add(progress);
      }
    }

    /// <summary>
    /// 	Denote that there were too many returned results and display the appropriate
    /// 	template denoting such.
    /// </summary>
    protected virtual void DisplayResultCountConstraintFailureInterface(long count)
    {
    }

    protected virtual void DisplayInvalidQueryFailureInterface()
    {
    }

    /// <summary>
    /// 	Checks the returned result count against any enforced limits.
    /// </summary>
    /// <param name="count"> The count. </param>
    /// <returns> Return true if there are not too many results returned; otherwise, false. </returns>
    protected virtual bool EnsureResultCountConstraints(long count)
    {
      return true;
    }

    /// <summary>
    /// 	Called when the <see cref="ContextMenu">ContextMenu</see> is about to be displayed.
    /// 	Implement this method to specify what data will be shown in the menu.
    /// </summary>
    /// <returns> </returns>
    protected virtual List<ContextMenuItem> GenerateContextMenuData(string menuID)
    {
      return null;
    }

    private string GenerateStartUpScript()
    {
      StringBuilder sb = new StringBuilder(1024);
      string newLine = Environment.NewLine;
      // Only the last dot-separated segment of the runtime type name is sent to the client as the
      // configuration Type.
      string[] uniqueTypeLabel = this.GetType().ToString().Split(new char[] {'.'});

      sb.AppendFormat("<script type=\"text/javascript\">{0}", newLine);
      sb.AppendLine("//<![CDATA[");
      //configuration for JavaScript 
      sb.AppendFormat("var ${0}_configuration = {{DmsVirtualRoot: '{1}', DisplaySingleDocument: {2}, Type: '{3}'}};{4}", this.ClientID, Meldanix.Applications.Web.Configuration.VirtualRoot, __displaySingleDocument, uniqueTypeLabel[uniqueTypeLabel.Length - 1], newLine);

      //If the search is being performed on the client, send the search id to the server to support canceling search
      if (__DataSource.View is ICacheableResultsDataSourceView)
      {
        ICacheableResultsDataSourceView tmpView = __DataSource.View as ICacheableResultsDataSourceView;
        // The results key lets the unload script tell the server which cached results to release.
        // Without it the unload script sends nothing.
        sb.AppendFormat("${0}_configuration.ResultsKey = \"{1}\";{2}", this.ClientID, tmpView.ResultsKey, newLine);
      }
      //Create variable to hold reference to ULC instance and declare intermediate JavaScript function used to raise events
      sb.AppendFormat(@"var ${0};
            function intermediateKeyDown(source, args){{${0}.raise_InfragisticsKeyDown(source, args);}};
            function intermediateSingleClick(source, args){{${0}.raise_InfragisticsClick(source, args);}};
            function intermediateDoubleClick(source, args){{${0}.raise_InfragisticsDoubleClick(source, args);}};
            function intermediateInitialize(source, args){{${0}.raise_InfragisticsInitialize(source, args);}}
            function intermediateMouseOver(source, args){{${0}.raise_InfragisticsMouseOver(source, args);}}
            function intermediateMouseOut(source, args){{${0}.raise_InfragisticsMouseOut(source, args);}}
            function intermediateColumnsResized(source, args){{${0}.raise_ColumnsResized(source, args);}}
            function intermediateMouseUp(source, args){{${0}.raise_InfragisticsMouseUp(source, args);}};
            {1}", this.ClientID, newLine);
      //Instantiate JavaScript extender
      sb.AppendFormat("${0} = new Meldanix.Controls.Web.UniversalListControl.ULC(\"{0}\", window.SourceList);{1}", this.ClientID, newLine);

     sb.AppendLine("UnloadManager.RegisterFinalizer(function () {");
      sb.AppendLine(GetWindowUnloadScript());
      // The finalizer runs the unload script before disposing the client instance. The unload
      // script reads the instance's column widths, so this order matters.
      sb.AppendFormat("${0}.dispose(); }});", this.ClientID);

      //register partial rendering handler
      sb.AppendFormat(@"Sys.Application.add_load(function(source, args){{
			if(args.get_isPartialLoad()){{
				var previousUlcId = ${0}.__Id;

				if(${0} != null){{${0}.dispose();}}
				${0} = new Meldanix.Controls.Web.UniversalListControl.ULC(""{0}"", window.SourceList);

				if('$OB' in window){{
					$OB.utils.resolve('Messenger', function(messenger){{
						messenger.publish('ulcInstantiate', {{previousId: previousUlcId, currentId: ${0}.__Id, ulcType: ${0}_configuration.Type}});
					}});
				}}
			}}{1}", this.ClientID, newLine);
      //Pass ULC a reference to the grid
      sb.AppendFormat("${0}.main_init( $find(\"{1}\") );", this.ClientID, __Grid.ClientID);
      sb.Append(newLine);
      __ClientSideHandlersConfiguration = this.ClientSideHandlers;

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.KeyDown))
      {
        sb.AppendFormat("${0}.add_KeyDown( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.KeyDown, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.Click))
      {
        //add JavaScript event handler to extender
        sb.AppendFormat("${0}.add_Click( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.Click, newLine);

        //cause client-side event handlers to run at startup for providing default behavior
        if (__Grid.Rows.Count > 1 && __Grid.Behaviors.Selection.SelectedRows.Count > 0
          || StringUtils.IsNullOrEmpty(__ClientSideHandlersConfiguration.SingleResult) && __Grid.Behaviors.Selection.SelectedRows.Count > 0)
        {
          sb.AppendFormat("${0}.raise_Click(Sys.EventArgs.Empty);{1}", this.ClientID, newLine);
        }
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.DoubleClick))
      {
        sb.AppendFormat("${0}.add_DoubleClick( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.DoubleClick, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.MouseOut))
      {
        sb.AppendFormat("${0}.add_MouseOut( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.MouseOut, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.MouseOver))
      {
        sb.AppendFormat("${0}.add_MouseOver( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.MouseOver, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.RightClick))
      {
        sb.AppendFormat("${0}.add_RightClick( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.RightClick, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.SingleResult))
      {
        sb.AppendFormat("${0}.add_SingleResult( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.SingleResult, newLine);
        // The SingleResult handler is raised right away at startup, not only on a later user
        // action.
        sb.AppendFormat("${0}.raise_SingleResult( Sys.EventArgs.Empty );{1}", this.ClientID, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.Initialize))
      {
        sb.AppendFormat("${0}.add_Initialize( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.Initialize, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.SelectionCleared))
      {
        sb.AppendFormat("${0}.add_SelectionCleared( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.SelectionCleared, newLine);
      }

      if (StringUtils.IsNotNullOrEmpty(__ClientSideHandlersConfiguration.MouseUp))
      {
        sb.AppendFormat("${0}.add_MouseUp( {1} );{2}", this.ClientID, __ClientSideHandlersConfiguration.MouseUp, newLine);
      }

      // This closes the add_load callback opened above. Removing it or emitting handlers after it
      // breaks the generated script.
      sb.Append("});");
      sb.AppendLine("//]]></script>");

      return sb.ToString();
    }

    protected virtual string GetWindowUnloadScript()
    {
      StringBuilder tmpStringBuilder = new StringBuilder();

      // Only SOA data sources post a close request. OnUnloadScript is appended for every data
      // source.
      if (DataSource is SoaDataSource)
      {
        // AppRelativeCurrentExecutionFilePath starts with "~". Dropping that character and
        // prefixing the virtual root gives an absolute path to the current page, for example
        // "~/Search.aspx" becomes the root followed by "/Search.aspx".
        string tmpEndpoint = Meldanix.Applications.Web.Configuration.VirtualRoot + Context.Request.AppRelativeCurrentExecutionFilePath.Substring(1);

        string tmpWindowUnloadFormat = @"
				(function (){{
					if(window.${1}_configuration != undefined && ${1}_configuration.ResultsKey != undefined && ${1}_configuration.ResultsKey != """"){{
						var closeData = ""CloseResults="" + ${1}_configuration.ResultsKey
						if(${1}.get_columnsResized() && ${1}.hasDisplayColumns()){{
							closeData += ""&ColumnWidthInfo="" + ${1}.get_columnWidthInfo();
						}}
						$OB.fetchWithKeepAlive({{url: ""{0}"", data: closeData}});
					}}
				}})();";

        tmpStringBuilder.AppendFormat(tmpWindowUnloadFormat, tmpEndpoint, ClientID);
      }

      if (StringUtils.IsNotNullOrEmpty(OnUnloadScript))
      {
        tmpStringBuilder.AppendLine(OnUnloadScript);
      }

      return tmpStringBuilder.ToString();
    }

    /// <summary>
    /// 	Denote that there are no results.
    /// </summary>
    protected virtual void NoResults()
    {
    }

    /// <summary>
    /// 	Called when the UI is about to initialize a cell. Implement this to specify how
    /// 	the UI handles certain cells (e.g. for more granular control of styling).
    /// </summary>
    /// <param name="columnKey"> The key of the column that the cell belongs to. </param>
    /// <param name="rowView"> The DataRowView that the cell being initialized belongs to. </param>
    /// <returns> The cell's value, as if it were returned by the default implementation. </returns>
    protected virtual string OnInitializeRow(string columnKey, DataRowView rowView)
    {
      // The default cell text is HTML-encoded. Overrides that return markup take over that
      // encoding themselves.
      return HttpUtility.HtmlEncode(rowView[columnKey]);
    }

    /// <summary>
    /// 	Called when the UI is about to initialize a cell. Implement this to specify the
    /// 	tooltip text of the cell.
    /// </summary>
    /// <param name="columnKey"> The key of the column that the cell belongs to. </param>
    /// <param name="rowView"> The DataRowView that the cell being initialized belongs to. </param>
    /// <returns> The cell's tooltip text. </returns>
    protected virtual string OnInitializeTooltip(string columnKey, DataRowView rowView)
    {
      return null;
    }

    protected override void OnLoad(EventArgs e)
    {
      // The same close request skips all load-time grid setup, including base.OnLoad.
      if (string.IsNullOrEmpty(this.Context.Request.Form["CloseResults"]))
      {
        base.OnLoad(e);
        __Grid.Visible = true;

        __Grid.Behaviors.Sorting.AscendingImageAltText = Localize("STR_RC_WVC_ASCENDING", EscapeType.None);
        __Grid.Behaviors.Sorting.DescendingImageAltText = Localize("STR_RC_WVC_DESCENDING", EscapeType.None);

        __Grid.ClientEvents.KeyDown = "intermediateKeyDown";
        __Grid.ClientEvents.Click = "intermediateSingleClick";
        __Grid.ClientEvents.DoubleClick = "intermediateDoubleClick";
        __Grid.ClientEvents.Initialize = "intermediateInitialize";
        __Grid.ClientEvents.MouseOver = "intermediateMouseOver";
        __Grid.ClientEvents.MouseOut = "intermediateMouseOut";
        __Grid.ClientEvents.MouseUp = "intermediateMouseUp";

        string eventArg = this.Context.Request.Form["__EVENTARGUMENT"];
        if (string.IsNullOrEmpty(eventArg) == false)
        {
          // The event argument has the form "command=...". Only the first segment is checked here.
          string[] arrEventArgument = eventArg.Split(new char[] { '=' });
          // A refresh resets to the first page only when the subclass asks for it. Otherwise the
          // current page index is kept.
          if (arrEventArgument[0] == "refresh" && this.ResetPageIndexAfterRefresh)
          {
            __Grid.Behaviors.Paging.PageIndex = 0;
          }
          else if (arrEventArgument[0] == "close")
          {
            __Grid.Behaviors.Paging.PageIndex = 0;
            __Grid.Behaviors.Sorting.SortedColumns.Clear();
            // A close clears paging, sorting and all grid columns, so the next search rebuilds
            // columns from scratch.
            __Grid.Columns.Clear();
            __Grid.ResetToDefault();
          }
        }

        if (this.Paging.Enabled)
        {
          __Grid.Behaviors.Paging.PagerTemplate = new ULCPagerTemplate(this.Paging);
        }
        //setup context menu
        this.__ContextMenu.ID = this.ID + "_ContextMenu";
        // Menu items are regenerated on every load from the context menu's client id.
        this.__ContextMenu.Items = GenerateContextMenuData(this.__ContextMenu.ClientID);

        //setup grid hidden data
        __ConfirmedCountWarning.Value = this.ConfirmedCountWarning.ToString();

        _isDarkmode = Convert.ToBoolean(this.Context.Session["darkmode"]);
        string fileLocation = _isDarkmode ? ".Darkmode" : string.Empty;

        //load grid images properly if the consumer doesn't care to use their own grid UI
        if (StringUtils.IsNullOrEmpty(this.Sorting.AscendingImageUrl))
        {
          if (UseDarkSortIcons)
          {
            Sorting.AscendingImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(UniversalListControl<TDataSource, TColumnCollection, TContextMenu>), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.sortAscending_Dark.png", fileLocation));
          }
          else
          {
            Sorting.AscendingImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(UniversalListControl<TDataSource, TColumnCollection, TContextMenu>), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.sortAscending.gif", fileLocation));
          }
        }
        if (StringUtils.IsNullOrEmpty(this.Sorting.DescendingImageUrl))
        {
          if (UseDarkSortIcons)
          {
            Sorting.DescendingImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(UniversalListControl<TDataSource, TColumnCollection, TContextMenu>), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.sortDescending_Dark.png", fileLocation));
          }
          else
          {
            Sorting.DescendingImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(UniversalListControl<TDataSource, TColumnCollection, TContextMenu>), string.Format("Meldanix.Controls.Web.UniversalListControl.Resources.Images{0}.sortDescending.gif", fileLocation));
          }
        }
      }
    }

    protected override void OnPreRender( EventArgs e )
    {
      base.OnPreRender(e);

      // Scripts and the stylesheet are registered under the same condition as the startup script.
      // The script references them, so the two conditions must stay together.
      if (!IsInPartialRendering || ConfirmedCountWarning)
      {
        // WebClientBase pages are not given this control's stylesheet link.
        if (!(Page is WebClientBase))
        {
          this.AddStyleSheetToPageHeader(this.StyleUrl);
        }

        ScriptManager scriptMgr = ScriptManager.GetCurrent(Page);

        scriptMgr.Scripts.Add(new ScriptReference("Meldanix.Controls.Web.UniversalListControl.Resources.Scripts.ULC.js", "Meldanix.Controls.Web"));
        scriptMgr.Scripts.Add(new ScriptReference("Meldanix.Controls.Web.UniversalListControl.Resources.Scripts.ULCCell.js", "Meldanix.Controls.Web"));
        scriptMgr.Scripts.Add(new ScriptReference("Meldanix.Controls.Web.UniversalListControl.Resources.Scripts.ULCCellCollection.js", "Meldanix.Controls.Web"));
        scriptMgr.Scripts.Add(new ScriptReference("Meldanix.Controls.Web.UniversalListControl.Resources.Scripts.ULCPaging.js", "Meldanix.Controls.Web"));
        scriptMgr.Scripts.Add(new ScriptReference("Meldanix.Controls.Web.UniversalListControl.Resources.Scripts.ULCRow.js", "Meldanix.Controls.Web"));
      }

      string eventArg = this.Context.Request.Form["__EVENTARGUMENT"];
      if (string.IsNullOrEmpty(eventArg) == false)
      {
        string[] arrEventArgument = eventArg.Split(new char[] { '=' });
        switch (arrEventArgument[0])
        {
          case "refresh":
            // Only "refresh=x=documentId" carries a document id. Any other refresh keeps the
            // current selection.
            if (arrEventArgument.Length == 3)
            {
              if (__Grid.Behaviors.Selection.SelectedRows.Count > 0)
              {
                string selectedId = null;
                GridRecord selectedRecord = __Grid.Behaviors.Selection.SelectedRows[0];

                if (selectedRecord != null)
                {
                  DataRowView dr = (DataRowView)selectedRecord.DataItem;
                  selectedId = Convert.ToString(dr["ID"]);
                }

                string documentId = arrEventArgument[2];

                // The selection is dropped when the first selected row is not the refreshed
                // document, so stale selection is not kept after the refresh.
                if (selectedId != documentId || selectedRecord == null)
                {
                  __Grid.Behaviors.Selection.SelectedRows.Clear();
                }
              }
            }
            break;
          case "close":
            __Grid.Behaviors.Selection.SelectedRows.Clear();
            break;
        }
      }
    }

    protected override void Render(HtmlTextWriter writer)
    {
      // The startup script and context-menu hook are emitted only on a full render, or when the
      // user has just confirmed the count warning. Partial updates reuse the client instance,
      // which is rebuilt by the add_load handler.
      if (__Grid.Visible && (!IsInPartialRendering || ConfirmedCountWarning))
      {
        this.Attributes.Add("oncontextmenu", "$" + ClientID + ".raise_RightClick(event);");

        //send generated startup script to browser for execution
        this.Page.ClientScript.RegisterStartupScript(this.GetType(), this.ClientID + "__StartupScript", this.GenerateStartUpScript());
      }

      base.Render(writer);
    }

    /// <summary>
    /// 	Retrieves and localizes the corresponding string for the indicated field in the
    /// 	string
    /// 	table resource file. If for some reason the string cannot be retrieved, then the
    /// 	programmatic reference instead is returned.
    /// </summary>
    /// <param name="StringToLocalize"> </param>
    /// <param name="formatValues"> </param>
    /// <param name="escapeType"> </param>
    /// <returns> </returns>
    protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
    {
      return Localization.Localize(StringToLocalize, escapeType, formatValues);
    }

    private void Grid_DataBinding(Object sender, EventArgs e)
    {
      // Attempt to prevent extremely long execution and an bogus information
      // to the client about DocType by structuring query and counting results
      // before grid loads.
      DocumentSelectDataSource selectDataSource = __DataSource as DocumentSelectDataSource;

      // The count check runs only for DocumentSelectDataSource with a query. Other data sources
      // bind without any limit.
      if (selectDataSource != null && selectDataSource.QueryXml != null)
      {
        if (this.ConfirmedCountWarning)
        {
          // After confirmation, the hidden field is reset to false so the next new search asks
          // again.
          selectDataSource.AddQueryXMLParameter();
          __ConfirmedCountWarning.Value = false.ToString();
        }
        else
        {
          // An existing results key means the results were already fetched, so the count is not
          // queried again.
          if (string.IsNullOrEmpty(selectDataSource.ResultsKey))
          {
            long count = selectDataSource.ResultsCount();
            // A count of -1 means the query is invalid. The grid is hidden and the query cancelled
            // instead of binding.
            if (count == -1)
            {
              selectDataSource.CancelQuery();
              __Grid.Visible = false;
              DisplayInvalidQueryFailureInterface();
            }
            else if (EnsureResultCountConstraints(count) == false)
            {
              // Regardless of how many results are being pulled down, 
              // this isn't going to be a very performant operation.
              selectDataSource.CancelQuery();
              __Grid.Visible = false;

              // Hide the grid and show an error message instead.
              // Since the ULC 'base' control has no idea what should be displayed
              // in this error message, expose this method that can
              // differ between implementations
              this.DisplayResultCountConstraintFailureInterface(count);              
            }
          }
        }
      }
    }

    #region Static Configuration Columns

    private void AddColumnToGridColumns(ColumnBase columnToAdd, GridFieldCollection gridColumns)
    {
      // Do nothing on columns meant to be hidden entirely.
      if (columnToAdd.Visibility == ColumnVisibility.DoNotSendToClient)
      {
        return;
      }

      // Declare whether column is supposed to be visible or not.
      bool visible = (columnToAdd.Visibility == ColumnVisibility.HiddenOnClient);

      // Check to see if column already exists
      if (gridColumns.FromKey(columnToAdd.Key) == null)
      {
        TemplateDataField nameField = new TemplateDataField();
        nameField.Key = columnToAdd.Key;
        if (visible == false)
        {
          nameField.Header.Text = HttpUtility.HtmlEncode(columnToAdd.Caption);
          nameField.Header.Tooltip = HttpUtility.HtmlAttributeEncode(columnToAdd.Tooltip);
          nameField.Width = columnToAdd.Width;
        }

        nameField.Hidden = visible;
        nameField.Type = columnToAdd.DataType;
        nameField.CssClass = columnToAdd.CssClass;
        nameField.ItemTemplate = new ULCItemTemplate(columnToAdd, this.OnInitializeRow, this.OnInitializeTooltip);

        gridColumns.Add(nameField);
      }
      else
      {
        // An existing field keeps its width, type and CSS class. Only the header and the item
        // template are refreshed, so they bind to the current column definition.
        TemplateDataField nameField = (TemplateDataField) gridColumns.FromKey(columnToAdd.Key);
        if (visible == false)
        {
          string tooltip = HttpUtility.HtmlAttributeEncode(columnToAdd.Tooltip);
          // HtmlAttributeEncode of a null tooltip is turned into an empty string before it is
          // assigned.
          tooltip = tooltip == null ? "" : tooltip;
          nameField.Header.Text = HttpUtility.HtmlEncode(columnToAdd.Caption);
          nameField.Header.Tooltip = tooltip;
        }
        nameField.ItemTemplate = new ULCItemTemplate(columnToAdd, this.OnInitializeRow, this.OnInitializeTooltip);
      }
    }

    /// <summary>
    /// 	Makes sure that the passed columns are properly in their defined order on the demand of the Grid control.
    /// 	  
    /// </summary>
    /// <param name="staticColumns">	
    /// 	The static columns to evaluate.
    /// </param>
    /// <param name="dynamicColumns">	
    /// 	The dynamic columns to evaluate.
    /// </param>
    private void SynchronizeGridAndColumns(GridFieldCollection gridColumns, Columns.ColumnCollection staticColumns, Columns.ColumnCollection dynamicColumns)
    {
      // Static columns will be defined in the .ascx, so no need to order them,
      // adding them to the columns list in the proper order is more than sufficient.
      foreach (ColumnBase exConfigColumnDsDef in staticColumns)
      {
        AddColumnToGridColumns(exConfigColumnDsDef, gridColumns);
      }

      // Dynamic columns must be added in order as the columns are generated in order
      // at the time of the grid databind
      if (dynamicColumns != null)
      {
        // This sorts the data source view's own collection in place by DisplayOrder, so it stays
        // reordered after this call.
        dynamicColumns.Sort(delegate(ColumnBase col1, ColumnBase col2)
                            { return col1.DisplayOrder.CompareTo(col2.DisplayOrder); });

        foreach (ColumnBase dsDef in dynamicColumns)
        {
          AddColumnToGridColumns(dsDef, gridColumns);
        }
      }
    }
    #endregion

    #region Dynamic Search Configuration Columns

    /// <summary>
    /// 	Prepare the data grid columns to display a new set of dynamic search criteria fields.
    /// 	  
    /// </summary>
    /// <param name="gridColumns">
    /// 	The DataGridColumnCollection that will have the columns defined inside of it.
    /// </param>
    /// <param name="dynamicColumns">	
    /// 	The dynamic columns to adjust.
    /// </param>
    private void SetupDynamicColumns(
      GridFieldCollection gridColumns, Meldanix.Controls.Web.UniversalListControl.Columns.ColumnCollection dynamicColumns)
    {
      // Hide the defaults.
      if (dynamicColumns != null)
      {
        // When enabled, every existing column, static ones included, is hidden first. Only dynamic
        // columns matched below become visible again.
        if (this.HideStaticDisplayColumnsForDynamicDisplayColumns)
        {
          foreach (GridField col in gridColumns)
          {
            col.Hidden = true;
          }
        }

        // If decorated name column exists, item name columns are shown through the Name column.
        bool decoratedNameColumnExists = gridColumns.FromKey("DecoratedName") != null;

        bool includesPaddingColumn = false;

        foreach (ColumnBase tcolConfigColumnDefinition in dynamicColumns)
        {
          if (gridColumns.FromKey(tcolConfigColumnDefinition.Key) != null)
          {
            GridField gridColumn = (GridField) gridColumns.FromKey(tcolConfigColumnDefinition.Key);

            // When a DecoratedName column exists, an itemname dynamic column is mapped onto the
            // Name grid column.
            if (decoratedNameColumnExists &&
                string.Compare(tcolConfigColumnDefinition.Attribute, "itemname", true, CultureInfo.InvariantCulture) == 0 &&
                gridColumns.FromKey("Name") != null)
            {
              gridColumn = (GridField)gridColumns.FromKey("Name");
            }

            int defaultWidthToCheck = OnBaseUtility.ConvertToInt32(tcolConfigColumnDefinition.Width.Value);

            // A width of -1 marks a column that takes the remaining space. It gets no fixed width
            // and replaces the extra padding column.
            if (defaultWidthToCheck == -1)
            {
              gridColumn.Width = Unit.Empty;
              includesPaddingColumn = true;
            }// Only show fields with defined widths, but no width given
              //   do NOT override a 0-width definition indicating to hide the column.
            else if (gridColumn.Width == Unit.Empty ||
              OnBaseUtility.ConvertToInt32(gridColumn.Width.Value) == 0)
            {
              // Only show fields with > 0 widths.
              if (tcolConfigColumnDefinition.Width != Unit.Empty &&
                defaultWidthToCheck != 0)
              {
                // Show column
                gridColumn.Width = tcolConfigColumnDefinition.Width;
              }
              else
              {
                // Default to 175 if a dynamic column was found with a defined key, but no width.
                gridColumn.Width = Unit.Pixel(175);
              }
            }

            gridColumn.Hidden = false;
          }
        }
        // Without a flexible (-1) column, a padding column is added to absorb the leftover grid
        // width.
        if (!includesPaddingColumn)
        {
          AddPaddingColumnToGrid(gridColumns);
        }
      }
    }
    #endregion

    #region Padding Column functions
    /// <summary>
    /// Add the padding column to the grid so the ULC can stretch to the Z-Grid instead of breaking UI.
    /// </summary>
    /// <param name="gridColumns">The column collection of the grid.</param>
    private void AddPaddingColumnToGrid(GridFieldCollection gridColumns)
    {
      Columns.Column paddingColumn = new Columns.Column("_paddingCol", false, ColumnVisibility.VisibleOnClient, false, string.Empty, string.Empty);
      AddColumnToGridColumns(paddingColumn, gridColumns);
      // The padding column is forced visible, since it may already exist and have been hidden by
      // the loop above.
      gridColumns[paddingColumn.Key].Hidden = false;
      if (Sorting.Enabled)
      {
        SortingColumnSetting sortSetting = new SortingColumnSetting();
        sortSetting.ColumnKey = paddingColumn.Key;
        // The padding column is made unsortable so clicking its header does not sort.
        sortSetting.Sortable = false;
        __Grid.Behaviors.Sorting.ColumnSettings.Add(sortSetting);
      }
    }
    #endregion

    protected virtual void Grid_DataBound(object sender, EventArgs e)
    {
      // When the grid was hidden by a failed count check, columns are not rebuilt and NoResults is
      // not called.
      if (__Grid.Visible)
      {
        this.SynchronizeGridAndColumns(__Grid.Columns, this.Columns, __DataSource.View.Columns);
        this.SetupDynamicColumns(__Grid.Columns, __DataSource.View.Columns);

        if (__Grid.Rows.Count == 0)
        {
          // NoResults is called only when binding produced zero rows on a visible grid.
          NoResults();
        }
      }
    }

    /// <summary>
    /// Lookup if current column is a document name column.
    /// </summary>
    /// <param name="columnKey">The column to evaluate.</param>
    /// <param name="currentCell">The current CurrentDataRowCellValue.</param>
    /// <param name="decoratedNameCell">The decorated name CurrentDataRowCellValue.</param>
    /// <returns>Returns true if the current column is a document name column.</returns>
    protected bool IsDocumentNameColumn(string columnKey, string currentCell, string decoratedNameCell, string nameColumnKey = "Name", string decoratedNameColumnKey = "DecoratedName")
    {
      // This is true for the Name column itself, and for any other column except DecoratedName
      // whose cell text matches the decorated-name cell under the current culture.
      return columnKey.Equals(nameColumnKey, StringComparison.Ordinal) ||
        (!columnKey.Equals(nameColumnKey, StringComparison.Ordinal) &&
        !columnKey.Equals(decoratedNameColumnKey, StringComparison.Ordinal) &&
        currentCell.Equals(decoratedNameCell, StringComparison.CurrentCulture));
    }

    /// <summary>
    /// If decorated name != null, use decorated name and expand colors to HTML spans.
    /// </summary>
    /// <param name="nameCell">The value of the name cell.</param>
    /// <param name="decoratedNameCell">The value of the decorated name cell.</param>
    /// <returns>Returns the value of the decorated name cell or the value of the name cell.</returns>
    protected string ExpandAndEncodeDecoratedName(string nameCell, string decoratedNameCell)
    {
      // Encoding does not turn "#" color markers into spans. The decorated name is encoded first
      // and then formatted, so markup inside the value stays escaped.
      if (StringUtils.IsNotNullOrEmpty(decoratedNameCell))
      {
        // Encoding won't convert pound colors to spans, so take special action
        //   to prevent ULC from showing a page hang via "#..." tooltips
        return Meldanix.Applications.Web.Utilities.Utility.GetHtmlFormattedDecoratedName(HttpUtility.HtmlEncode(decoratedNameCell), true);
      }
      else
      {
        return HttpUtility.HtmlEncode(nameCell);
      }
    }

    /// <summary>
    /// Add the revision number or version number to the name cell.
    /// </summary>
    /// <param name="nameCell">The value of the name cell.</param>
    /// <param name="docTypeEDMOptionsCell">The value of the document type EDM options cell.</param>
    /// <param name="maxDocVersionCell">The value of the max document version column cell if it exists.</param> 
    /// <returns>Returns the value of the name cell with the revision number or version number added.</returns>
    protected string PrependMaxEDMRevisionVersion(string nameCell, string docTypeEDMOptionsCell, string maxDocVersionCell, string maxDocRevisionCell)
    {
      // All three cells must be non-empty before any prefix is considered, so an empty version
      // cell never reaches the revision fallback below.
      if (StringUtils.IsNotNullOrEmpty(docTypeEDMOptionsCell) 
      && StringUtils.IsNotNullOrEmpty(maxDocVersionCell) && StringUtils.IsNotNullOrEmpty(maxDocRevisionCell))
      {
        long docTypeEDMOptions;
        if ( long.TryParse( docTypeEDMOptionsCell, out docTypeEDMOptions ) )
        {
          // The document-type options value is a bit set. A prefix is added only when the lowest
          // bit (DocumentTypeRevisions) is set. For example, options "5" (binary 101) qualifies
          // and options "4" does not.
          if( (docTypeEDMOptions & DocumentTypeRevisions) > 0 )
          {
              long maxDocRevisionExtent = -1;
              long maxDocVersionNum = -1;
              // maxDocVersionCell could have no value indicating the document has no version
              // if no value, attempt to find the revision number and get the one fore to get the count of revisions
              if( !long.TryParse( Convert.ToString(maxDocVersionCell), out maxDocVersionNum ) || maxDocVersionNum < 0 )
              {
                  if( long.TryParse(Convert.ToString(maxDocRevisionCell), out maxDocRevisionExtent ) )
                  {
                      maxDocRevisionExtent ++;
                  }
              }
              else
              {
                  maxDocRevisionExtent = maxDocVersionNum;
              }
              // A value of zero or less adds no prefix. Version "0", or an unparsable revision
              // that leaves the value at -1, returns the name unchanged.
              if( maxDocRevisionExtent > 0 )
              {
                  return string.Format( "[{0}] {1}",
                      DateTimeFormatUtility.PerformDigitSubstitution( maxDocRevisionExtent.ToString() ),
                      nameCell);
              }
          }
        }
      }
      return nameCell;
    }
  }
}
