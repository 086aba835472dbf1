using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Attributes;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.WorkView;
using Meldanix.WorkView.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using static Meldanix.Configuration.Repository.Items.Helpers.WVStyleDisplayer;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components {
	/// <summary>
	/// Represents a WorkView TABLE component
	/// </summary>
	public class WVTableComponent : WVComponentBase, IConfigTableComponent<WVRowComponent,
		WVColumnComponent, WVCellComponent>, ICSSClass, IDesignStyleable {
		/// <summary>
		/// user friendly component type name
		/// as displayed in the workview tree
		/// </summary>
		public static readonly new string DefaultName = Strings.GetString("STR_RC_WVD_TABLE");
		/// <summary>
		/// actual workview component type for a TABLE component
		/// </summary>
		public static new readonly ComponentType ComponentType = ComponentType.TABLE;
		private static readonly string DefaultColumnCollectionName = Strings.GetString("STR_WV_COMP_COLUMN_COLLECTION");
		private static readonly string DefaultRowCollectionName = Strings.GetString("STR_WV_COMP_ROW_COLLECTION");

		/// <summary>
		/// Create a new table component
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="itemType"></param>
		/// <param name="itemData"></param>
		public WVTableComponent(
			Repository repository,
			Common.Core.Repository.RepositoryItemType itemType,
			RepositoryItemData itemData
		) : base(repository, itemType, itemData) {
		}

		/// <summary>
		/// Style name for the CSS width
		/// </summary>
		public string Width {
			get { return GetStyleValueBase("width"); }
			set { AddOrUpdateStyleBase("width", value); }
		}

		/// <summary>
		/// Style name for the CSS height
		/// </summary>
		public string Height {
			get { return GetStyleValueBase("height"); }
			set { AddOrUpdateStyleBase("height", value); }
		}

		/// <summary>
		/// Style name for the CSS background-color
		/// </summary>
		public string BackgroundColor {
			get { return GetStyleValueBase("background-color"); }
			set { AddOrUpdateStyleBase("background-color", value); }
		}

		/// <summary>
		/// Style name for text-align
		/// </summary>
		public string TextAlignment {
			get { return GetStyleValueBase("text-align"); }
			set { AddOrUpdateStyleBase("text-align", value); }
		}

		/// <summary>
		/// Style name for the CSS border-width
		/// </summary>
		public string BorderWidth {
			get { return GetStyleValueBase("border-width"); }
			set { AddOrUpdateStyleBase("border-width", value); }
		}

		/// <summary>
		/// Style name for the CSS border-color
		/// </summary>
		public string BorderColor {
			get { return GetStyleValueBase("border-color"); }
			set { AddOrUpdateStyleBase("border-color", value); }
		}

		/// <summary>
		/// Style name for the CSS border-style
		/// </summary>
		public string BorderStyle {
			get { return GetStyleValueBase("border-style"); }
			set { AddOrUpdateStyleBase("border-style", value); }
		}

		/// <summary>
		///  Name of the CSS style class
		/// </summary>
		[ComponentProperty("class")]
		public string CSSClass {
			// The CSS class lives in a component property, while width, colours and borders live
			// in style entries.
			get { return GetComponentPropertyAsString(ComponentProperty.CSS_STYLE_CLASS); }
			set {
				// OnCSSClassChanged fires only when SetDataObjectProperty reports a change. The
				// old and new values are compared with CurrentCulture rules, which are
				// case-sensitive, so a change of letter case alone counts as a change.
				if(SetDataObjectProperty(
					CSSClass,
					value,
					StringComparison.CurrentCulture,
					v => AddOrUpdateComponentProperty(ComponentProperty.CSS_STYLE_CLASS, v),
					BindingEventArgs.CSSClass
				)) {
					OnCSSClassChanged();
				}
			}
		}

		/// <summary>
		/// The behaviors associated with the component
		/// </summary>
		[ComponentProperty("behaviors")]
		public ComponentTableBehaviors Behaviors {
			// The flags are kept as a long component property, not as a style.
			get { return (ComponentTableBehaviors)GetComponentPropertyAsLong(ComponentProperty.COMPONENT_BEHAVIORS); }
			set {
				// Behaviors are compared and stored as a 64-bit number. The getter casts that
				// stored long back to ComponentTableBehaviors.
				SetDataObjectProperty(
					Convert.ToInt64(Behaviors),
					Convert.ToInt64(value),
					v => AddOrUpdateComponentProperty(ComponentProperty.COMPONENT_BEHAVIORS, v),
					BindingEventArgs.Behaviors
				);
			}
		}

		/// <summary>
		/// Creates a new table component in the repository
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="parentComponent"></param>
		/// <param name="primaryComponentID"></param>
		/// <param name="componentGuid"></param>
		/// <param name="settings"></param>
		/// <param name="cancellation"></param>
		public static async Task<TableCreationResult> CreateAsync(
			Repository repository, WVComponentBase parentComponent,
			ItemID primaryComponentID, Guid componentGuid,
			TableCreationSettings settings, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			Guard.VerifyArgumentNotNull(parentComponent, nameof(parentComponent));
			Guard.VerifyArgumentNotNull(primaryComponentID, nameof(primaryComponentID));
			Guard.VerifyArgumentNotTrue(primaryComponentID == ItemID.None, nameof(primaryComponentID));
			Guard.VerifyArgumentNotNull(repository, nameof(repository));
			Guard.VerifyArgumentNotNull(settings, nameof(settings));
			// A table must start with at least one row and one column. Settings built with a zero
			// count are rejected here, before anything is written to the repository.
			Guard.VerifyArgumentGreaterThanZero(settings.Rows.Count, "rowCount");
			Guard.VerifyArgumentGreaterThanZero(settings.Columns.Count, "columnCount");

			// The table itself is stored first, with its name and initial styles, because the
			// collections, columns, rows and cells below all need it to exist as their parent.
			WVTableComponent newTable =
				await CreateBaseComponentAsync<WVTableComponent>(
					repository, parentComponent, primaryComponentID, ComponentType,
					settings.Name, componentGuid, settings.StyleName2Values,
					null, cancellation).ConfigureAwait(false);

			// A null, empty or whitespace-only class is not written, so the table keeps whatever
			// class value it had at creation.
			if(!string.IsNullOrWhiteSpace(settings.CSSClass)) {
				newTable.CSSClass = settings.CSSClass;
			}
			// The two collections must exist before any column or row, since they are the parents
			// under which columns and rows are stored.
			WVColumnCollectionComponent columnCollection =
				await newTable.createColumnCollectionAsync(cancellation).ConfigureAwait(false);
			WVRowCollectionComponent rowCollection =
				await newTable.createRowCollectionAsync(cancellation).ConfigureAwait(false);

			List<WVColumnComponent> createdColumns = new List<WVColumnComponent>();
			List<TableRowCreationResult> createdRows = new List<TableRowCreationResult>();
			// Columns are created before rows. Each row's cell count comes from that row's own
			// Cells list, not from the Columns list. GetDefaultCreationSettingsAsync keeps the two
			// equal; for example, 2x3 gives 2 rows of 3 cells and 3 columns.
			foreach(TableColumnCreationSettings columnSettings in settings.Columns) {
				WVColumnComponent column = await newTable.createColumnAsync(
					columnCollection, columnSettings, cancellation).ConfigureAwait(false);
				createdColumns.Add(column);
			}
			foreach(TableRowCreationSettings rowSettings in settings.Rows) {
				TableRowCreationResult newRowResult = await newTable.createRowAsync(
					rowCollection, rowSettings, Guid.NewGuid(), cancellation).ConfigureAwait(false);
				createdRows.Add(newRowResult);
			}
			return new TableCreationResult {
				CreatedTable = newTable,
				CreatedRows = createdRows,
				CreatedColumns = createdColumns
			};
		}

		/// <summary>
		/// Gets a <see cref="WVComboboxStyleDisplayer"/> with text-align values.
		/// </summary>
		/// <returns></returns>
		public WVComboboxStyleDisplayer GetTextAlignmentStyleDisplayer() {
			// This cast holds only while "text-align" is mapped to a WVComboboxStyleDisplayer in
			// GetStyleName2StyleDisplayer.
			return (WVComboboxStyleDisplayer)ValidLowercaseStyleName2StyleDisplayer["text-align"];
		}

		/// <summary>
		/// Returns all table rows. Rows are returned in the order they appear in the row
		/// collection, i.e. the first component is the first row in the table.
		/// </summary>
		/// <param name="cancellation"></param>
		public async Task<IReadOnlyList<WVRowComponent>> GetRowsAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			WVRowCollectionComponent rowCollection = await GetRowCollectionAsync(cancellation).ConfigureAwait(false);
			// Only ROW children are returned, in the stored child order of the row collection.
			return await rowCollection.GetChildComponentsAsync<WVRowComponent>(WVRowComponent.ComponentType, cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns all table columns. Columns are returned in the order they appear in the column
		/// collection.
		/// </summary>
		/// <param name="cancellation"></param>
		/// <remarks>Will return empty if the table doesn't have any columns.</remarks>
		public async Task<IEnumerable<WVColumnComponent>> GetColumnsAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			WVColumnCollectionComponent columnCollection = await GetColumnCollectionAsync(cancellation).ConfigureAwait(false);
			return await columnCollection.GetChildComponentsAsync<WVColumnComponent>(cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns the collection of all columns associated with the table.
		/// </summary>
		/// <param name="cancellation"></param>
		public async Task<WVColumnCollectionComponent> GetColumnCollectionAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// Only the first COLUMN_COLLECTION child is used. The result is null when the table
			// has none.
			return (await GetChildComponentsAsync<WVColumnCollectionComponent>(ComponentType.COLUMN_COLLECTION).ConfigureAwait(false)).FirstOrDefault();
		}

		/// <summary>
		/// Returns the collection of all rows associated with the table.
		/// </summary>
		/// <param name="cancellation"></param>
		public async Task<WVRowCollectionComponent> GetRowCollectionAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// Only the first ROW_COLLECTION child is used. The result is null when the table has
			// none.
			return (await GetChildComponentsAsync<WVRowCollectionComponent>(ComponentType.ROW_COLLECTION).ConfigureAwait(false)).FirstOrDefault();
		}

		/// <summary>
		/// Returns the zero-based position of the given row component in the table.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="cancellation"></param>
		public async Task<int> IndexOfRowAsync(WVRowComponent row, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			WVRowCollectionComponent rows = await GetRowCollectionAsync(cancellation).ConfigureAwait(false);
			// The position is the row's place in the ChildComponent relationship of the row
			// collection, so it matches the order GetRowsAsync returns.
			return Repository.RelationshipManager.IndexOf(rows, row, RelationshipKeys.WorkView.Component.ChildComponent);
		}

		/// <summary>
		/// Returns the zero-based position of the given column component in the table.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="cancellation"></param>
		public async Task<int> IndexOfColumnAsync(WVColumnComponent column, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			WVColumnCollectionComponent columns = await GetColumnCollectionAsync(cancellation).ConfigureAwait(false);
			// The position is the column's place in the ChildComponent relationship of the column
			// collection.
			return Repository.RelationshipManager.IndexOf(columns, column, RelationshipKeys.WorkView.Component.ChildComponent);
		}

		/// <summary>
		/// Returns the number of columns in the table
		/// </summary>
		/// <param name="cancellation"></param>
		public async Task<int> GetColumnCountAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			IEnumerable<WVColumnComponent> columns = await GetColumnsAsync(cancellation).ConfigureAwait(false);
			// The count is taken by enumerating every column component.
			return columns.Count();
		}

		/// <summary>
		/// Returns the number of rows in the table
		/// </summary>
		/// <param name="cancellation"></param>
		public async Task<int> GetRowCountAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			IEnumerable<WVRowComponent> rows = await GetRowsAsync(cancellation).ConfigureAwait(false);
			// The count is taken by enumerating every row component.
			return rows.Count();
		}

		/// <summary>
		/// Returns the column collection.
		/// </summary>
		async Task<IConfigColumnCollection<WVColumnComponent>> IConfigTableComponent<WVRowComponent,
			WVColumnComponent, WVCellComponent>.GetColumnCollectionAsync(System.Threading.CancellationToken cancellation) {
			return await GetColumnCollectionAsync(cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Add a new row to the table.
		/// </summary>
		/// <param name="rowGuid">The GUID to be used for the new row. If none is provided, a new GUID will be generated.</param>
		/// <param name="cancellation"></param>
		public async Task<TableRowCreationResult> AddNewRowAsync(Guid? rowGuid = null, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// A null argument means a new GUID is generated. Any given value, including
			// Guid.Empty, is used as it is.
			Guid resolvedGuid = rowGuid == null ? Guid.NewGuid() : rowGuid.GetValueOrDefault();
			WVRowCollectionComponent rowCollection = await GetRowCollectionAsync(cancellation);
			WVColumnCollectionComponent columnCollection = await GetColumnCollectionAsync(cancellation);
			IEnumerable<WVColumnComponent> columns = await columnCollection.GetColumnsAsync();
			// The new row gets one cell per existing column. With 3 columns it gets 3 cells. With
			// 0 columns, GetDefaultCreationSettingsAsync rejects the count.
			long cellCount = columns.Count();
			TableRowCreationSettings rowCreationSettings =
				await TableRowCreationSettings.GetDefaultCreationSettingsAsync(cellCount);
			return await createRowAsync(rowCollection, rowCreationSettings, resolvedGuid, cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Add a new column to the table.
		/// </summary>
		/// <remarks>
		/// If the table has any existing rows, a TABLE_CELL component is created for each
		/// row.
		/// </remarks>
		/// <param name="cancellation"></param>
		public async Task<WVColumnComponent> AddNewColumnAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// Rows are read before the new column is created. That row list then drives how many
			// cells are added.
			IEnumerable<WVRowComponent> rows = await GetRowsAsync(cancellation);
			WVColumnCollectionComponent columnCollection = await GetColumnCollectionAsync(cancellation);
			TableColumnCreationSettings settings =
				await TableColumnCreationSettings.GetDefaultCreationSettingsAsync();
			WVColumnComponent newColumn = await createColumnAsync(
				columnCollection, settings, cancellation).ConfigureAwait(false);
			// Each existing row gets one default cell, so every row keeps one cell per column. For
			// example, 4 rows means 4 new cells.
			foreach(WVRowComponent row in rows) {
				TableCellCreationSettings cellCreationSettings =
					await TableCellCreationSettings.GetDefaultCreationSettingsAsync().ConfigureAwait(false);
				await createCellAsync(row, cellCreationSettings, cancellation);
			}
			return newColumn;
		}

		/// <summary>
		/// Returns the row collection.
		/// </summary>
		async Task<IConfigRowCollection<WVRowComponent, WVCellComponent>> IConfigTableComponent<WVRowComponent,
			WVColumnComponent, WVCellComponent>.GetRowCollectionAsync(System.Threading.CancellationToken cancellation) {
			return await GetRowCollectionAsync(cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Returns the styles associated with this object.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<WVStyleBase> GetStyles() {
			return GetStylesBase();
		}

		/// <summary>
		/// Gets the style value for the given style name.
		///
		/// The returned value will be null if the style does not exist for this component.
		/// </summary>
		/// <param name="styleName"></param>
		/// <param name="returnEmptyIfNull"></param>
		/// <returns></returns>
		public string GetStyleValue(string styleName, bool returnEmptyIfNull = true) {
			return GetStyleValueBase(styleName, returnEmptyIfNull);
		}

		/// <summary>
		/// Gets an existing style or creates one if it does not exist and sets the value.
		/// </summary>
		/// <param name="styleName"></param>
		/// <param name="styleValue"></param>
		/// <returns></returns>
		public WVStyleBase AddOrUpdateStyle(string styleName, string styleValue) {
			return AddOrUpdateStyleBase(styleName, styleValue);
		}

		/// <summary>
		/// Removes the style with the given name if exists.
		/// </summary>
		/// <param name="styleName"></param>
		/// <returns>True if the style was removed; false if the style does not exist</returns>
		public bool RemoveStyle(string styleName) {
			return RemoveStyleBase(styleName);
		}

		/// <summary>
		/// Gets all cells for a column
		/// </summary>
		/// <param name="columnIndex">The zero-based column index.</param>
		/// <param name="cancellation"></param>
		public async Task<IReadOnlyList<WVCellComponent>> getCellsForColumnsAsync(int columnIndex, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			List<WVCellComponent> columnCells = new List<WVCellComponent>();
			IReadOnlyList<WVRowComponent> rows = await GetRowsAsync(cancellation).ConfigureAwait(false);
			foreach(WVRowComponent row in rows) {
				IReadOnlyList<WVCellComponent> cells = await row.GetCellsAsync(cancellation).ConfigureAwait(false);
				// The cell is picked by position within each row. A row with no more than
				// columnIndex cells makes this indexer throw.
				columnCells.Add(cells[columnIndex]);
			}
			return columnCells;
		}

		/// <summary>
		/// Gets a dictionary of the valid styles a table component can have, and the
		/// <see cref="WVStyleDisplayer"/> associated with each style.
		/// </summary>
		/// <returns>A dictionary keyed by the valid style name a table component can have, where
		/// the value is the <see cref="WVStyleDisplayer"/> associated with that style name.</returns>
		/// <remarks>The valid style names and their associated displayers</remarks>
		protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer() {
			// Style names are lowercase and kept sorted. In each combobox, the NOT_SET entry is
			// shown as an empty string, so an unset value appears blank. Border-collapse has no
			// NOT_SET entry.
			return new SortedDictionary<string, WVStyleDisplayer>() {
				{ "width", new WVTextFieldStyleDisplayer() },
				{ "height", new WVTextFieldStyleDisplayer() },
				{ "text-align", new WVComboboxStyleDisplayer(
					new List<NameDisplayObjectPair>() {
						new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.NOT_SET), string.Empty),
						new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.LEFT_ALIGNED)),
						new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.RIGHT_ALIGNED)),
						new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.CENTERED)),
						new NameDisplayObjectPair(WorkViewUtilities.GetTextAlignValue(CSSTextAlign.JUSTIFY))
					})
				},
				{ "background-color", new WVColorSelectorStyleDisplayer() },
				{ "vertical-align",
					new WVComboboxStyleDisplayer(
						new List<NameDisplayObjectPair>() {
							new NameDisplayObjectPair(
								WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.NOT_SET),
									string.Empty),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.TOP_ALIGNED)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.MIDDLE_ALIGNED)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.BOTTOM_ALIGNED)),
						})
				},
				{ "border-color", new WVColorSelectorStyleDisplayer() },
				{ "border-width", new WVTextFieldStyleDisplayer() },
				{ "border-style",
					new WVComboboxStyleDisplayer(
						new List<NameDisplayObjectPair>() {
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.NOT_SET),
								string.Empty),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.SOLID)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.DOTTED)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.DASHED)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.NONE)),
							new NameDisplayObjectPair(
								WorkViewUtilities.GetBorderStyleValue(CSSBorderStyle.DOUBLE)),
						})
				},
				{ "border-collapse", new WVComboboxStyleDisplayer(
					new List<NameDisplayObjectPair>() {
						new NameDisplayObjectPair(WorkViewUtilities.GetBorderCollapseValue(CSSBorderCollapse.COLLAPSE)),
						new NameDisplayObjectPair(WorkViewUtilities.GetBorderCollapseValue(CSSBorderCollapse.SEPARATE)),
					})
				},
				{ "border-spacing", new WVTextFieldStyleDisplayer() },
				{ "cellpadding", new WVTextFieldStyleDisplayer() }
			};
		}

		private Task<WVRowCollectionComponent> createRowCollectionAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// The row collection is a child of this table and shares the table's RootComponentID
			// as its primary component.
			return CreateBaseComponentAsync<WVRowCollectionComponent>(
				Repository, this, RootComponentID, ComponentType.ROW_COLLECTION,
				DefaultRowCollectionName, Guid.NewGuid(), null, null, default(System.Threading.CancellationToken));
		}

		private Task<WVColumnCollectionComponent> createColumnCollectionAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// The column collection is a child of this table and shares the table's
			// RootComponentID as its primary component.
			return CreateBaseComponentAsync<WVColumnCollectionComponent>(
				Repository, this, RootComponentID, ComponentType.COLUMN_COLLECTION,
				DefaultColumnCollectionName, Guid.NewGuid(), null, null, default(System.Threading.CancellationToken));
		}

		private async Task<WVCellComponent> createCellAsync(WVRowComponent parentRow,
			TableCellCreationSettings settings, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// A cell is stored under the same primary component as its row.
			ItemID primaryComponentID = parentRow.RootComponentID;
			WVCellComponent newCell = await CreateBaseComponentAsync<WVCellComponent>(
				this.Repository, parentRow, primaryComponentID,
				WVCellComponent.ComponentType, settings.Name, Guid.NewGuid(),
				settings.StyleName2Values, null, cancellation).ConfigureAwait(false);
			// Content defaults to an empty list, so a cell with no content creators is created
			// bare. Each creator adds one child component to the cell, in list order.
			if(settings.Content != null) {
				foreach(IComponentCreator componentCreator in settings.Content) {
					await componentCreator.CreateComponentAsync(Repository, newCell, primaryComponentID, Guid.NewGuid(), cancellation).ConfigureAwait(false);
				}
			}
			return newCell;
		}

		private async Task<TableRowCreationResult> createRowAsync(WVRowCollectionComponent parentCollection, TableRowCreationSettings settings, Guid rowGuid, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// The row is stored under the row collection's primary component, using the GUID
			// chosen by the caller.
			WVRowComponent newRow =
				await CreateBaseComponentAsync<WVRowComponent>(
					Repository, parentCollection, parentCollection.RootComponentID,
					WVRowComponent.ComponentType, settings.Name, rowGuid,
					settings.StyleName2Values, null, cancellation).ConfigureAwait(false);
			List<WVCellComponent> createdCells = new List<WVCellComponent>();
			// Cells are created in Cells order, so CreatedCells[i] is the i-th cell of the row.
			foreach(TableCellCreationSettings cellSettings in settings.Cells) {
				WVCellComponent cell = await createCellAsync(newRow, cellSettings, cancellation).ConfigureAwait(false);
				createdCells.Add(cell);
			}
			return new TableRowCreationResult(newRow, createdCells);
		}

		private Task<WVColumnComponent> createColumnAsync(WVColumnCollectionComponent parentCollection, TableColumnCreationSettings settings, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
			// Every column gets a fresh GUID and its settings' styles.
			return CreateBaseComponentAsync<WVColumnComponent>(
				Repository, parentCollection, parentCollection.RootComponentID,
				WVColumnComponent.ComponentType, settings.Name, Guid.NewGuid(),
				settings.StyleName2Values, null, cancellation);
		}

		/// <summary>
		/// Specifies parameters for creating a new table component.
		/// </summary>
		public class TableCreationSettings : IComponentCreator {

			/// <summary>Default number of rows in a new table.</summary>
			public const long DefaultRowCount = 2;
			/// <summary>Default number of columns in a new table.</summary>
			public const long DefaultColumnCount = 2;
			/// <summary>Default component type</summary>
			public static readonly ComponentType TopLevelComponentType = ComponentType;

			private readonly List<TableColumnCreationSettings> _columns;
			private readonly List<TableRowCreationSettings> _rows;
			private readonly Dictionary<string, string> _styleName2Values;

			/// <summary>Creates settings using the default table component name.</summary>
			private TableCreationSettings() {
				// New settings start with the default table name. Callers may rename the table
				// through Name.
				Name = DefaultName;
				_rows = new List<TableRowCreationSettings>();
				_columns = new List<TableColumnCreationSettings>();
				_styleName2Values = new Dictionary<string, string>();
			}

			/// <summary>
			/// Only the dimensions are set here. Styles and the CSS class stay empty until the
			/// caller fills them.
			/// </summary>
			private async Task initializeAsync(long rowCount, long columnCount) {
				await setTableDimensionsAsync(rowCount, columnCount);
			}

			private async Task setTableDimensionsAsync(long rowCount, long columnCount) {
				// Both lists are cleared first, so the given counts replace any earlier rows and
				// columns instead of adding to them.
				_rows.Clear();
				_columns.Clear();
				// Each row is built with columnCount cells, which keeps rows and columns
				// consistent. A columnCount of 0 is rejected when the first row is built.
				for(long rowIndex = 0; rowIndex < rowCount; rowIndex++) {
					TableRowCreationSettings rowSettings =
						await TableRowCreationSettings.GetDefaultCreationSettingsAsync(columnCount).ConfigureAwait(false);
					_rows.Add(rowSettings);
				}
				// A rowCount or columnCount of 0 leaves that list empty, which CreateAsync later
				// rejects.
				for(long columnIndex = 0; columnIndex < columnCount; columnIndex++) {
					TableColumnCreationSettings columnSettings =
						await TableColumnCreationSettings.GetDefaultCreationSettingsAsync().ConfigureAwait(false);
					_columns.Add(columnSettings);
				}
			}

			/// <summary>
			/// Gets the a new instance of the settings using default values.
			/// </summary>
			/// <param name="rowCount"></param>
			/// <param name="columnCount"></param>
			public static async Task<TableCreationSettings> GetDefaultCreationSettingsAsync(long rowCount, long columnCount) {
				// The constructor is private, so this factory is the only way to get settings, and
				// they always come with populated dimensions.
				TableCreationSettings settings = new TableCreationSettings();
				await settings.initializeAsync(rowCount, columnCount);
				return settings;
			}

			/// <summary>
			/// The name of the newly created table component.
			/// </summary>
			public string Name {
				get; set;
			}

			/// <summary>
			/// Any style values that should be applied to the table component.
			/// </summary>
			public Dictionary<string, string> StyleName2Values {
				get { return _styleName2Values; }
			}

			/// <summary>The CSS class to be applied to the table.</summary>
			public string CSSClass { get; set; }

			/// <summary>
			/// The table rows to be created.
			/// </summary>
			public IReadOnlyList<TableRowCreationSettings> Rows {
				get { return _rows; }
			}

			/// <summary>
			/// The table columns to be created.
			/// </summary>
			public IReadOnlyList<TableColumnCreationSettings> Columns {
				get { return _columns; }
			}

			/// <summary>
			/// Creates a new table component in the repository.
			/// </summary>
			/// <param name="repository"></param>
			/// <param name="parentComponent"></param>
			/// <param name="primaryComponentID"></param>
			/// <param name="componentGuid"></param>
			public Task<TableCreationResult> CreateTableComponentAsync(Repository repository,
				WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken)) {
				// This object is passed as the settings, so its Rows and Columns go through the
				// same non-zero checks in CreateAsync.
				return CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, this, cancellation);
			}

			/// <summary>
			/// See <see cref="CreateTableComponentAsync"/>.
			/// </summary>
			/// <param name="repository"></param>
			/// <param name="parentComponent"></param>
			/// <param name="primaryComponentID"></param>
			/// <param name="componentGuid"></param>
			async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, System.Threading.CancellationToken cancellation) {
				// Only the table is returned through IComponentCreator. The created rows and
				// columns stay reachable through the table's own accessors.
				return (await CreateTableComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation).ConfigureAwait(false)).CreatedTable;
			}
		}

		/// <summary>
		/// Specifies parameters for creating a new <see cref="WVRowComponent"/>.
		/// </summary>
		public class TableRowCreationSettings {
			private readonly List<TableCellCreationSettings> _cells;
			private readonly Dictionary<string, string> _styleName2Values;

			private TableRowCreationSettings() {
				Name = WVRowComponent.DefaultName;
				_cells = new List<TableCellCreationSettings>();
				_styleName2Values = new Dictionary<string, string>();
			}

			private async Task initializeAsync(long cellCount) {
				// A row needs at least one cell. Zero or a negative count throws before any cell
				// settings are built.
				Guard.VerifyArgumentGreaterThanZero(cellCount, nameof(cellCount));
				for(long index = 0; index < cellCount; index++) {
					await addCellAsync().ConfigureAwait(false);
				}
			}

			private async Task<TableCellCreationSettings> addCellAsync() {
				TableCellCreationSettings cellSettings =
					await TableCellCreationSettings.GetDefaultCreationSettingsAsync().ConfigureAwait(false);
				_cells.Add(cellSettings);
				return cellSettings;
			}

			/// <summary>
			/// Gets default creation settings.
			/// </summary>
			/// <param name="cellCount"></param>
			public static async Task<TableRowCreationSettings> GetDefaultCreationSettingsAsync(long cellCount) {
				TableRowCreationSettings settings = new TableRowCreationSettings();
				await settings.initializeAsync(cellCount).ConfigureAwait(false);
				return settings;
			}

			/// <summary>
			/// The new component's name.
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// Cells to be created within the row.
			/// </summary>
			public IReadOnlyList<TableCellCreationSettings> Cells {
				get { return _cells; }
			}

			/// <summary>
			/// Styles to be applied to the newly created row.
			/// </summary>
			public Dictionary<string, string> StyleName2Values {
				get { return _styleName2Values; }
			}
		}

		/// <summary>
		/// Specifies parameters for creating a new <see cref="WVColumnComponent"/>.
		/// </summary>
		public class TableColumnCreationSettings {
			private readonly Dictionary<string, string> _styleName2Values;

			private TableColumnCreationSettings() {
				Name = WVColumnComponent.DefaultName;
				_styleName2Values = new Dictionary<string, string>();
			}

			/// <summary>
			/// Gets default creation settings.
			/// </summary>
			public static Task<TableColumnCreationSettings> GetDefaultCreationSettingsAsync() {
				// New columns default to middle vertical alignment. This is the only style a
				// default column, row or cell setting carries.
				TableColumnCreationSettings settings = new TableColumnCreationSettings {
					StyleName2Values = {
						{ "vertical-align", WorkViewUtilities.GetHtmlVAlignValue(CSSVerticalAlignment.MIDDLE_ALIGNED) }
					}
				};
				// The result is built synchronously. The Task form keeps the call shape the same
				// as the other settings factories.
				return Task.FromResult(settings);
			}

			/// <summary>
			/// The new component's name.
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// Styles to be applied to the newly created column.
			/// </summary>
			public Dictionary<string, string> StyleName2Values {
				get { return _styleName2Values; }
			}
		}

		/// <summary>
		/// Specifies parameters for creating a new <see cref="WVCellComponent"/>.
		/// </summary>
		public class TableCellCreationSettings {
			private readonly Dictionary<string, string> _styleName2Values;

			private TableCellCreationSettings() {
				Name = WVCellComponent.DefaultName;
				_styleName2Values = new Dictionary<string, string>();
				Content = new List<IComponentCreator>();
			}

			/// <summary>
			/// Gets default creation settings.
			/// </summary>
			public static Task<TableCellCreationSettings> GetDefaultCreationSettingsAsync() {
				// The result is built synchronously. Callers get a cell with the default name, no
				// styles and an empty Content list.
				return Task.FromResult(new TableCellCreationSettings());
			}

			/// <summary>
			/// The new component's name.
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// Styles to be applied to the newly created cell.
			/// </summary>
			public Dictionary<string, string> StyleName2Values {
				get { return _styleName2Values; }
			}

			/// <summary>
			/// The cell content.
			/// </summary>
			public IList<IComponentCreator> Content {
				get; private set;
			}
		}

		/// <summary>
		/// The result of adding a new table.
		/// </summary>
		public class TableCreationResult {

			internal TableCreationResult() { }

			/// <summary>
			/// All columns that were just created.
			/// </summary>
			public IReadOnlyList<WVColumnComponent> CreatedColumns { get; internal set; }

			/// <summary>
			/// Rows created and the cells they contain.
			/// </summary>
			public IReadOnlyList<TableRowCreationResult> CreatedRows { get; internal set; }

			/// <summary>
			/// The created table component.
			/// </summary>
			public WVTableComponent CreatedTable { get; internal set; }

			/// <summary>
			/// Gets the cell at the given indexes.
			/// </summary>
			/// <param name="rowIndex"></param>
			/// <param name="columnIndex"></param>
			public WVCellComponent GetCell(int rowIndex, int columnIndex) {
				// The row index comes first, then the column index. GetCell(1, 0) is the first
				// cell of the second row created. Indexes out of range throw.
				return CreatedRows[rowIndex].CreatedCells[columnIndex];
			}
		}

		/// <summary>
		/// The result of creating a new table row.
		/// </summary>
		public class TableRowCreationResult {
			/// <summary>
			/// Both values are stored as given, with no copy or check.
			/// </summary>
			internal TableRowCreationResult(WVRowComponent row, IReadOnlyList<WVCellComponent> createdCells) {
				CreatedRow = row;
				CreatedCells = createdCells;
			}

			/// <summary>
			/// All cells that were just created in this row.
			/// </summary>
			public IReadOnlyList<WVCellComponent> CreatedCells { get; private set; }

			/// <summary>
			/// The created row.
			/// </summary>
			public WVRowComponent CreatedRow { get; private set; }
		}

		/// <summary>
		/// Provides data for the <see cref="WVComponentBase.PropertyChanged"/> event.
		/// Properties defined on the <see cref="WVTableComponent"/>.
		/// </summary>
		public new class BindingEventArgs : WVComponentBase.BindingEventArgs {

			/// <summary>
			/// Creates a new <see cref="BindingEventArgs"/>.
			/// </summary>
			public BindingEventArgs() {
			}

			/// <summary>
			/// Provides data for the <see cref="WVTableComponent.PropertyChanged"/> event
			/// when the <see cref="WVTableComponent.CSSClass"/> has been changed.
			/// </summary>
			public static readonly PropertyChangedEventArgs CSSClass = PropertyHelper.CreateEventArg<WVTableComponent, string>(o => o.CSSClass);

			/// <summary>
			/// Provides data for the <see cref="WVTableComponent.PropertyChanged"/> event
			/// when the <see cref="WVTableComponent.Behaviors"/> has been changed.
			/// </summary>
			public static readonly PropertyChangedEventArgs Behaviors = PropertyHelper.CreateEventArg<WVTableComponent, ComponentTableBehaviors>(o => o.Behaviors);
		}
	}
}
