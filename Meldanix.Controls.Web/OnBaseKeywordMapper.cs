/*
 * Builds a server-rendered mapping board that pairs OnBase keyword pieces on the left with content
 * metadata pieces on the right, and hands the board's state to an embedded client script. OnInit
 * registers that script and forces the child layout to be built. OnPreRender then writes the
 * already-mapped keywords into a hidden field and fills the headers. Next it writes image paths,
 * localized strings, client IDs and settings into a JavaScript array, then builds one puzzle-piece
 * panel per keyword and per content item, each with its own array entry. Last, it registers the
 * accumulated script. Mappings changed in the browser come back through the hidden field and are
 * read via MappingResultsXml or MappingResults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web
{
    public class OnBaseKeywordMapper : MeldanixWebControl
    {
        /// <summary>
        /// Name of the client-side array that holds every emitted setting and item; each generated
        /// script line indexes into it, for example obMapperVars["MapperId"].
        /// </summary>
        private const string EMIT_NAME = "obMapperVars";
        /// <summary>
        /// Starting value of the hidden field, and what MappingResultsXml returns whenever that
        /// field is missing or empty.
        /// </summary>
        private const string MAPPING_XML_DEFAULT = "<Mappings></Mappings>";

        private string _imagesPath;
        /// <summary>
        /// Recomputed from zero on each CreateOnBaseKeywords call and sent to the client as
        /// RequiredKeywordCount.
        /// </summary>
        private long _requiredKeywordCount;
        private Panel _advancedToolTip;
        private Panel _onBaseKeywordPanel;
        private Panel _contentMetaDataPanel;
        private Label _onBaseKeywordHeader;
        private Label _contentHeader;
        /// <summary>
        /// Carries mapping XML between server and browser in both directions; GetExistingMappings
        /// overwrites it during PreRender.
        /// </summary>
        private HiddenField _mappingXml;
        /// <summary>
        /// Created lazily through EmitBuilder, so its text always opens with the array declaration.
        /// </summary>
        private StringBuilder _emitBuilder;

        /// <summary>
        /// Initializes a new instance of the OnBaseKeywordMapper class.
        /// </summary>
        public OnBaseKeywordMapper()
            : base()
        {
            // Both collections start empty, so when nothing is assigned the PreRender loops simply
            // run zero times.
            this.OnBaseKeywords = new MappableItemCollection();
            this.ContentsMetaData = new MappableItemCollection();
        }

        #region Properties

        /// <summary>
        /// Set the path to the images for this control.
        /// </summary>
        public string ImagesPath
        {
            get { return this._imagesPath; }
            // The value must not be null, because EndsWith is called on it. Example: "images" is
            // stored as "images/", while "images/" is kept as is, so concatenations such as
            // ImagesPath + "Add.png" form a proper relative path. If never set, the getter returns
            // null and those concatenations produce bare file names.
            set
            {
                // add a trailing slash if not provided as URL concatenation
                string addSlash = string.Empty;
                if (!value.EndsWith(@"/"))
                {
                    addSlash = @"/";
                }

                this._imagesPath = value + addSlash;
            }
        }

        /// <summary>
        /// Get and set the string header for the piece on the right side.
        /// </summary>
        public string ContentsHeader { get; set; }

        /// <summary>
        /// Get the XML of the final mapping sheet.
        /// </summary>
        public string MappingResultsXml
        {
            // On a postback read before PreRender, this returns what the browser posted. After
            // PreRender it returns the XML that GetExistingMappings regenerated from
            // OnBaseKeywords.
            get
            {
                if (this._mappingXml != null && !string.IsNullOrEmpty(this._mappingXml.Value))
                {
                    return this._mappingXml.Value;
                }
                return MAPPING_XML_DEFAULT;
            }
        }

        /// <summary>
        /// Get the final mapping.
        /// </summary>
        public MappableItemCollection MappingResults
        {
            // Parses the XML again on every access, so each read yields a separate collection.
            get { return MappableItemCollection.FromXml(this.MappingResultsXml);}
        }

        /// <summary>
        /// Get and set the mapping of OnBase keyword data types.
        /// </summary>
        public MappableItemCollection OnBaseKeywords { get; set; }

        /// <summary>
        /// Get and set the collection of content metadata.
        /// </summary>
        public MappableItemCollection ContentsMetaData { get; set; }

        /// <summary>
        /// Get and set whether data type validation should occur.
        /// </summary>
        public bool PerformDataTypeValidation { get; set; }

        /// <summary>
        /// Get and set whether to allow multiple mappings of OnBase
        /// keywords (true), or a single (false, default)
        /// </summary>
        public bool AllowMultipleInstances { get; set; }

        /// <summary>
        /// Get the initialization script string builder.
        /// </summary>
        private StringBuilder EmitBuilder
        {
            get
            {
                // The first access appends "var obMapperVars = [];", so every later Emit or
                // EmitAsValue line assigns into an array that already exists. Nothing resets the
                // builder, so all emissions during the control's lifetime accumulate in it.
                if (this._emitBuilder == null)
                {
                    this._emitBuilder = new StringBuilder();
                    this._emitBuilder.AppendFormat("var {0} = [];\n", EMIT_NAME);
                }
                return this._emitBuilder;
            }
        }

        #endregion Properties

        #region Overriding Base Methods

        /// <summary>
        /// Raises the Init event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The resource name must match the embedded script resource exactly. The generated
            // markup calls client functions such as ShowToolTip, ClearAllMappings and
            // CopyOnBaseKeyword, which come from that script.
            this.Page.ClientScript.RegisterClientScriptResource(
               this.GetType(), "Meldanix.Controls.Web.OBMappingControl.Scripts.OnBaseKeywordMapper.js");

            // Builds the children during Init, so fields such as _mappingXml and
            // _onBaseKeywordPanel exist before GetClearAllScript or OnPreRender dereference them.
            this.EnsureChildControls();
        }

        /// <summary>
        /// Create custom controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            // setup the outer container
            this.Style.Add("overflow", "hidden");
            // The outer element hides overflow; scrolling happens inside the two piece panels
            // instead.
            this.CssClass = "onbasekeywordmapper";

            // create an inner table container structure
            Table table = new Table 
            {
                 Width = Unit.Percentage(100), 
                 Height = Unit.Percentage(100), 
                 CellPadding = 0,
                 CellSpacing = 0
            };
            // The layout is a two-row table: a 25px header row, then a row holding the piece
            // panels, split 65% for keywords and 35% for content.
            table.Style.Add("border-collapse", "collapse");

            // create headers
            TableCell onBaseKeywordTypesHeader = new TableCell 
            {
                Width = Unit.Percentage(65), 
                HorizontalAlign = HorizontalAlign.Left
            };
            // Text is left empty here and filled with the localized title in OnPreRender.
            _onBaseKeywordHeader = new Label();
            _onBaseKeywordHeader.Style.Add("margin-left", "15px");
            onBaseKeywordTypesHeader.Controls.Add(_onBaseKeywordHeader);

            TableCell contentsHeader = new TableCell 
            {
                 Width = Unit.Percentage(35), 
                 HorizontalAlign = HorizontalAlign.Right
            };
            // Filled from ContentsHeader in OnPreRender, so a value set any time before rendering
            // is shown.
            _contentHeader = new Label();
            _contentHeader.Style.Add("margin-right", "15px");
            contentsHeader.Controls.Add(_contentHeader);

            // create the header table row
            TableRow headerRow = new TableRow { Height = Unit.Pixel(25)};
            headerRow.Cells.Add(onBaseKeywordTypesHeader);
            headerRow.Cells.Add(contentsHeader);

            table.Rows.Add(headerRow);

            // create the puzzle piece container cells
            TableCell onBaseKeywordsContainerCell = new TableCell 
            {
                 Width = Unit.Percentage(65), 
                 Height = Unit.Percentage(100), 
                 HorizontalAlign = HorizontalAlign.Left, 
                 VerticalAlign = VerticalAlign.Top
            };

            // it's a div because it doesn't constrain the width
            this._onBaseKeywordPanel = new Panel 
            {
                 Width = Unit.Percentage(100), 
                 Height = Unit.Percentage(85),
                 CssClass = "puzlepiececontainer"
            };
            // Scrolls vertically only: long lists get a scrollbar, while horizontal overflow of
            // the fixed-width pieces is cut off.
            this._onBaseKeywordPanel.Style.Add("overflow", "auto");
            this._onBaseKeywordPanel.Style.Add("overflow-x", "hidden");
            onBaseKeywordsContainerCell.Controls.Add(this._onBaseKeywordPanel);

            TableCell contentContainerCell = new TableCell 
            { 
                Width = Unit.Percentage(35), 
                Height = Unit.Percentage(100), 
                HorizontalAlign = HorizontalAlign.Right, 
                VerticalAlign = VerticalAlign.Top
            }; 
            this._contentMetaDataPanel = new Panel 
            {
                Width = Unit.Percentage(100), 
                Height = Unit.Percentage(85),
                CssClass = "puzlepiececontainer"
            };
            this._contentMetaDataPanel.Style.Add("overflow", "auto");
            this._contentMetaDataPanel.Style.Add("overflow-x", "hidden");
            contentContainerCell.Controls.Add(this._contentMetaDataPanel);

            // create the container table row
            TableRow containerRow = new TableRow { Height = Unit.Percentage(100)};
            containerRow.Cells.Add(onBaseKeywordsContainerCell);
            containerRow.Cells.Add(contentContainerCell);

            table.Rows.Add(containerRow);

            // The fixed ID, together with the emitted MappingXmlID entry, lets the client script
            // find the field. It starts with the empty mapping.
            this._mappingXml = new HiddenField 
            {
                 ID = "mappingXml", 
                 Value = MAPPING_XML_DEFAULT
            };

            // A single tooltip pane shared by all pieces. It stays hidden until the client script
            // fills its title and body children and shows it; absolute position and z-index 3 let
            // it sit above the pieces.
            this._advancedToolTip = new Panel { ID = "advancedToolTip"};
            this._advancedToolTip.Style.Add("z-index", "3");
            this._advancedToolTip.Style.Add("background-color", "#ffffff");
            this._advancedToolTip.Style.Add("position", "absolute");
            this._advancedToolTip.Style.Add("text-align", "left");
            this._advancedToolTip.Style.Add("width", "auto");
            this._advancedToolTip.Style.Add("height", "auto");
            this._advancedToolTip.Style.Add("display", "none");

            Panel toolTipTitle = new Panel { ID = "toolTipTitle", CssClass = "title"};
            toolTipTitle.Style.Add("background-color", "#ffffff");
            toolTipTitle.Style.Add("position", "relative");
            toolTipTitle.Style.Add("background", "-moz-linear-gradient(left center, #99CCFF, #FFFFFF) repeat scroll 0 0 transparent");
            toolTipTitle.Style.Add("background", "-webkit-gradient(linear, left center, right center, from(#99CCFF), to(#FFFFFF))");
            toolTipTitle.Style.Add("background", "-ms-linear-gradient(left center, #99CCFF, #FFFFFF)");
            toolTipTitle.Style.Add("filter", "progid:DXImageTransform.Microsoft.Gradient(endColorstr='#00ffffff', startColorstr='#FF99CCFF', gradientType='1')");

            Panel toolTipBody = new Panel { ID = "toolTipBody", CssClass = "body"};
            toolTipBody.Style.Add("padding", "5px");
            toolTipBody.Style.Add("height", "auto");

            this._advancedToolTip.Controls.Add(toolTipTitle);
            this._advancedToolTip.Controls.Add(toolTipBody);

            // The children are added in order: layout table, hidden field, tooltip pane.
            this.Controls.Add(table);
            this.Controls.Add(this._mappingXml);
            this.Controls.Add(this._advancedToolTip);

            base.CreateChildControls();
        }

        /// <summary>
        /// Raises the PreRender event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Runs first, so the hidden field reflects OnBaseKeywords as they stand now and
            // replaces any value posted back.
            this.GetExistingMappings();
            this._onBaseKeywordHeader.Text = 
                Localize("STR_RC_ONBASE_KEYWORD_TYPES");
            this._contentHeader.Text = this.ContentsHeader;

            // Order matters. Settings, strings and client IDs go into the builder before the
            // per-item entries appended by the two Create calls. Everything must be appended
            // before the builder is turned into a string below; anything added after registration
            // never reaches the page.
            this.Emit();

            this.CreateOnBaseKeywords();
            this.CreateContents();

            // ClientScriptManager renders only the first block registered under a given type and
            // key, so with this fixed key one block per page is emitted for this control type.
            this.Page.ClientScript.RegisterClientScriptBlock(
                this.GetType(), 
                "EmitedValues",
                this.EmitBuilder.ToString(), 
                true);

            base.OnPreRender(e);
        }
        #endregion Overriding Base Methods

        #region Public Methods

        /// <summary>
        /// Get the script to toggle hidden content pieces.
        /// </summary>
        /// <param name="boolEvaluator">The result of the evaluation is used to toggle hidden pieces.</param>
        public string GetToggleHiddenContentScript(string boolEvaluator)
        {
            // boolEvaluator is inserted verbatim as a JavaScript expression; for example, "true"
            // gives "ToggleHiddenContents(true);".
            return string.Format("ToggleHiddenContents({0});", boolEvaluator);
        }

        /// <summary>
        /// Get the script to toggle hidden OnBase keyword pieces.
        /// </summary>
        /// <param name="boolEvaluator">The result of the evaluation is used to toggle hidden pieces.</param>
        public string GetToggleHiddenOnBaseKeywordsScript(string boolEvaluator)
        {
            // Same pattern as the content toggle: the expression text is passed through without
            // quoting or escaping.
            return string.Format("ToggleHiddenOnBaseKeywords({0});", boolEvaluator);
        }

        /// <summary>
        /// Get the script for the clear all button.
        /// </summary>
        public string GetClearAllScript()
        {
            // Call only after Init, since it needs the child panel; the panel's ClientID tells the
            // client function which container's mappings to clear.
            return string.Format(
                "ClearAllMappings(\"{0}\");", this._onBaseKeywordPanel.ClientID);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Emit the image paths, string constants, client ids and settings.
        /// </summary>
        private void Emit()
        {
            this.EmitImagePaths();
            this.EmitStringConstants();
            this.EmitClientIds();
            // bool.ToString gives "True" or "False". Lowercasing turns it into a JavaScript
            // literal, for example obMapperVars["PerformValidation"] = true;.
            this.EmitAsValue("PerformValidation", this.PerformDataTypeValidation.ToString().ToLower());
        }

        /// <summary>
        /// Set a value to be emited.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        private void Emit(string key, string value)
        {
            // A null or empty value produces no entry at all, so on the client that key reads as
            // undefined rather than as an empty string.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            
            // The value goes in verbatim between double quotes, and any escaping is left to the
            // caller. Example: Emit("MapperId", "ctl00_map") appends obMapperVars["MapperId"] =
            // "ctl00_map";.
            this.EmitBuilder.AppendFormat("{0}[\"{1}\"] = \"{2}\";\n", EMIT_NAME, key, value);
        }

        /// <summary>
        /// Set a value to be emited.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        private void EmitAsValue(string key, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            
            // No quotes are added, so the value must already be a valid JavaScript literal, such
            // as true or 3.
            this.EmitBuilder.AppendFormat("{0}[\"{1}\"] = {2};\n", EMIT_NAME, key, value);
        }

        /// <summary>
        /// Emit the client Ids.
        /// </summary>
        private void EmitClientIds()
        {
            // ClientIDs are read at PreRender, once the controls are in the page's control tree,
            // so they carry their final rendered form.
            this.Emit("MapperId", this.ClientID);
            this.Emit("MappingXmlID", this._mappingXml.ClientID);
            this.Emit("AdvancedToolTip", this._advancedToolTip.ClientID);
            this.Emit("ObContainer", this._onBaseKeywordPanel.ClientID);
            this.Emit("ContentContainer", this._contentMetaDataPanel.ClientID);
        }

        /// <summary>
        /// Emit the OnBase image paths.
        /// </summary>
        private void EmitImagePaths()
        {
            // Full image URLs that the client script uses to restyle pieces as mapping states
            // change; ImagesPath supplies the trailing slash.
            this.Emit("DeleteImage",            this.ImagesPath + "Delete.png");
            this.Emit("LeftConnected",          this.ImagesPath + "ConnectedLeft.png");
            this.Emit("Connected1px",           this.ImagesPath + "Connected1px.png");
            this.Emit("RightConnected",         this.ImagesPath + "ConnectedRight.png");
            this.Emit("RightConnectedChain",    this.ImagesPath + "ConnectedRightChain.png");
            this.Emit("RightConnectedlocked",   this.ImagesPath + "ConnectedRightLocked.png");
            this.Emit("NormalLeft",             this.ImagesPath + "PuzzleLeftEnd.png");
            this.Emit("Normal1px",              this.ImagesPath + "Puzzle1px.png");
            this.Emit("NormalRightOpen",        this.ImagesPath + "PuzzleRightOpen.png");
            this.Emit("RequiredLeft",           this.ImagesPath + "RequiredLeftEnd.png");
            this.Emit("Required1px",            this.ImagesPath + "Required1px.png");
            this.Emit("RequiredRightOpen",      this.ImagesPath + "RequiredRightOpen.png");
            this.Emit("CenterConnected",        this.ImagesPath + "ConnectedCenter.png");
            this.Emit("CenterWarn",             this.ImagesPath + "WarnCenter.png");
            this.Emit("CenterError",            this.ImagesPath + "ErrorCenter.png");
            this.Emit("RightChained",           this.ImagesPath + "ConnectedRightChain.png");
            this.Emit("RightCenterLocked",      this.ImagesPath + "ConnectedRightLocked.png");
        }

        /// <summary>
        /// Emit the string constants.
        /// </summary>
        private void EmitStringConstants()
        {
            // Each string is JavaScript-escaped by Localize, because Emit places it inside a
            // double-quoted literal without escaping it again.
            this.Emit("STR_DELETE_MAPPING", Localize("STR_RC_DELETE", EscapeType.JavaScript));
            this.Emit("STR_MAPPING_ALERT", Localize("STR_RC_MAPPING_ALERT", EscapeType.JavaScript));
            this.Emit("STR_MAPPING_WARNING", Localize("STR_RC_MAPPING_WARN_DESCRIPTION", EscapeType.JavaScript));
            this.Emit("STR_MAPPING_ERROR", Localize("STR_RC_MAPPING_ERROR_DESCRIPTION", EscapeType.JavaScript));
            this.Emit("STR_INVALID_KEYLENGTH", Localize("STR_RC_ONBASE_INVALID_KEYWORD_LENGTH_DESCRIPTION", EscapeType.JavaScript));
            this.Emit("STR_MAPPING_INHERITED", Localize("STR_RC_MAPPING_INHERITED", EscapeType.JavaScript));
            this.Emit("STR_MAPPING_INHERITED_DESCRIPTION", Localize("STR_RC_MAPPING_INHERITED_DESCRIPTION", EscapeType.JavaScript));
            this.Emit("STR_HAS_DEPENDENCIES", Localize("STR_RC_HAS_DEPENDENCIES", EscapeType.JavaScript));
            this.Emit("STR_HAS_DEPENDENCIES_DESCRIPTION", Localize("STR_RC_HAS_DEPENDENCIES_DESCRIPTION", EscapeType.JavaScript));
        }

        /// <summary>
        /// Get the image URL.
        /// </summary>
        /// <param name="imageName">Name of the image.</param>
        /// <returns>The URL.</returns>
        private string GetImageUrl(string imageName)
        {
            // Produces CSS url() syntax for background-image; for example, ImagesPath "img/" with
            // "Puzzle1px.png" gives url(img/Puzzle1px.png).
            return string.Format("url({0}{1})", this.ImagesPath, imageName);
        }

        /// <summary>
        /// Create the OnBase keyword pieces.
        /// </summary>
        private void CreateOnBaseKeywords()
        {
            // Reset so that a second call does not add to the previous total.
            this._requiredKeywordCount = 0;
            List<string> mappedKeywords = new List<string>();

            foreach (MappableItem mappable in this.OnBaseKeywords)
            {
                if (mappable.IsMapped)
                {
                    mappedKeywords.Add(mappable.Id);
                }

                if (mappable.IsRequired)
                {
                    this._requiredKeywordCount++;
                }

                // make the main container
                Panel container = new Panel 
                {
                    CssClass = "keywordPuzzlePiece",
                    ID = "IdOfMappableItem_" + mappable.Id + "_" + mappable.MappedId.ToString()
                };
                container.Style.Add("margin-left", "10px");
                container.Style.Add("cursor", "default");
                container.Style.Add("white-space", "nowrap");
                container.Style.Add("position", "relative");
                // Hidden items are still rendered and emitted, only with display none, so the
                // client toggle functions can reveal them later.
                container.Style.Add("display", mappable.IsHidden ? "none" : "static");
                // Only the first piece in the panel gets a top margin, because Count is zero only
                // before the first Add.
                if (this._onBaseKeywordPanel.Controls.Count == 0)
                {
                    container.Style.Add("margin-top", "10px");
                }
                // The container joins the panel before its ClientID is read for the script
                // handlers, so the ID is computed within the control tree.
                this._onBaseKeywordPanel.Controls.Add(container);

                // required keywords use their own piece images
                string leftImageUrl;
                string middleImageUrl;
                string rightImageUrl;
                // Required and normal keywords use different image sets. These file names match
                // the Required* and Normal* entries emitted in EmitImagePaths.
                if (mappable.IsRequired)
                {
                    leftImageUrl = this.GetImageUrl("RequiredLeftEnd.png");
                    middleImageUrl = this.GetImageUrl("Required1px.png");
                    rightImageUrl = this.GetImageUrl("RequiredRightOpen.png");
                }
                else
                {
                    leftImageUrl = this.GetImageUrl("PuzzleLeftEnd.png");
                    middleImageUrl = this.GetImageUrl("Puzzle1px.png");
                    rightImageUrl = this.GetImageUrl("PuzzleRightOpen.png");
                }

                // create the piece with an Id to apply a dynamic background and border
                Panel leftPiece = new Panel() 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(10),
                     CssClass = "left"
                }; 
                leftPiece.Style.Add("background-image", leftImageUrl); 
                leftPiece.Style.Add("float", "left");
                container.Controls.Add(leftPiece);

                // The add button is rendered hidden; the hover handlers on the container show and
                // hide it.
                Image addImage = new Image
                {
                    ImageUrl = this.ImagesPath + "Add.png",
                    CssClass = "addkeyword",
                    AlternateText = Localize("STR_RC_ADD", EscapeType.None),
                    ToolTip = Localize("STR_RC_ADD", EscapeType.None)
                };
                addImage.Style.Add("position", "absolute");
                addImage.Style.Add("cursor", "pointer");
                addImage.Style.Add("display", "none");
                addImage.Style.Add("top", "7px");
                addImage.Style.Add("left", "5px");

                // The image is attached only when multiple instances are allowed. Otherwise it is
                // built and given handlers but never rendered.
                if (this.AllowMultipleInstances)
                {
                    container.Controls.Add(addImage);
                }

                // create the piece with an Id to apply a dynamic background and border
                Panel mappingPiece = new Panel 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(155),
                     CssClass = "middle"
                }; 
                mappingPiece.Style.Add("background-image", middleImageUrl); 
                mappingPiece.Style.Add("background-repeat", "repeat-x");
                mappingPiece.Style.Add("text-align", "center");
                mappingPiece.Style.Add("overflow", "hidden");
                mappingPiece.Style.Add("float", "left");
                mappingPiece.Style.Add("line-height", "27px");

                // The label text is HTML-encoded here; the tooltip gets its own encoded copy from
                // GetItemToolTip.
                Label label = new Label() 
                { 
                    Text = HttpUtility.HtmlEncode(mappable.Name), 
                    CssClass = "name" 
                };

                // The tooltip handlers sit on the label, while the container carries separate
                // hover handlers for the add button.
                AddToolTip(label, Localize("STR_RC_PROPERTIES", EscapeType.JavaScript), GetItemToolTip(mappable));
                label.Style.Add("margin-top", "9px");

                mappingPiece.Controls.Add(label);

                container.Controls.Add(mappingPiece);

                // The three pieces float left at 10px, 155px and 27px; the drop zone added next
                // clears right and takes a full-width 39px row below them.
                Panel rightPiece = new Panel() 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(27),
                     CssClass = "right"
                 }; 
                rightPiece.Style.Add("background-image", rightImageUrl); 
                rightPiece.Style.Add("float", "left");
                container.Controls.Add(rightPiece);

                // create a dropzone
                Panel dropZone = new Panel
                {
                     Height = Unit.Pixel(39),
                     Width = Unit.Percentage(100),
                     CssClass = "dropzone",
                }; 
                dropZone.Style.Add("margin-left", "10px");
                dropZone.Style.Add("clear", "right");
                container.Controls.Add(dropZone);

                // Both handlers and the add button's click pass the container's ClientID, so the
                // client functions act on this piece.
                container.Attributes.Add("onMouseOut", string.Format("HideAddKeywordImage(\"{0}\");", container.ClientID));
                container.Attributes.Add("onMouseOver", string.Format("ShowAddKeywordimage(\"{0}\");", container.ClientID));
                addImage.Attributes.Add("onclick", string.Format("CopyOnBaseKeyword(\"{0}\");", container.ClientID));

                // Built from the same Id and MappedId pair as the container ID. For example, Id
                // "7" with MappedId 3 gives key "ob_7_3" and container IdOfMappableItem_7_3, so
                // two copies of one keyword differ only when their MappedId values differ. The
                // ClientId pair in the XML links the data entry to its rendered panel.
                string key = "ob_" + mappable.Id + "_" + mappable.MappedId.ToString();
                var couple = new List<KeyValuePair<string, string>> {
                       new KeyValuePair<string, string>("Key", key),
                       new KeyValuePair<string, string>("ClientId", container.ClientID)
                };
                // Double quotes become single quotes so that the XML attributes survive inside the
                // quoted script value. As with the content pieces, apostrophes here are
                // entity-encoded first.
                string mappableItemXml = MappableItem.ToXml(mappable, couple).Replace("'", "&apos;").Replace("\"", "'");

                // Key and XML are JavaScript-string-encoded before Emit wraps them in double
                // quotes. Example: an attribute Name="O'Brien" becomes Name='O&apos;Brien' after
                // the two replacements, and the encoding then escapes the single quotes that now
                // delimit the attributes.
                this.Emit(
                    HttpUtility.JavaScriptStringEncode(key),
                    HttpUtility.JavaScriptStringEncode(mappableItemXml));
            }

            // Emitted even when zero, since "0" is not empty; for example, two required keywords
            // give obMapperVars["RequiredKeywordCount"] = 2;.
            this.EmitAsValue("RequiredKeywordCount", this._requiredKeywordCount.ToString());
        }
        #endregion Private Methods

        /// <summary>
        /// Create the OnBase contents piece.
        /// </summary>
        private void CreateContents()
        {
            // Content pieces carry no MappedId, so their container IDs and ct_ keys are built from
            // Id alone and are distinct only when the Ids are.
            foreach (MappableItem mappable in this.ContentsMetaData)
            {
                // make the main container
                Panel container = new Panel 
                {
                    CssClass = "keywordPuzzlePiece dragable",
                    Width = Unit.Pixel(190),
                    ID = "IdOfMappableItem_" + mappable.Id
                };
                container.Style.Add("cursor", "default");
                container.Style.Add("white-space", "nowrap");
                container.Style.Add("margin-right", "10px");
                // As with keywords, hidden content items are still rendered and emitted so the
                // client toggle can show them.
                container.Style.Add("display", mappable.IsHidden ? "none" : "static");
                if (this._contentMetaDataPanel.Controls.Count == 0)
                {
                    container.Style.Add("margin-top", "10px");
                }

                // create the pieces
                Panel rightPiece = new Panel() 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(9),
                     CssClass = "right"
                 }; 
                // All three pieces float right, so the first one added sits rightmost: the right
                // end, then the middle, then the open left end facing the keyword side. Their
                // widths, 9 + 155 + 25 = 189px, fit inside the 190px container.
                rightPiece.Style.Add("background-image", this.GetImageUrl("PuzzleRightEnd.png")); 
                rightPiece.Style.Add("float", "right");

                Panel mappingPiece = new Panel 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(155),
                     CssClass = "dragHandle middle"
                }; 
                mappingPiece.Style.Add("background-image", this.GetImageUrl("Puzzle1px.png")); 
                mappingPiece.Style.Add("background-repeat", "repeat-x");
                mappingPiece.Style.Add("text-align", "center");
                mappingPiece.Style.Add("overflow", "hidden");
                mappingPiece.Style.Add("float", "right");
                // Only the middle piece carries the dragHandle class and the move cursor, while
                // the container carries the dragable class.
                mappingPiece.Style.Add("cursor", "move");
                mappingPiece.Style.Add("line-height", "27px");

                Label label = new Label() 
                { 
                    Text = HttpUtility.HtmlEncode(mappable.Name), 
                    CssClass = "name accField"
                };

                AddToolTip(label, Localize("STR_RC_PROPERTIES", EscapeType.JavaScript), GetItemToolTip(mappable));

                mappingPiece.Controls.Add(label);
                container.Controls.Add(mappingPiece);

                Panel leftPiece = new Panel() 
                { 
                     Height = Unit.Pixel(39), 
                     Width = Unit.Pixel(25),
                     CssClass = "left"
                }; 
                leftPiece.Style.Add("background-image", this.GetImageUrl("PuzzleLeftOpen.png")); 
                leftPiece.Style.Add("float", "right");

                // clearer
                Panel clearing = new Panel();
                // Clears the three floats so the container's height wraps around them.
                clearing.Style.Add("clear", "both");

                container.Controls.Add(rightPiece);
                container.Controls.Add(mappingPiece);
                container.Controls.Add(leftPiece);
                container.Controls.Add(clearing);

                this._contentMetaDataPanel.Controls.Add(container);

                string key = "ct_" + mappable.Id;
                var couple = new List<KeyValuePair<string, string>> {
                       new KeyValuePair<string, string>("Key", key),
                       new KeyValuePair<string, string>("ClientId", container.ClientID)
                    };
                // Uses the same quote replacement and JavaScript encoding as the keyword pieces,
                // so the client parses both kinds of entry the same way.
                string mappableItemXml =
                    MappableItem.ToXml(mappable, couple).Replace("'", "&apos;").Replace("\"", "'");

                this.Emit(
                    HttpUtility.JavaScriptStringEncode(key),
                    HttpUtility.JavaScriptStringEncode(mappableItemXml));
            }
        }

        /// <summary>
        /// Get existing mappings.
        /// </summary>
        private void GetExistingMappings()
        {
            // Only mapped keywords go into the XML, so after PreRender the hidden field and
            // MappingResultsXml describe exactly the mapped items in OnBaseKeywords.
            MappableItemCollection mapping = new MappableItemCollection();

            foreach (MappableItem item in this.OnBaseKeywords)
            {
                if (item.IsMapped)
                {
                    mapping.Add(item);
                }
            }

            this._mappingXml.Value = MappableItemCollection.ToXml(mapping);
        }

        /// <summary>
        /// Add the mouse over and out events.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="title">The tool tip title.</param>
        /// <param name="body">The tool tip body.</param>
        private static void AddToolTip(WebControl control, string title, string body)
        {
            // title and body go between double quotes as they are, so both must already be
            // JavaScript-escaped. The shown callers pass Localize output with JavaScript escaping
            // and the result of GetItemToolTip.
            control.Attributes.Add("onMouseOver", string.Format("ShowToolTip(this, \"{0}\", \"{1}\");", title, body));
            control.Attributes.Add("onMouseOut", "HideToolTip();");
        }

        /// <summary>
        /// Get the item tool tip.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>The tool tip.</returns>
        private static string GetItemToolTip(MappableItem item)
        {
            // Builds an HTML fragment with one line per field that is present. Example: Name
            // "Amount", DataTypeName "Currency", an empty Value and DataLength 10 give "Amount<br
            // />Currency<br />" followed by the localized length label and " 10".
            StringBuilder returnValue = new StringBuilder(1000);
            // The name is HTML-encoded here, like the value; the whole string is then
            // JavaScript-escaped at the end.
            returnValue.AppendFormat("{0}<br />", HttpUtility.HtmlEncode(item.Name));

            if (!string.IsNullOrEmpty(item.DataTypeName))
            {
                returnValue.AppendFormat("{0}<br />", item.DataTypeName);
            }

            // A null or empty value adds no line.
            if (!string.IsNullOrEmpty(item.Value))
            {
                returnValue.AppendFormat("{0}<br />", HttpUtility.HtmlEncode(item.Value));
            }

            // A zero or negative length adds nothing.
            if (item.DataLength > 0)
            {
                returnValue.AppendFormat("{0} {1}", Localize("STR_RC_LENGTH", EscapeType.None), item.DataLength);
            }

            // Encoded for JavaScript so the fragment can sit inside the double-quoted ShowToolTip
            // argument that AddToolTip builds.
            return HttpUtility.JavaScriptStringEncode(returnValue.ToString());
        }
    }
}
