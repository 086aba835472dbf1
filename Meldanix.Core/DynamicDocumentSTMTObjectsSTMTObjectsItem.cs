namespace Meldanix.Core {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DynamicDocumentSTMTObjectsSTMTObjectsItem {
        
        private string substitutionTextField;
        
        private string holdItemLine1Field;
        
        private string holdItemLine2Field;
        
        private string holdItemLine3Field;
        
        private long iterationContextField;
        
        private bool iterationContextFieldSpecified;
        
        private long objectTypeField;
        
        private bool objectTypeFieldSpecified;
        
        private string objectTextField;
        
        private string objectFontNameField;
        
        private long objectFontSizeField;
        
        private bool objectFontSizeFieldSpecified;
        
        private long objectFontAttribField;
        
        private bool objectFontAttribFieldSpecified;
        
        private string locationField;
        
        private string location2Field;
        
        private long customDataField;
        
        private bool customDataFieldSpecified;
        
        private bool pinnedField;
        
        private bool pinnedFieldSpecified;
        
        private string assignedObjectField;
        
        private long attributesField;
        
        private bool attributesFieldSpecified;
        
        private long attributes2Field;
        
        private bool attributes2FieldSpecified;
        
        private string tableHeaderField;
        
        private string tableFontField;
        
        private long tableSizeField;
        
        private bool tableSizeFieldSpecified;
        
        private string columnHeaderField;
        
        private string columnHeaderFontField;
        
        private long columnHeaderSizeField;
        
        private bool columnHeaderSizeFieldSpecified;
        
        private long tableFontAttribField;
        
        private bool tableFontAttribFieldSpecified;
        
        private long columnFontAttribField;
        
        private bool columnFontAttribFieldSpecified;
        
        private string gUIDObjectField;
        
        private long extendedPinningField;
        
        private bool extendedPinningFieldSpecified;
        
        private string colorAttribute1Field;
        
        private string colorAttribute2Field;
        
        private string colorAttribute3Field;
        
        private long columnGutterField;
        
        private bool columnGutterFieldSpecified;
        
        private string barDataColorField;
        
        private long barDataColorSchemeField;
        
        private bool barDataColorSchemeFieldSpecified;
        
        private long leadTrailGutterField;
        
        private bool leadTrailGutterFieldSpecified;
        
        private bool stickyTransitionField;
        
        private bool stickyTransitionFieldSpecified;
        
        private string tableTotalsField;
        
        private string tableLine2Field;
        
        private string tableLine3Field;
        
        private string tableTotal2Field;
        
        private string tableTotal3Field;
        
        private string columnHeader2Field;
        
        private string columnHeader3Field;
        
        private long streamItemSpacingField;
        
        private bool streamItemSpacingFieldSpecified;
        
        private string cDFieldField;
        
        private long cDCondition;
        
        private string cDValues;
        
        private string debitLine1Field;
        
        private string debitLine2Field;
        
        private string debitLine3Field;
        
        private long creditColumnField;
        
        private bool creditColumnFieldSpecified;
        
        private long debitColumnField;
        
        private bool debitColumnFieldSpecified;
        
        private string suppressExpressionField;
        
        private long frameThicknessField;
        
        private bool frameThicknessFieldSpecified;
        
        private long columnHeaderWrapField;
        
        private bool columnHeaderWrapFieldSpecified;
        
        private long itemTextWrapField;
        
        private bool itemTextWrapFieldSpecified;
        
        private long debitTextWrapField;
        
        private bool debitTextWrapFieldSpecified;
        
        private long totalsTextWrapField;
        
        private bool totalsTextWrapFieldSpecified;
        
        private decimal xDimensionField;
        
        private bool xDimensionFieldSpecified;
        
        private decimal yDimensionField;
        
        private bool yDimensionFieldSpecified;
        
        private decimal wideMultipleField;
        
        private bool wideMultipleFieldSpecified;
        
        private decimal interGapField;
        
        private bool interGapFieldSpecified;
        
        private long imageDataSizeField;
        
        private bool imageDataSizeFieldSpecified;
        
        private string imageDataField;
        
        private string emptyTextField;
        
        private long columnIndentField;
        
        private bool columnIndentFieldSpecified;
        
        private string continuationRuleField;
        
        private ConditionListItem[] temporaryEvaluatedConditionsListField;
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItemSuppressionLinksItem[] suppressionLinksField;
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItemDataValue[] chartDataField;
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting overrideSortingField;
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItemValue[] pieLabelsField;
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItemColor[] tabColorsField;
        
        private ConditionListItem[] listOfConditionsField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SubstitutionText {
            get {
                return this.substitutionTextField;
            }
            set {
                this.substitutionTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HoldItemLine1 {
            get {
                return this.holdItemLine1Field;
            }
            set {
                this.holdItemLine1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HoldItemLine2 {
            get {
                return this.holdItemLine2Field;
            }
            set {
                this.holdItemLine2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HoldItemLine3 {
            get {
                return this.holdItemLine3Field;
            }
            set {
                this.holdItemLine3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long IterationContext {
            get {
                return this.iterationContextField;
            }
            set {
                this.iterationContextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IterationContextSpecified {
            get {
                return this.iterationContextFieldSpecified;
            }
            set {
                this.iterationContextFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ObjectType {
            get {
                return this.objectTypeField;
            }
            set {
                this.objectTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectTypeSpecified {
            get {
                return this.objectTypeFieldSpecified;
            }
            set {
                this.objectTypeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ObjectText {
            get {
                return this.objectTextField;
            }
            set {
                this.objectTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ObjectFontName {
            get {
                return this.objectFontNameField;
            }
            set {
                this.objectFontNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ObjectFontSize {
            get {
                return this.objectFontSizeField;
            }
            set {
                this.objectFontSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectFontSizeSpecified {
            get {
                return this.objectFontSizeFieldSpecified;
            }
            set {
                this.objectFontSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ObjectFontAttrib {
            get {
                return this.objectFontAttribField;
            }
            set {
                this.objectFontAttribField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ObjectFontAttribSpecified {
            get {
                return this.objectFontAttribFieldSpecified;
            }
            set {
                this.objectFontAttribFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Location2 {
            get {
                return this.location2Field;
            }
            set {
                this.location2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long CustomData {
            get {
                return this.customDataField;
            }
            set {
                this.customDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomDataSpecified {
            get {
                return this.customDataFieldSpecified;
            }
            set {
                this.customDataFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Pinned {
            get {
                return this.pinnedField;
            }
            set {
                this.pinnedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PinnedSpecified {
            get {
                return this.pinnedFieldSpecified;
            }
            set {
                this.pinnedFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AssignedObject {
            get {
                return this.assignedObjectField;
            }
            set {
                this.assignedObjectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Attributes {
            get {
                return this.attributesField;
            }
            set {
                this.attributesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AttributesSpecified {
            get {
                return this.attributesFieldSpecified;
            }
            set {
                this.attributesFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Attributes2 {
            get {
                return this.attributes2Field;
            }
            set {
                this.attributes2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Attributes2Specified {
            get {
                return this.attributes2FieldSpecified;
            }
            set {
                this.attributes2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableHeader {
            get {
                return this.tableHeaderField;
            }
            set {
                this.tableHeaderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableFont {
            get {
                return this.tableFontField;
            }
            set {
                this.tableFontField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long TableSize {
            get {
                return this.tableSizeField;
            }
            set {
                this.tableSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TableSizeFieldSpecified {
            get {
                return this.tableSizeFieldSpecified;
            }
            set {
                this.tableSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColumnHeader {
            get {
                return this.columnHeaderField;
            }
            set {
                this.columnHeaderField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColumnHeaderFont {
            get {
                return this.columnHeaderFontField;
            }
            set {
                this.columnHeaderFontField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ColumnHeaderSize {
            get {
                return this.columnHeaderSizeField;
            }
            set {
                this.columnHeaderSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnHeaderSizeSpecified {
            get {
                return this.columnHeaderSizeFieldSpecified;
            }
            set {
                this.columnHeaderSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long TableFontAttrib {
            get {
                return this.tableFontAttribField;
            }
            set {
                this.tableFontAttribField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TableFontAttribSpecified {
            get {
                return this.tableFontAttribFieldSpecified;
            }
            set {
                this.tableFontAttribFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ColumnFontAttrib {
            get {
                return this.columnFontAttribField;
            }
            set {
                this.columnFontAttribField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnFontAttribSpecified {
            get {
                return this.columnFontAttribFieldSpecified;
            }
            set {
                this.columnFontAttribFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GUIDObject {
            get {
                return this.gUIDObjectField;
            }
            set {
                this.gUIDObjectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ExtendedPinning {
            get {
                return this.extendedPinningField;
            }
            set {
                this.extendedPinningField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExtendedPinningSpecified {
            get {
                return this.extendedPinningFieldSpecified;
            }
            set {
                this.extendedPinningFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColorAttribute1 {
            get {
                return this.colorAttribute1Field;
            }
            set {
                this.colorAttribute1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColorAttribute2 {
            get {
                return this.colorAttribute2Field;
            }
            set {
                this.colorAttribute2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColorAttribute3 {
            get {
                return this.colorAttribute3Field;
            }
            set {
                this.colorAttribute3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ColumnGutter {
            get {
                return this.columnGutterField;
            }
            set {
                this.columnGutterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnGutterSpecified {
            get {
                return this.columnGutterFieldSpecified;
            }
            set {
                this.columnGutterFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BarDataColor {
            get {
                return this.barDataColorField;
            }
            set {
                this.barDataColorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long BarDataColorScheme {
            get {
                return this.barDataColorSchemeField;
            }
            set {
                this.barDataColorSchemeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BarDataColorSchemeSpecified {
            get {
                return this.barDataColorSchemeFieldSpecified;
            }
            set {
                this.barDataColorSchemeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long LeadTrailGutter {
            get {
                return this.leadTrailGutterField;
            }
            set {
                this.leadTrailGutterField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LeadTrailGutterSpecified {
            get {
                return this.leadTrailGutterFieldSpecified;
            }
            set {
                this.leadTrailGutterFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool StickyTransition {
            get {
                return this.stickyTransitionField;
            }
            set {
                this.stickyTransitionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StickyTransitionSpecified {
            get {
                return this.stickyTransitionFieldSpecified;
            }
            set {
                this.stickyTransitionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableTotals {
            get {
                return this.tableTotalsField;
            }
            set {
                this.tableTotalsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableLine2 {
            get {
                return this.tableLine2Field;
            }
            set {
                this.tableLine2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableLine3 {
            get {
                return this.tableLine3Field;
            }
            set {
                this.tableLine3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableTotal2 {
            get {
                return this.tableTotal2Field;
            }
            set {
                this.tableTotal2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TableTotal3 {
            get {
                return this.tableTotal3Field;
            }
            set {
                this.tableTotal3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColumnHeader2 {
            get {
                return this.columnHeader2Field;
            }
            set {
                this.columnHeader2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ColumnHeader3 {
            get {
                return this.columnHeader3Field;
            }
            set {
                this.columnHeader3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long StreamItemSpacing {
            get {
                return this.streamItemSpacingField;
            }
            set {
                this.streamItemSpacingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StreamItemSpacingSpecified {
            get {
                return this.streamItemSpacingFieldSpecified;
            }
            set {
                this.streamItemSpacingFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDField {
            get {
                return this.cDFieldField;
            }
            set {
                this.cDFieldField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long CDCondition {
            get {
                return this.cDCondition;
            }
            set {
                this.cDCondition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CDValues {
            get {
                return this.cDValues;
            }
            set {
                this.cDValues = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DebitLine1 {
            get {
                return this.debitLine1Field;
            }
            set {
                this.debitLine1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DebitLine2 {
            get {
                return this.debitLine2Field;
            }
            set {
                this.debitLine2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DebitLine3 {
            get {
                return this.debitLine3Field;
            }
            set {
                this.debitLine3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long CreditColumn {
            get {
                return this.creditColumnField;
            }
            set {
                this.creditColumnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreditColumnSpecified {
            get {
                return this.creditColumnFieldSpecified;
            }
            set {
                this.creditColumnFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DebitColumn {
            get {
                return this.debitColumnField;
            }
            set {
                this.debitColumnField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DebitColumnSpecified {
            get {
                return this.debitColumnFieldSpecified;
            }
            set {
                this.debitColumnFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SuppressExpression {
            get {
                return this.suppressExpressionField;
            }
            set {
                this.suppressExpressionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FrameThickness {
            get {
                return this.frameThicknessField;
            }
            set {
                this.frameThicknessField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FrameThicknessSpecified {
            get {
                return this.frameThicknessFieldSpecified;
            }
            set {
                this.frameThicknessFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ColumnHeaderWrap {
            get {
                return this.columnHeaderWrapField;
            }
            set {
                this.columnHeaderWrapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnHeaderWrapSpecified {
            get {
                return this.columnHeaderWrapFieldSpecified;
            }
            set {
                this.columnHeaderWrapFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ItemTextWrap {
            get {
                return this.itemTextWrapField;
            }
            set {
                this.itemTextWrapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ItemTextWrapSpecified {
            get {
                return this.itemTextWrapFieldSpecified;
            }
            set {
                this.itemTextWrapFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DebitTextWrap {
            get {
                return this.debitTextWrapField;
            }
            set {
                this.debitTextWrapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DebitTextWrapSpecified {
            get {
                return this.debitTextWrapFieldSpecified;
            }
            set {
                this.debitTextWrapFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long TotalsTextWrap {
            get {
                return this.totalsTextWrapField;
            }
            set {
                this.totalsTextWrapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalsTextWrapSpecified {
            get {
                return this.totalsTextWrapFieldSpecified;
            }
            set {
                this.totalsTextWrapFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal XDimension {
            get {
                return this.xDimensionField;
            }
            set {
                this.xDimensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool XDimensionSpecified {
            get {
                return this.xDimensionFieldSpecified;
            }
            set {
                this.xDimensionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal YDimension {
            get {
                return this.yDimensionField;
            }
            set {
                this.yDimensionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool YDimensionSpecified {
            get {
                return this.yDimensionFieldSpecified;
            }
            set {
                this.yDimensionFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal WideMultiple {
            get {
                return this.wideMultipleField;
            }
            set {
                this.wideMultipleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WideMultipleSpecified {
            get {
                return this.wideMultipleFieldSpecified;
            }
            set {
                this.wideMultipleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal InterGap {
            get {
                return this.interGapField;
            }
            set {
                this.interGapField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InterGapSpecified {
            get {
                return this.interGapFieldSpecified;
            }
            set {
                this.interGapFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ImageDataSize {
            get {
                return this.imageDataSizeField;
            }
            set {
                this.imageDataSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ImageDataSizeSpecified {
            get {
                return this.imageDataSizeFieldSpecified;
            }
            set {
                this.imageDataSizeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ImageData {
            get {
                return this.imageDataField;
            }
            set {
                this.imageDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EmptyText {
            get {
                return this.emptyTextField;
            }
            set {
                this.emptyTextField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ColumnIndent {
            get {
                return this.columnIndentField;
            }
            set {
                this.columnIndentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnIndentSpecified {
            get {
                return this.columnIndentFieldSpecified;
            }
            set {
                this.columnIndentFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ContinuationRule {
            get {
                return this.continuationRuleField;
            }
            set {
                this.continuationRuleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ConditionListItem", IsNullable=true)]
        public ConditionListItem[] TemporaryEvaluatedConditionsList {
            get {
                return this.temporaryEvaluatedConditionsListField;
            }
            set {
                this.temporaryEvaluatedConditionsListField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("SuppressionLinksItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=true)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItemSuppressionLinksItem[] SuppressionLinks {
            get {
                return this.suppressionLinksField;
            }
            set {
                this.suppressionLinksField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("DataValue", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItemDataValue[] ChartData {
            get {
                return this.chartDataField;
            }
            set {
                this.chartDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItemOverrideSorting OverrideSorting {
            get {
                return this.overrideSortingField;
            }
            set {
                this.overrideSortingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Value", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItemValue[] PieLabels {
            get {
                return this.pieLabelsField;
            }
            set {
                this.pieLabelsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Color", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItemColor[] TabColors {
            get {
                return this.tabColorsField;
            }
            set {
                this.tabColorsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ConditionListItem", IsNullable=true)]
        public ConditionListItem[] ListOfConditions {
            get {
                return this.listOfConditionsField;
            }
            set {
                this.listOfConditionsField = value;
            }
        }
    }
}
