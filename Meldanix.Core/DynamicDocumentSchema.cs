using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;

namespace Meldanix.Core
{
    /// <summary>
    /// Extension methods for Dynamic Documents normalize() function.
    /// </summary>
    public static class DynamicDocumentExtensionMethods
    {
        /// <summary>
        /// Returns the normalized Rectangle that has (0,0) in the top-left
        /// corner.
        /// </summary>
        /// <param name="rect">Rectangle to normalize.</param>
        /// <returns>The normalized Rectangle instance.</returns>
        public static Rectangle NormalizeRect(this Rectangle rect)
        {
            int left = rect.Top;
            int right = rect.Bottom;
            int top = rect.Left;
            int bottom = rect.Right;

            if (left > right) 
            { 
                int x = left; 
                left = right; 
                right = x; 
            }

            if (top > bottom) 
            { 
                int x = top; 
                top = bottom; 
                bottom = x; 
            }

            return new Rectangle(top, left, bottom - top, right - left);
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = true)]
    public class FormulaListItem
    {
        private string formulaValueField;

        private string fontNameField;

        private string fontColorField;

        private long fontSizeField;

        private bool fontSizeFieldSpecified;

        private long fontAttribField;

        private bool fontAttribFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FormulaValue
        {
            get
            {
                return this.formulaValueField;
            }
            set
            {
                this.formulaValueField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FontName
        {
            get
            {
                return this.fontNameField;
            }
            set
            {
                this.fontNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FontColor
        {
            get
            {
                return this.fontColorField;
            }
            set
            {
                this.fontColorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FontSize
        {
            get
            {
                return this.fontSizeField;
            }
            set
            {
                this.fontSizeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontSizeSpecified
        {
            get
            {
                return this.fontSizeFieldSpecified;
            }
            set
            {
                this.fontSizeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FontAttrib
        {
            get
            {
                return this.fontAttribField;
            }
            set
            {
                this.fontAttribField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FontAttribSpecified
        {
            get
            {
                return this.fontAttribFieldSpecified;
            }
            set
            {
                this.fontAttribFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DynamicDocumentGuidelinesGuideline
    {

        private long typeField;

        private bool typeFieldSpecified;

        private string endLocationField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EndLocation
        {
            get
            {
                return this.endLocationField;
            }
            set
            {
                this.endLocationField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DynamicDocumentMasterObject
    {

        private bool useOMRMarksField;

        private bool useOMRMarksFieldSpecified;

        private bool reduceColumnsField;

        private bool reduceColumnsFieldSpecified;

        private long archiveFormatField;

        private bool archiveFormatFieldSpecified;

        private bool postScriptPrintField;

        private bool postScriptPrintFieldSpecified;

        private long overrideDPIField;

        private bool overrideDPIFieldSpecified;

        private long supportColorField;

        private bool supportColorFieldSpecified;

        private long compressionQualityField;

        private bool compressionQualityFieldSpecified;

        private long topMarginField;

        private bool topMarginFieldSpecified;

        private long bottomMarginField;

        private bool bottomMarginFieldSpecified;

        private long firstPageBottomField;

        private bool firstPageBottomFieldSpecified;

        private long oMRRowsField;

        private bool oMRRowsFieldSpecified;

        private long oMRColumnsField;

        private bool oMRColumnsFieldSpecified;

        private long oMRWidthField;

        private bool oMRWidthFieldSpecified;

        private long oMRThicknessField;

        private bool oMRThicknessFieldSpecified;

        private long oMRHorizSpaceField;

        private bool oMRHorizSpaceFieldSpecified;

        private long oMRVertSpaceField;

        private bool oMRVertSpaceFieldSpecified;

        private long oMRStartXField;

        private bool oMRStartXFieldSpecified;

        private long oMRStartYField;

        private bool oMRStartYFieldSpecified;

        private long oMRKeyStartField;

        private bool oMRKeyStartFieldSpecified;

        private long oMRKeyMiddleField;

        private bool oMRKeyMiddleFieldSpecified;

        private string renderDeviceField;

        private bool wideBarcodesField;

        private bool wideBarcodesFieldSpecified;

        private bool keywordOnlyModeField;

        private bool keywordOnlyModeFieldSpecified;

        private bool limitColorPageOneField;

        private bool limitColorPageOneFieldSpecified;

        private string oDFFileNameField;

        private string defaultFontNameField;

        private string sampleOMRDataField;

        private long defaultFontSizeField;

        private bool defaultFontSizeFieldSpecified;

        private long defaultTextAttribField;

        private bool defaultTextAttribFieldSpecified;

        private long defaultLineThickField;

        private bool defaultLineThickFieldSpecified;

        private long defaultLineStyleField;

        private bool defaultLineStyleFieldSpecified;

        private long firstPageTopField;

        private bool firstPageTopFieldSpecified;

        private bool examplesField;

        private bool examplesFieldSpecified;

        private bool gridField;

        private bool gridFieldSpecified;

        private bool guidelinesField;

        private bool guidelinesFieldSpecified;

        private bool marginMarkersField;

        private bool marginMarkersFieldSpecified;

        private bool followMeChangesField;

        private bool followMeChangesFieldSpecified;

        private bool displayOverlayField;

        private bool displayOverlayFieldSpecified;

        private bool overlayExistsField;

        private bool overlayExistsFieldSpecified;

        private DynamicDocumentMasterObjectKeyTypeData[] keyTypeDataListField;

        private DynamicDocumentMasterObjectGlobalReplaceData[] globalReplaceDataMapField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool UseOMRMarks
        {
            get
            {
                return this.useOMRMarksField;
            }
            set
            {
                this.useOMRMarksField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseOMRMarksSpecified
        {
            get
            {
                return this.useOMRMarksFieldSpecified;
            }
            set
            {
                this.useOMRMarksFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool ReduceColumns
        {
            get
            {
                return this.reduceColumnsField;
            }
            set
            {
                this.reduceColumnsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReduceColumnsSpecified
        {
            get
            {
                return this.reduceColumnsFieldSpecified;
            }
            set
            {
                this.reduceColumnsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long ArchiveFormat
        {
            get
            {
                return this.archiveFormatField;
            }
            set
            {
                this.archiveFormatField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ArchiveFormatSpecified
        {
            get
            {
                return this.archiveFormatFieldSpecified;
            }
            set
            {
                this.archiveFormatFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool PostScriptPrint
        {
            get
            {
                return this.postScriptPrintField;
            }
            set
            {
                this.postScriptPrintField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PostScriptPrintSpecified
        {
            get
            {
                return this.postScriptPrintFieldSpecified;
            }
            set
            {
                this.postScriptPrintFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OverrideDPI
        {
            get
            {
                return this.overrideDPIField;
            }
            set
            {
                this.overrideDPIField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverrideDPISpecified
        {
            get
            {
                return this.overrideDPIFieldSpecified;
            }
            set
            {
                this.overrideDPIFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long SupportColor
        {
            get
            {
                return this.supportColorField;
            }
            set
            {
                this.supportColorField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SupportColorSpecified
        {
            get
            {
                return this.supportColorFieldSpecified;
            }
            set
            {
                this.supportColorFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long CompressionQuality
        {
            get
            {
                return this.compressionQualityField;
            }
            set
            {
                this.compressionQualityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CompressionQualitySpecified
        {
            get
            {
                return this.compressionQualityFieldSpecified;
            }
            set
            {
                this.compressionQualityFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long TopMargin
        {
            get
            {
                return this.topMarginField;
            }
            set
            {
                this.topMarginField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TopMarginSpecified
        {
            get
            {
                return this.topMarginFieldSpecified;
            }
            set
            {
                this.topMarginFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long BottomMargin
        {
            get
            {
                return this.bottomMarginField;
            }
            set
            {
                this.bottomMarginField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BottomMarginSpecified
        {
            get
            {
                return this.bottomMarginFieldSpecified;
            }
            set
            {
                this.bottomMarginFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FirstPageBottom
        {
            get
            {
                return this.firstPageBottomField;
            }
            set
            {
                this.firstPageBottomField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirstPageBottomSpecified
        {
            get
            {
                return this.firstPageBottomFieldSpecified;
            }
            set
            {
                this.firstPageBottomFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRRows
        {
            get
            {
                return this.oMRRowsField;
            }
            set
            {
                this.oMRRowsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRRowsSpecified
        {
            get
            {
                return this.oMRRowsFieldSpecified;
            }
            set
            {
                this.oMRRowsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRColumns
        {
            get
            {
                return this.oMRColumnsField;
            }
            set
            {
                this.oMRColumnsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRColumnsSpecified
        {
            get
            {
                return this.oMRColumnsFieldSpecified;
            }
            set
            {
                this.oMRColumnsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRWidth
        {
            get
            {
                return this.oMRWidthField;
            }
            set
            {
                this.oMRWidthField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRWidthSpecified
        {
            get
            {
                return this.oMRWidthFieldSpecified;
            }
            set
            {
                this.oMRWidthFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRThickness
        {
            get
            {
                return this.oMRThicknessField;
            }
            set
            {
                this.oMRThicknessField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRThicknessSpecified
        {
            get
            {
                return this.oMRThicknessFieldSpecified;
            }
            set
            {
                this.oMRThicknessFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRHorizSpace
        {
            get
            {
                return this.oMRHorizSpaceField;
            }
            set
            {
                this.oMRHorizSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRHorizSpaceSpecified
        {
            get
            {
                return this.oMRHorizSpaceFieldSpecified;
            }
            set
            {
                this.oMRHorizSpaceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRVertSpace
        {
            get
            {
                return this.oMRVertSpaceField;
            }
            set
            {
                this.oMRVertSpaceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRVertSpaceSpecified
        {
            get
            {
                return this.oMRVertSpaceFieldSpecified;
            }
            set
            {
                this.oMRVertSpaceFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRStartX
        {
            get
            {
                return this.oMRStartXField;
            }
            set
            {
                this.oMRStartXField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRStartXSpecified
        {
            get
            {
                return this.oMRStartXFieldSpecified;
            }
            set
            {
                this.oMRStartXFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRStartY
        {
            get
            {
                return this.oMRStartYField;
            }
            set
            {
                this.oMRStartYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRStartYSpecified
        {
            get
            {
                return this.oMRStartYFieldSpecified;
            }
            set
            {
                this.oMRStartYFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRKeyStart
        {
            get
            {
                return this.oMRKeyStartField;
            }
            set
            {
                this.oMRKeyStartField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRKeyStartSpecified
        {
            get
            {
                return this.oMRKeyStartFieldSpecified;
            }
            set
            {
                this.oMRKeyStartFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long OMRKeyMiddle
        {
            get
            {
                return this.oMRKeyMiddleField;
            }
            set
            {
                this.oMRKeyMiddleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OMRKeyMiddleSpecified
        {
            get
            {
                return this.oMRKeyMiddleFieldSpecified;
            }
            set
            {
                this.oMRKeyMiddleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RenderDevice
        {
            get
            {
                return this.renderDeviceField;
            }
            set
            {
                this.renderDeviceField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool WideBarcodes
        {
            get
            {
                return this.wideBarcodesField;
            }
            set
            {
                this.wideBarcodesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WideBarcodesSpecified
        {
            get
            {
                return this.wideBarcodesFieldSpecified;
            }
            set
            {
                this.wideBarcodesFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool KeywordOnlyMode
        {
            get
            {
                return this.keywordOnlyModeField;
            }
            set
            {
                this.keywordOnlyModeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeywordOnlyModeSpecified
        {
            get
            {
                return this.keywordOnlyModeFieldSpecified;
            }
            set
            {
                this.keywordOnlyModeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool LimitColorPageOne
        {
            get
            {
                return this.limitColorPageOneField;
            }
            set
            {
                this.limitColorPageOneField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LimitColorPageOneSpecified
        {
            get
            {
                return this.limitColorPageOneFieldSpecified;
            }
            set
            {
                this.limitColorPageOneFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ODFFileName
        {
            get
            {
                return this.oDFFileNameField;
            }
            set
            {
                this.oDFFileNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DefaultFontName
        {
            get
            {
                return this.defaultFontNameField;
            }
            set
            {
                this.defaultFontNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SampleOMRData
        {
            get
            {
                return this.sampleOMRDataField;
            }
            set
            {
                this.sampleOMRDataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DefaultFontSize
        {
            get
            {
                return this.defaultFontSizeField;
            }
            set
            {
                this.defaultFontSizeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultFontSizeSpecified
        {
            get
            {
                return this.defaultFontSizeFieldSpecified;
            }
            set
            {
                this.defaultFontSizeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DefaultTextAttrib
        {
            get
            {
                return this.defaultTextAttribField;
            }
            set
            {
                this.defaultTextAttribField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultTextAttribSpecified
        {
            get
            {
                return this.defaultTextAttribFieldSpecified;
            }
            set
            {
                this.defaultTextAttribFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DefaultLineThick
        {
            get
            {
                return this.defaultLineThickField;
            }
            set
            {
                this.defaultLineThickField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultLineThickSpecified
        {
            get
            {
                return this.defaultLineThickFieldSpecified;
            }
            set
            {
                this.defaultLineThickFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long DefaultLineStyle
        {
            get
            {
                return this.defaultLineStyleField;
            }
            set
            {
                this.defaultLineStyleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultLineStyleSpecified
        {
            get
            {
                return this.defaultLineStyleFieldSpecified;
            }
            set
            {
                this.defaultLineStyleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long FirstPageTop
        {
            get
            {
                return this.firstPageTopField;
            }
            set
            {
                this.firstPageTopField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirstPageTopSpecified
        {
            get
            {
                return this.firstPageTopFieldSpecified;
            }
            set
            {
                this.firstPageTopFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Examples
        {
            get
            {
                return this.examplesField;
            }
            set
            {
                this.examplesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExamplesSpecified
        {
            get
            {
                return this.examplesFieldSpecified;
            }
            set
            {
                this.examplesFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Grid
        {
            get
            {
                return this.gridField;
            }
            set
            {
                this.gridField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GridSpecified
        {
            get
            {
                return this.gridFieldSpecified;
            }
            set
            {
                this.gridFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool Guidelines
        {
            get
            {
                return this.guidelinesField;
            }
            set
            {
                this.guidelinesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GuidelinesSpecified
        {
            get
            {
                return this.guidelinesFieldSpecified;
            }
            set
            {
                this.guidelinesFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool MarginMarkers
        {
            get
            {
                return this.marginMarkersField;
            }
            set
            {
                this.marginMarkersField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarginMarkersSpecified
        {
            get
            {
                return this.marginMarkersFieldSpecified;
            }
            set
            {
                this.marginMarkersFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool FollowMeChanges
        {
            get
            {
                return this.followMeChangesField;
            }
            set
            {
                this.followMeChangesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FollowMeChangesSpecified
        {
            get
            {
                return this.followMeChangesFieldSpecified;
            }
            set
            {
                this.followMeChangesFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool DisplayOverlay
        {
            get
            {
                return this.displayOverlayField;
            }
            set
            {
                this.displayOverlayField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayOverlaySpecified
        {
            get
            {
                return this.displayOverlayFieldSpecified;
            }
            set
            {
                this.displayOverlayFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool OverlayExists
        {
            get
            {
                return this.overlayExistsField;
            }
            set
            {
                this.overlayExistsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverlayExistsSpecified
        {
            get
            {
                return this.overlayExistsFieldSpecified;
            }
            set
            {
                this.overlayExistsFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("KeyTypeData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public DynamicDocumentMasterObjectKeyTypeData[] KeyTypeDataList
        {
            get
            {
                return this.keyTypeDataListField;
            }
            set
            {
                this.keyTypeDataListField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [System.Xml.Serialization.XmlArrayItemAttribute("GlobalReplaceData", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public DynamicDocumentMasterObjectGlobalReplaceData[] GlobalReplaceDataMap
        {
            get
            {
                return this.globalReplaceDataMapField;
            }
            set
            {
                this.globalReplaceDataMapField = value;
            }
        }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DynamicDocumentMasterObjectKeyTypeData
    {

        private long keyTypeIDField;

        private bool keyTypeIDFieldSpecified;

        private string keyTypeNameField;

        private long keyTypeDataTypeField;

        private bool keyTypeDataTypeFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long KeyTypeID
        {
            get
            {
                return this.keyTypeIDField;
            }
            set
            {
                this.keyTypeIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyTypeIDSpecified
        {
            get
            {
                return this.keyTypeIDFieldSpecified;
            }
            set
            {
                this.keyTypeIDFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KeyTypeName
        {
            get
            {
                return this.keyTypeNameField;
            }
            set
            {
                this.keyTypeNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public long KeyTypeDataType
        {
            get
            {
                return this.keyTypeDataTypeField;
            }
            set
            {
                this.keyTypeDataTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyTypeDataTypeSpecified
        {
            get
            {
                return this.keyTypeDataTypeFieldSpecified;
            }
            set
            {
                this.keyTypeDataTypeFieldSpecified = value;
            }
        }
    }
}
