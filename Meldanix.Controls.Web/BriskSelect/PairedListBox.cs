using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;


namespace Meldanix.Controls.Web.BriskSelect
{
    /// <summary>
    /// An custom server control which takes a list or one or more list items
    /// and arranges them in horizontally positioned list boxes with move buttons.
    /// Note - the underlying extender enables a Select Changed event which must
    /// be fired to effectivley acheive proper dynamic interaction with the target
    /// control in the client; it also enables sideways type-ahead search.
    /// </summary>
    [ParseChildren(true)]
    public class PairedListBox : CompositeControl
    {
        #region PairedListBox Constructor

        /// <summary>
        /// Constructs an instance of PairedListBox
        /// </summary>
        public PairedListBox()
        {
            // Localize must run first because the button alternate text and tooltips below read
            // the localized strings it sets.
            Localize();

            // instantiate all controls to be contained ...
            __AvailableCaption = new Label();
            // Both captions start with the same default class. AvailableCaptionCssClass can
            // override it.
            __AvailableCaption.CssClass = __AvailableCaptionCssClassName;

            // This ListBox is not System.Web.UI.WebControls.ListBox, because it exposes the
            // styling and type-ahead class properties and the ClientOptionsAltered event.
            __Available = new ListBox();
            // Multiple selection is required because the move buttons act on several items at
            // once.
            __Available.SelectionMode = ListSelectionMode.Multiple;
            __Available.NormalCssClass = __NormalCssClassName;
            __Available.SelectedCssClass = __SelectedCssClassName;
            __Available.SearchMatchCssClass = __TypeAheadCssClassName;
            // Any client-side change to either list sets the Dirty flag through this shared
            // handler.
            __Available.ClientOptionsAltered += new EventHandler(__BriskListBox_ClientOptionsAltered);
            
            // The image URLs are assigned later, in CreateChildControls, because they depend on
            // the orientation and on Page, which is not available yet.
            __MoveToAssigned = new Image{CssClass = __ButtonCssClassName, AlternateText = _add, ToolTip = _add };
            __MoveAllToAssigned = new Image{CssClass = __ButtonCssClassName, AlternateText = _addAll, ToolTip = _addAll};
            
            // The extender is created here but added to Controls last, after the layout has been
            // built.
            __Extender = new PairedListExtender();
            
            __MoveToAvailable = new Image {CssClass = __ButtonCssClassName, AlternateText = _remove, ToolTip = _remove };
            __MoveAllToAvailable = new Image { CssClass = __ButtonCssClassName, AlternateText = _removeAll, ToolTip = _removeAll };

            __AssignedCaption = new Label();
            __AssignedCaption.CssClass = __AssignedCaptionCssClassName;

            // The assigned list is configured the same way as the available list, so both share
            // their defaults.
            __Assigned = new ListBox();
            __Assigned.SelectionMode = ListSelectionMode.Multiple;
            __Assigned.NormalCssClass = __NormalCssClassName;
            __Assigned.SelectedCssClass = __SelectedCssClassName;
            __Assigned.SearchMatchCssClass = __TypeAheadCssClassName;
            __Assigned.ClientOptionsAltered += new EventHandler(__BriskListBox_ClientOptionsAltered);

            // HttpContext.Current is required here. A missing "darkmode" session value converts to
            // false.
            _isDarkmode = Convert.ToBoolean(Context.Session["darkmode"]);
            // In dark mode the ".Darkmode" suffix selects icons from a separate images folder. For
            // example, "images" becomes "images.Darkmode".
            _iconLocationPathSuffix = _isDarkmode ? ".Darkmode" : string.Empty;
        }

        #endregion

        #region Control-level Properties

        /// <summary>
        /// Gets the list control containing the avaiable options
        /// </summary>
        /// <value>Always a ListBox</value>
        public ListControl Available
        {
            // This is exposed as ListControl, but the underlying control is always the ListBox
            // created in the constructor.
            get { return (__Available); }
        }

        /// <summary>
        /// Gets the list control containing the assigned options
        /// </summary>
		/// <value>Always a ListBox</value>
        public ListControl Assigned
        {
            get { return (__Assigned); }
        }

        /// <summary>
        /// Gets or sets whether the control displays the Add All and Remove All buttons
        /// </summary>
        /// <value>False</value>
        public Boolean AllowMoveAll
        {
            // This is stored on the extender and not in ViewState. The button-building code reads
            // it when the child controls are created, so it must be set before that point.
            get { return __Extender.AllowMoveAll; }
            set { __Extender.AllowMoveAll = value; }
        }

        /// <summary>
        /// Gets or sets the header describing the list of items in the Assigned list
        /// </summary>
        /// <value>Assigned Items</value>
        public String AssignedCaption
        {
            // The caption text is delegated to the child Label, so it is kept in that label's
            // ViewState.
            get { return __AssignedCaption.Text; }
            set { __AssignedCaption.Text = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class name for the Assigned caption
        /// </summary>
        /// <value>PLB_Caption__default</value>
        public String AssignedCaptionCssClass
        {
            get { return __AssignedCaption.CssClass; }
            set { __AssignedCaption.CssClass = value; }
        }

        /// <summary>
        /// Gets the collection of Assigned list items.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListItemCollection AssignedItems
        {
            // Declarative inner items are added straight to the child list's collection.
            get { return __Assigned.Items; }
        }

		/// <summary>
		/// Gets the count of Assigned List Choices.
		/// </summary>
		public Int32 AssignedItemsCount
		{
			// The count is always the live size of the item collection.
			get { return this.AssignedItems.Count; }
		}

        /// <summary>
        /// Gets or sets the header describing the list of items in the Available list
        /// </summary>
        /// <value>Available Items</value>
        public String AvailableCaption
        {
            get { return __AvailableCaption.Text; }
            set { __AvailableCaption.Text = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class name for the Available caption
        /// </summary>
        /// <value>PLB_Caption__default</value>
        public String AvailableCaptionCssClass
        {
            get { return __AvailableCaption.CssClass; }
            set { __AvailableCaption.CssClass = value; }
        }
        
        /// <summary>
        /// Gets the collection of Available list items.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListItemCollection AvailableItems
        {
            // Declarative inner items are added straight to the child list's collection.
            get { return __Available.Items; }
        }

		/// <summary>
		/// Gets the count of Available List Choices.
		/// </summary>
		public Int32 AvailableItemsCount
		{
			get { return AvailableItems.Count; }
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to apply to the buttons
		/// </summary>
		/// <value>PLB_Button__default</value>
		public String ButtonCssClass
		{
			// The getter reads only one button, because the setter always keeps all four buttons
			// equal.
			get { return __MoveAllToAssigned.CssClass;  }
			// One assignment sets the class on all four buttons, including the move-all buttons
			// even when they are not rendered.
			set { __MoveToAssigned.CssClass = __MoveAllToAssigned.CssClass = __MoveToAvailable.CssClass = __MoveAllToAvailable.CssClass = value; }
		}

		/// <summary>
		/// Gets or sets the name of the CSS class to apply to the Available and Assigned Lists
		/// </summary>
		/// <value>Always copies to Available</value>
		public override String CssClass 
		{
			// The getter reads Assigned, because the setter always writes the same value to both
			// lists.
			get { return __Assigned.CssClass; }
			set { __Available.CssClass = __Assigned.CssClass = value; }
		}

        /// <summary>
        /// Gets whether the client state values were altered
        /// </summary>
        public Boolean Dirty
        {
            // note - as of 13 April 2008,  as long as any of the list options have been
            // altered to the client, this property will be true, even though ultimately
            // no options were changed, or the changes were reverted ...
            get { return __Dirty; }
        }

        /// <summary>
        /// Gets or sets the anme of the default CSS class for all list items
        /// </summary>
        /// <value>LSE_Normal__default</value>
        /// <remarks>Propagates this setting to the Available and Assigned Lists</remarks>
        public String NormalCssClassName
        {
            // The getter reads Available only, because the setter keeps both lists equal.
            get { return __Available.NormalCssClass; }
            set { __Available.NormalCssClass = __Assigned.NormalCssClass = value; }
        }

		/// <summary>
		/// Gets or sets the position of the Add/Remove buttons in the Paired List Box - either Horizontal or Vertical
		/// </summary>
		/// <value>Horizontal</value>
		public PairedListBoxOrientation Orientation
		{
			// This is a plain field that is not persisted. The layout reads it in
			// CreateChildControls, which runs from OnInit, so it must be set declaratively or
			// before OnInit.
			get { return __Orientation; }
			set { __Orientation = value; }
		}

        /// <summary>
        /// Gets or sets the number of visible rows of the Available and Assigned lists
        /// </summary>
        /// <value>Always copies to Available</value>
        public Int32 Rows
        {
            // The getter reads Available only, because the setter keeps both lists equal.
            get { return __Available.Rows; }
            set { __Available.Rows = __Assigned.Rows = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class to applied to items which
        /// represent a type-ahead match
        /// </summary>
        /// <value>LTAE_SearchMatch__default</value>
        /// <remarks>Copies to Available and Assigned</remarks>
        public String SearchMatchCssClass
        {
            // The getter reads Available only, because the setter keeps both lists equal.
            get { return __Available.SearchMatchCssClass; }
            set { __Available.SearchMatchCssClass = __Assigned.SearchMatchCssClass = value; }
        }

        /// <summary>
        /// Gets or sets the name of the CSS class to apply for selected list items
        /// </summary>
        /// <value>LSE_Selected__default</value>
        /// <remarks>Copies to the Available and Assigned control</remarks>
        public String SelectedCssClass
        {
            // The getter reads Available only, because the setter keeps both lists equal.
            get { return __Available.SelectedCssClass; }
            set { __Available.SelectedCssClass = __Assigned.SelectedCssClass = value; }
        }

		#endregion

		#region ViewState-based Properties

		/// <summary>
		/// Gets a reference to the server control's outer HTML tag
		/// </summary>
		/// <value>DIV</value>
        protected override HtmlTextWriterTag TagKey
        {
			// The whole control renders inside a single div.
			get { return HtmlTextWriterTag.Div; }
        }

		#endregion

		#region Private members

		/// <summary>
		/// The style class names must match the class names defined in the stylesheets that ship
		/// with the client scripts.
		/// </summary>
		private const String __AssignedCaptionCssClassName = "PLB_Caption__default";
		private const String __AvailableCaptionCssClassName = "PLB_Caption__default";
		private const String __ButtonCssClassName = "PLB_Button__default";
		private const String __NormalCssClassName = "LSE_Normal__default";
		private const String __SelectedCssClassName = "LSE_Selected__default";
		private const String __TypeAheadCssClassName = "LTAE_SearchMatch__default";
		private Boolean _isDarkmode = false;
		private string _iconLocationPathSuffix = string.Empty;

		private String _add;
		private String _addAll;
		private String _remove;
		private String _removeAll;

		#endregion

		#region Public members ... 

		/// <summary>
		/// Clears the Dirty flag
		/// </summary>
		public void Clean()
		{
			// Nothing resets Dirty automatically, so callers clear it after they have handled the
			// changes.
			__Dirty = false;
		}
		#endregion

		#region Control Override Members

		/// <summary>
		/// Creates the contained list boxes and associated controls
		/// </summary>
		protected override void CreateChildControls()
		{
			// The base call clears any existing child controls before the layout below is added.
			base.CreateChildControls();

			// overall table, hidden in thin air
			Table tableOne = new Table();
			// A pixel width is copied to the table, and any other unit type falls back to 100%.
			Controls.Add(tableOne);
			tableOne.Width = this.Width.Type == UnitType.Pixel ? this.Width : Unit.Percentage(100);

			// Vertical layout puts each part in its own row. Any other value uses the single-row
			// horizontal layout.
			if (__Orientation == PairedListBoxOrientation.Vertical)
			{
				TableRow layoutRow1 = new TableRow();
				TableRow layoutRow2 = new TableRow();
				TableRow layoutRow3 = new TableRow();

				tableOne.Rows.Add(layoutRow1);
				tableOne.Rows.Add(layoutRow2);
				tableOne.Rows.Add(layoutRow3);

				layoutRow1.Width = layoutRow2.Width = layoutRow3.Width = this.Width.Type == UnitType.Pixel ? this.Width : Unit.Percentage(100);

				// The cells are added in this order: available, buttons, assigned. Changing the
				// order changes the visual order.
				CreateAvailableCell(layoutRow1);
				CreateButtonCell(layoutRow2);
				CreateAssignedCell(layoutRow3);
			}
			else
			{
				TableRow layoutRow = new TableRow();
				tableOne.Rows.Add(layoutRow);

				layoutRow.Width = this.Width.Type == UnitType.Pixel ? this.Width : Unit.Percentage(100);

				CreateAvailableCell(layoutRow);
				CreateButtonCell(layoutRow);
				CreateAssignedCell(layoutRow);
			}

			// The flag is set explicitly so that a later EnsureChildControls call does not rebuild
			// the layout.
			this.ChildControlsCreated = true;
			
			// The extender is added last, after the lists exist, because its target resolves to
			// this control.
			Controls.Add(__Extender);
		}

		#endregion

		#region Utility Methods

		/// <summary>
		/// Localizes text in this control.
		/// </summary>
		private void Localize()
		{
			// This returns a shared singleton, so the strings are looked up once per instance.
			Meldanix.Applications.Web.MeldanixWebUtility.LocalizeStrings localize = Meldanix.Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance;
			_add = localize.Localize("STR_RC_ADD");
			_addAll = localize.Localize("STR_RC_ADD_ALL");
			_remove = localize.Localize("STR_RC_REMOVE");
			_removeAll = localize.Localize("STR_RC_REMOVE_ALL");
		}

		/// <summary>
		/// Figure out the width of an object depending on 
		/// the orientation of the control
		/// </summary>
		/// <param name="buttonCell">Is the button cell</param>
		/// <returns></returns>
		private Unit ObjectWidth(Boolean buttonCell)
		{
			// if vertical, then all table 2 stuff is not involved in this calc -
			// the tables should just bet set to the same width as the overall control
			if (__Orientation == PairedListBoxOrientation.Vertical)
			{
				// In vertical layout the lists match the control width when it is in pixels, and
				// use 100% otherwise.
				if (this.Width.Type == UnitType.Pixel)
				{
					return this.Width;
				}
				else
				{
					return Unit.Percentage(100);
				}
			}

			// if not vertical, must be horizontal (another table needs to be factored in)
			else if (__Orientation == PairedListBoxOrientation.Horizontal)
			{
				if (buttonCell)
				{
					// In horizontal layout the button column is fixed at 50px, and each list fills
					// its own cell.
					return Unit.Pixel(50);
				}
				else
				{
					return Unit.Percentage(100);
				}
			}

			// last resort ... 
			else
			{
				// This is reached only when the orientation is neither vertical nor horizontal.
				return Unit.Percentage(100);
			}
		}

		/// <summary>
		/// Creates the assigned listbox niceties
		/// </summary>
		/// <remarks>
		/// can't go thru this whole control's logic because at this point a valid target
		/// isn't yet created (which payload in this control references). 
		/// </remarks>
		private void CreateAssignedCell(TableRow layoutRow)
		{
			// The cell is added to the row given by the caller, which is the third row in vertical
			// layout and the shared row in horizontal layout.
			TableCell layoutCell = new TableCell();
			layoutRow.Cells.Add(layoutCell);

			layoutCell.Controls.Add(__AssignedCaption);

			// The line break puts the caption above the list in horizontal layout. In vertical
			// layout the caption stays inline.
			if (Orientation == PairedListBoxOrientation.Horizontal)
			{
				layoutCell.Controls.Add(new Literal() { Text = "<br />" });
			}

			layoutCell.Controls.Add(__Assigned);

			// The width is set after the list is added to the cell, and it depends on the
			// orientation.
			__Assigned.Width = ObjectWidth(false);
		}

		/// <summary>
		/// Creates the available listbox niceties
		/// </summary>
		/// <remarks>
		/// can't go thru this whole control's logic because at this point a valid target
		/// isn't yet created (which payload in this control references). 
		/// </remarks>
		private void CreateAvailableCell(TableRow layoutRow)
		{
			// The cell is added to the row given by the caller, which is the first row in vertical
			// layout and the shared row in horizontal layout.
			TableCell layoutCell = new TableCell();
			layoutRow.Cells.Add(layoutCell);

			layoutCell.Controls.Add(__AvailableCaption);

			// The line break puts the caption above the list in horizontal layout only.
			if (Orientation == PairedListBoxOrientation.Horizontal)
			{
				layoutCell.Controls.Add(new Literal() { Text = "<br />" });
			}

			layoutCell.Controls.Add(__Available);

			// The width is set after the list is added to the cell, and it depends on the
			// orientation.
			__Available.Width = ObjectWidth(false);
		}

		/// <summary>
		/// Creates the inner buttons to add and remove options
		/// </summary>
		private void CreateButtonCell(TableRow layoutRow)
		{
			TableCell layoutCell = new TableCell();
			layoutRow.Cells.Add(layoutCell);

			// The button order is fixed: add, add all, remove, remove all. The two move-all
			// buttons are skipped when AllowMoveAll is false.
			CreateMoveToAssignedButton(layoutCell);
			CreateMoveAllToAssignedButton(layoutCell);
			CreateMoveToAvailableButton(layoutCell);
			CreateMoveAllToAvailableButton(layoutCell);

			// The cell is 50px wide in horizontal layout and as wide as the control in vertical
			// layout.
			layoutCell.Width = ObjectWidth(true);
			layoutCell.HorizontalAlign = HorizontalAlign.Center;
		}

		/// <summary>
		/// Creates the Move Button
		/// </summary>
		private void CreateMoveToAssignedButton(TableCell layoutCell)
		{
			// This adds the single-move button before its image and spacer are set.
			layoutCell.Controls.Add(__MoveToAssigned);
			// This resets the add-all button's alternate text with the same key that Localize
			// used.
			__MoveAllToAssigned.AlternateText = Meldanix.Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance.Localize("STR_RC_ADD_ALL");

			if (__Orientation == PairedListBoxOrientation.Vertical) 
			{
                // Page must be available at this point, because GetWebResourceUrl resolves the
                // embedded image. The arrows point down in vertical layout.
                __MoveToAssigned.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveDown_24.png", _iconLocationPathSuffix));
				// In vertical layout the buttons sit side by side with a space between them, and
				// in horizontal layout they are stacked with line breaks.
				CreateNbsp(layoutCell);
			}
			else
			{
                // The arrows point right in horizontal layout, toward the assigned list.
                __MoveToAssigned.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveRight_24.png", _iconLocationPathSuffix));
                CreateBreakTag(layoutCell);
			}
		}

		/// <summary>
		/// Creates the MoveAll Button
		/// </summary>
		private void CreateMoveAllToAssignedButton(TableCell layoutCell)
		{
			// When move-all is off, the button is not added to the cell at all.
			if (this.AllowMoveAll)
			{
				layoutCell.Controls.Add(__MoveAllToAssigned);

				if (__Orientation == PairedListBoxOrientation.Vertical)
				{
                    __MoveAllToAssigned.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveAllDown_24.png", _iconLocationPathSuffix));
					CreateNbsp(layoutCell);
				}
				else
				{
                    __MoveAllToAssigned.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveAllRight_24.png", _iconLocationPathSuffix));
                    CreateBreakTag(layoutCell);
				}
			}
		}

		/// <summary>
		/// Creates the Remove Button
		/// </summary>
		private void CreateMoveToAvailableButton(TableCell layoutCell)
		{
			// The remove button is always added to the cell.
			layoutCell.Controls.Add(__MoveToAvailable);

			if (__Orientation == PairedListBoxOrientation.Vertical)
			{
                // The arrows point up in vertical layout, toward the available list.
                __MoveToAvailable.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveUp_24.png", _iconLocationPathSuffix));
				CreateNbsp(layoutCell);
			}
			else
			{
                __MoveToAvailable.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveLeft_24.png", _iconLocationPathSuffix));
                CreateBreakTag(layoutCell);
			}
		}

		/// <summary>
		/// Creates the Remove All Button
		/// </summary>
		private void CreateMoveAllToAvailableButton(TableCell layoutCell)
		{
			// When move-all is off, the button is not added to the cell at all.
			if (this.AllowMoveAll)
			{
				layoutCell.Controls.Add(__MoveAllToAvailable);

				if (__Orientation == PairedListBoxOrientation.Vertical)
				{
                    __MoveAllToAvailable.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveAllUp_24.png", _iconLocationPathSuffix));
					CreateNbsp(layoutCell);
				}
				else
				{
                    __MoveAllToAvailable.ImageUrl = Page.ClientScript.GetWebResourceUrl(this.GetType(), string.Format("Meldanix.Controls.Web.BriskSelect.images{0}.MoveAllLeft_24.png", _iconLocationPathSuffix));
                    CreateBreakTag(layoutCell);
				}
			}
		}

		/// <summary>
		/// Creates a spacer
		/// </summary>
		/// <param name="layoutCell"></param>
		private void CreateBreakTag(TableCell layoutCell)
		{
			Literal literalControl = new Literal();
			layoutCell.Controls.Add(literalControl);
			// PassThrough writes the markup without encoding it, so the line break is rendered as
			// HTML.
			literalControl.Mode = LiteralMode.PassThrough;
			literalControl.Text = "<br />";
		}

		/// <summary>
		/// Creates a non-breaking space tag
		/// </summary>
		private void CreateNbsp(TableCell layoutCell)
		{
			// The literal is added to the cell before its text is set. PassThrough keeps the
			// entity from being encoded.
			Literal literalControl = new Literal();
			layoutCell.Controls.Add(literalControl);
			literalControl.Mode = LiteralMode.PassThrough;
			literalControl.Text = "&nbsp;";
		}

		#endregion

		#region Control Event Handlers

		/// <summary>
		/// Initializes the component 
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
		    // The base initialization runs first, and then the IDs are assigned before
		    // EnsureChildControls adds the children.
		    base.OnInit(e);

			// id all components not likely to be referenced ...
			__AvailableCaption.ID = "AvailableCaption";
			// The fixed IDs give the children predictable client IDs, which the client script can
			// rely on.
			__Available.ID = "Available";
			__AssignedCaption.ID = "AssignedCaption";
			__Assigned.ID = "Assigned";
			__Extender.ID = "Extender";
			// The extender targets this composite control through its UniqueID, not one of the
			// inner lists.
			__Extender.TargetControlID = this.UniqueID;
			__MoveAllToAssigned.ID = "MoveAllToAssigned";
			__MoveAllToAvailable.ID = "MoveAllToAvailable";
			__MoveToAssigned.ID = "MoveToAssigned";
			__MoveToAvailable.ID = "MoveToAvailable";

            // The layout is built during Init, so Orientation and AllowMoveAll must already be set
            // when this runs.
            EnsureChildControls();
		}

		/// <summary>
		/// Mark dirty .... 
		/// </summary>
		private void __BriskListBox_ClientOptionsAltered(object sender, EventArgs e)
		{
			// The flag only ever becomes true here, and only Clean resets it.
			__Dirty = true;
		}

		#endregion

		#region Private (VS Generated) members ...

		private Label			__AvailableCaption;
		private ListBox			__Available;
		private Image			__MoveToAssigned;
		private Image			__MoveAllToAssigned;
		private PairedListExtender __Extender;
		private Image			__MoveToAvailable;
		private Image			__MoveAllToAvailable;
		private Label			__AssignedCaption;
		private ListBox			__Assigned;
		/// <summary>
		/// Dirty starts false on every request, because it is a plain field that is not persisted.
		/// </summary>
		private Boolean			__Dirty;
		/// <summary>
		/// The default enum value is used until Orientation is set.
		/// </summary>
		private PairedListBoxOrientation __Orientation;

		#endregion
    }
}
