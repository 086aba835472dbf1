/*
 * Wraps a dctemplatefields row and a dcfieldformat row as one template field, exposing their
 * columns as typed properties that read and write the row objects directly. Boolean options are
 * packed into the fieldflags column through setFlag. Format settings go through a
 * TemplateFieldFormat wrapper that is created on first use over the held dcfieldformat row.
 * ToElement and FromElement convert a field to and from an Element property bag, and Clone makes a
 * shallow copy for use under another template.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.DocumentComposition;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.DocumentComposition.Shared.Data
{
    public class TemplateField
    {
        /// <summary>
        /// Backing row for every identity, reference and flag property. It is readonly, so it stays
        /// the same object for the field's lifetime, and shallow clones share it.
        /// </summary>
        internal readonly dctemplatefields _dctemplatefields;
        /// <summary>
        /// Handed to the TemplateFieldFormat wrapper when that is first created; this class reads
        /// it nowhere else.
        /// </summary>
        internal readonly dcfieldformat _dcfieldformat;

        /// <summary>
        /// Starts with an empty format row; the two-argument constructor chains here and then
        /// replaces it.
        /// </summary>
        public TemplateField(dctemplatefields dctemplatefields)
        {
            _dctemplatefields = dctemplatefields;
            _dcfieldformat = new dcfieldformat();
        }

        /// <summary>
        /// The one-argument constructor runs first, so a throwaway format row is created before
        /// this assignment replaces it. Readonly fields may be reassigned inside constructors.
        /// </summary>
        public TemplateField(dctemplatefields dctemplatefields, dcfieldformat dcfieldformat) : this(dctemplatefields)
        {
            _dcfieldformat = dcfieldformat;
        }

        /// <summary>
        /// Both rows are new, and ID is then written as 0 after the chained constructors run.
        /// </summary>
        public TemplateField()
            : this(new dctemplatefields(), new dcfieldformat())
        {
            ID = 0;
        }

        /// <summary>
        /// Copies template.ID into TemplateID once, so later changes to template.ID are not
        /// reflected here. A null template throws at template.ID.
        /// </summary>
        public TemplateField(Template template)
            : this()
        {
            Template = template;
            TemplateID = template.ID;
        }

        /// <summary>
        /// True only for the two HTML control placeholder types. Every other type, including a
        /// stored fieldtype number outside the enum, gives false.
        /// </summary>
        public bool IsInteractive
        {
            get
            {
                bool isInteractive = false;

                if (PlaceholderType == PlaceholderType.HTMLEditControl)
                {
                    isInteractive = true;
                }
                else if (PlaceholderType == PlaceholderType.HTMLInputControl)
                {
                    isInteractive = true;
                }
                
                return isInteractive;
            }
        }

        /// <summary>
        /// True only for FragmentInstance and FragmentRef placeholders.
        /// </summary>
        public bool IsFragment
        {
            get
            {
                bool isFragment = false;

                if (PlaceholderType == PlaceholderType.FragmentInstance)
                {
                    isFragment = true;
                }
                else if (PlaceholderType == PlaceholderType.FragmentRef)
                {
                    isFragment = true;
                }
                
                return isFragment;
            }
        }

        /// <summary>
        /// True only when the placeholder type is RepeaterField.
        /// </summary>
        public bool IsRepeaterPlaceholder
        {
            get
            {
                if (PlaceholderType == PlaceholderType.RepeaterField)
                {
                    return true;
                }
                
                return false;
            }
        }
        
        /// <summary>
        /// Each of these properties reads and writes one column of the backing row with no checks.
        /// PlaceholderType casts the stored long to and from the enum, so unknown numbers pass
        /// through unchanged.
        /// </summary>
        public long SourceFieldID { get => _dctemplatefields.sourcefieldnum; set => _dctemplatefields.sourcefieldnum = value; }
        public string DataAddress { get => _dctemplatefields.dataaccess; set => _dctemplatefields.dataaccess = value; }
        public long ClassID  { get => _dctemplatefields.classid; set => _dctemplatefields.classid = value; }
        public string XPathText { get => _dctemplatefields.xpath; set => _dctemplatefields.xpath = value; }
        public long AttributeID { get => _dctemplatefields.attributeid; set => _dctemplatefields.attributeid = value; }
        public long BarcodeID { get => _dctemplatefields.barcodenum; set => _dctemplatefields.barcodenum = value; }
        public long CustomQueryID { get => _dctemplatefields.cqnum; set => _dctemplatefields.cqnum = value; }
        public long TemplateID { get => _dctemplatefields.dctemplatenum; set => _dctemplatefields.dctemplatenum = value; }
        public long ID { get => _dctemplatefields.dctemplatefldnum; set => _dctemplatefields.dctemplatefldnum = value; }
        public long PlaceholderID { get => _dctemplatefields.dcplaceholdernum; set => _dctemplatefields.dcplaceholdernum = value; }
        public string Name { get => _dctemplatefields.dcfieldname; set => _dctemplatefields.dcfieldname = value; }
        public PlaceholderType PlaceholderType { get => (PlaceholderType)_dctemplatefields.fieldtype; set => _dctemplatefields.fieldtype = (long)value; }
        public long FilterID { get => _dctemplatefields.filterid; set => _dctemplatefields.filterid = value; }
        public long FragmentID { get => _dctemplatefields.fragtemplatenum; set => _dctemplatefields.fragtemplatenum = value; }
        public string InputName { get => _dctemplatefields.inputname; set => _dctemplatefields.inputname = value; }
        public long DocID { get => _dctemplatefields.itemnum; set => _dctemplatefields.itemnum = value; }
        public long KeywordTypeID { get => _dctemplatefields.keytypenum; set => _dctemplatefields.keytypenum = value; }
        public string StaticText { get => _dctemplatefields.statictext; set => _dctemplatefields.statictext = value; }
        public long KeywordMapping { get => _dctemplatefields.keywordmapping; set => _dctemplatefields.keywordmapping = value; }
        public long UserInputID { get => _dctemplatefields.dcuserinputnum; set => _dctemplatefields.dcuserinputnum = value; }
        public long OdbcInputID { get => _dctemplatefields.dcodbcinputnum; set => _dctemplatefields.dcodbcinputnum = value; }
        public long VBScriptID { get => _dctemplatefields.vbscriptnum; set => _dctemplatefields.vbscriptnum = value; }
        public long UnityFormID { get => _dctemplatefields.ufformnum; set => _dctemplatefields.ufformnum = value; }
        public long DataProviderID { get => _dctemplatefields.rptprovidernum; set => _dctemplatefields.rptprovidernum = value; }
        public long RepeaterID { get => _dctemplatefields.dcrepeaternum; set => _dctemplatefields.dcrepeaternum = value; }
        public long RepeaterScopeID { get => _dctemplatefields.dcrepeaterscope; set => _dctemplatefields.dcrepeaterscope = value; }
        /// <summary>
        /// Kept only on this object, not in the row. ToElement does not write it, and FromElement
        /// leaves it null.
        /// </summary>
        public Template Template { get; set; }
        
       /// <summary>
       /// The stored bit is inverted: the getter is true when the RenderEnabled bit is clear, and
       /// the setter sets the bit for false. A new field with fieldflags 0 therefore reads as
       /// render-enabled, while FromElement with no 'render' property sets the bit and yields
       /// false.
       /// </summary>
       public bool RenderEnabled { 
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.RenderEnabled) == 0;
            }
            set
            {
                setFlag(!value, TemplateFieldFlags.RenderEnabled);
            }
        }

        /// <summary>
        /// This and the flag properties below use normal polarity: each is true exactly when its
        /// bit is set in fieldflags, and each setter changes only its own bit.
        /// </summary>
        public bool KeyMapOverridesInheritance
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.KeyMapOverridesInheritance) == TemplateFieldFlags.KeyMapOverridesInheritance;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.KeyMapOverridesInheritance);
            }
        }

        public bool HasConditions
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.HasConditions) == TemplateFieldFlags.HasConditions;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.HasConditions);
            }
        }

        public bool IsTable
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.Table) == TemplateFieldFlags.Table;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.Table);
            }
        }

        public bool IsBase64Image
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.Base64Image) == TemplateFieldFlags.Base64Image;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.Base64Image);
            }
        }

        public bool IsList
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.List) == TemplateFieldFlags.List;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.List);
            }
        }

        public bool UseColumnNamesAsHeaders
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.ColumnNamesAsHeaders) == TemplateFieldFlags.ColumnNamesAsHeaders;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.ColumnNamesAsHeaders);
            }
        }

        public bool ConstrainToParent
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.ConstrainToParent) == TemplateFieldFlags.ConstrainToParent;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.ConstrainToParent);
            }
        }

        public bool MatchDestinationStyle
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.MatchDestinationStyle) == TemplateFieldFlags.MatchDestinationStyle;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.MatchDestinationStyle);
            }
        }

        public bool Required
        {
            get
            {
                return ((TemplateFieldFlags)_dctemplatefields.fieldflags & TemplateFieldFlags.Required) == TemplateFieldFlags.Required;
            }
            set
            {
                setFlag(value, TemplateFieldFlags.Required);
            }
        }
        
        /// <summary>
        /// Null until the TemplateFieldFormat getter first runs; Clone checks it to decide whether
        /// there is a wrapper to copy.
        /// </summary>
        private TemplateFieldFormat _templateFieldFormat;
        /// <summary>
        /// On first access this wraps _dcfieldformat and writes the field's current ID and
        /// TemplateID into that row's key columns. Later changes to ID or TemplateID are not copied
        /// over, so they must be set before any format property is touched.
        /// </summary>
        public TemplateFieldFormat TemplateFieldFormat
        {
            get
            {
                if (_templateFieldFormat == null)
                {
                    // These assignments go through the wrapper's setters, so they write into
                    // _dcfieldformat's dctemplatefldnum and dctemplatenum.
                    _templateFieldFormat = new TemplateFieldFormat(_dcfieldformat)
                    {
                        ID = ID,
                        TemplateID = _dctemplatefields.dctemplatenum
                    };
                }

                return _templateFieldFormat;
            }
        }

        /// <summary>
        /// These format pass-throughs all go through the TemplateFieldFormat getter. The first get
        /// or set on any of them therefore creates the wrapper and stamps the format row's keys.
        /// </summary>
        public long DestinationCurrencyFormatID
        {
            get => TemplateFieldFormat.DestinationCurrencyFormatID;
            set => TemplateFieldFormat.DestinationCurrencyFormatID = value;
        }

        public long SourceCurrencyFormatID
        {
            get => TemplateFieldFormat.SourceCurrencyFormatID;
            set => TemplateFieldFormat.SourceCurrencyFormatID = value;
        }

        public string DestinationDateFormat
        {
            get => TemplateFieldFormat.DestinationDateFormat;
            set => TemplateFieldFormat.DestinationDateFormat = value;
        }

        public string SourceDateFormat
        {
            get => TemplateFieldFormat.SourceDateFormat;
            set => TemplateFieldFormat.SourceDateFormat = value;
        }

        /// <summary>
        /// DestinationMask and SourceMask carry numeric mask IDs from the wrapper's ...MaskID
        /// properties, not mask strings.
        /// </summary>
        public long DestinationMask
        {
            get => TemplateFieldFormat.DestinationMaskID;
            set => TemplateFieldFormat.DestinationMaskID = value;
        }

        public long SourceMask
        {
            get => TemplateFieldFormat.SourceMaskID;
            set => TemplateFieldFormat.SourceMaskID = value;
        }

        public FieldFormatFlags FormatFlags
        {
            get => TemplateFieldFormat.FormatFlags;
            set => TemplateFieldFormat.FormatFlags = value;
        }
        
        /// <summary>
        /// MemberwiseClone copies field references, so the copy shares both backing rows and the
        /// Template reference with this field. An existing format wrapper is cloned, and its ID and
        /// TemplateID are then set from the copy's ID and newTemplate.ID. newTemplate is read only
        /// in that branch, so the copy's own Template and TemplateID are left as they were. If no
        /// wrapper exists yet, a null newTemplate is never touched.
        /// </summary>
        public TemplateField Clone(Template newTemplate)
        {
            var templateField = MemberwiseClone() as TemplateField;
            if (_templateFieldFormat != null)
            {
                templateField._templateFieldFormat = _templateFieldFormat.Clone() as TemplateFieldFormat;
                templateField._templateFieldFormat.ID = templateField.ID;
                templateField._templateFieldFormat.TemplateID = newTemplate.ID;
            }

            return templateField;
        }

        /// <summary>
        /// Builds a flat 'Field' element, passing each value through DataUtility.InsertIfValid
        /// under a dctemplatefields column key. The field name and row number are the exceptions
        /// and use the literal keys 'name' and 'id'. Flags are written as the raw fieldflags
        /// number, and neither format settings nor Template are included.
        /// </summary>
        public Element ToElement()
        {
            var fieldAttribute = new PropertyBag();

            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.ATTRIBUTEID, AttributeID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.BARCODENUM, BarcodeID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.CLASSID, ClassID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.CQNUM, CustomQueryID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DATAACCESS, DataAddress);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.ITEMNUM, DocID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCPLACEHOLDERNUM, PlaceholderID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCREPEATERNUM, RepeaterID);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCREPEATERSCOPE, RepeaterScopeID);
            DataUtility.InsertIfValid(fieldAttribute, "name", _dctemplatefields.dcfieldname);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.FIELDTYPE, _dctemplatefields.fieldtype);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.FILTERID, _dctemplatefields.filterid);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.FRAGTEMPLATENUM, _dctemplatefields.fragtemplatenum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.INPUTNAME, _dctemplatefields.inputname);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.KEYWORDMAPPING, _dctemplatefields.keywordmapping);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.KEYTYPENUM, _dctemplatefields.keytypenum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCODBCINPUTNUM, _dctemplatefields.dcodbcinputnum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.SOURCEFIELDNUM, _dctemplatefields.sourcefieldnum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.STATICTEXT, _dctemplatefields.statictext);
            DataUtility.InsertIfValid(fieldAttribute, "id", _dctemplatefields.dctemplatefldnum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.FIELDFLAGS, _dctemplatefields.fieldflags);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCTEMPLATEFLDNUM, _dctemplatefields.dctemplatenum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.DCUSERINPUTNUM, _dctemplatefields.dcuserinputnum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.VBSCRIPTNUM, _dctemplatefields.vbscriptnum);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.XPATH, _dctemplatefields.xpath);
            DataUtility.InsertIfValid(fieldAttribute, dctemplatefields.Columns.UFFORMNUM, _dctemplatefields.ufformnum);

            return new Element("Field", fieldAttribute);
        }

        /// <summary>
        /// Reads each value by property name, using 0, an empty string or false when the property
        /// is absent, and builds a new field. That field has ID 0, no Template and an empty format
        /// row, because neither 'id' nor any format setting is read.
        /// </summary>
        public static TemplateField FromElement(Element templateFieldElement)
        {
            var classId = templateFieldElement.GetRequestProperty("classId", 0L);
            var dataaccess = templateFieldElement.GetRequestProperty("dataaccess", string.Empty);
            var filterid = templateFieldElement.GetRequestProperty("filterid", 0L);
            var barcodeId = templateFieldElement.GetRequestProperty("BarcodeId", 0L);
            var customQueryId = templateFieldElement.GetRequestProperty("CustomQueryId", 0L);
            var attributeId = templateFieldElement.GetRequestProperty("attributeId", 0L);
            // Read as text, not as a number, because it is parsed against LegacyFieldType below.
            var fieldtype = templateFieldElement.GetRequestProperty("FieldType", string.Empty);
            var name = templateFieldElement.GetRequestProperty("name", string.Empty);
            var placeholderID = templateFieldElement.GetRequestProperty("placeholderID", 0L);
            var fragmentId = templateFieldElement.GetRequestProperty("FragmentId", 0L);
            var inputName = templateFieldElement.GetRequestProperty("InputName", string.Empty);
            var docId = templateFieldElement.GetRequestProperty("DocId", 0L);
            var keywordTypeId = templateFieldElement.GetRequestProperty("KeywordTypeId", 0L);
            var staticText = templateFieldElement.GetRequestProperty("StaticText", string.Empty);
            var userInputId = templateFieldElement.GetRequestProperty("UserInputId", 0L);
            var odbcInputId = templateFieldElement.GetRequestProperty("OdbcInputId", 0L);
            var xpath = templateFieldElement.GetRequestProperty("xpath", string.Empty);
            var unityFormId = templateFieldElement.GetRequestProperty("ufformnum", 0L);
            var dataProviderId = templateFieldElement.GetRequestProperty("rptprovidernum", 0L);
            var scriptId = templateFieldElement.GetRequestProperty("scriptId", 0L);
            // Missing means false, which sets the inverted RenderEnabled bit and leaves the new
            // field render-disabled.
            var render = templateFieldElement.GetRequestProperty("render", false);
            var sourcefieldnum = templateFieldElement.GetRequestProperty("sourcefieldnum", 0L);
            var keywordMapping = templateFieldElement.GetRequestProperty("keywordmapping", 0L);
            var keyMapOverridesInheritance = templateFieldElement.GetRequestProperty("keymapoverridesinheritance", false);
            var hasConditions = templateFieldElement.GetRequestProperty("hasConditions", false);
            var isTable = templateFieldElement.GetRequestProperty("isTable", false);
            var useColumnNamesAsHeaders = templateFieldElement.GetRequestProperty("usewvcolumnnames", false);
            var constrainToParent = templateFieldElement.GetRequestProperty("usewvfilterconstrain", false);
            var isBase64Image = templateFieldElement.GetRequestProperty("isBase64Image", false);
            var isList = templateFieldElement.GetRequestProperty("isList", false);
            var matchDestinationStyle = templateFieldElement.GetRequestProperty("matchDestinationStyle", false);
            var required = templateFieldElement.GetRequestProperty("required", false);
            var repeaterId = templateFieldElement.GetRequestProperty("dcrepeaternum", 0L);
            var repeaterScopeId = templateFieldElement.GetRequestProperty("dcrepeaterscope", 0L);

            // Initializer assignments run in order after the default constructor, so each flag
            // setter ORs or clears one bit on a fieldflags that starts at 0. FieldType is parsed
            // with case-sensitive Enum.Parse as a LegacyFieldType name or numeric string and is
            // then cast by its number to PlaceholderType. An empty FieldType or an unknown name
            // throws ArgumentException, and the whole conversion fails.
            return new TemplateField
            {
                DataAddress = dataaccess,
                ClassID = classId,
                FilterID = filterid,
                BarcodeID = barcodeId,
                CustomQueryID = customQueryId,
                Name = name,
                PlaceholderType = (PlaceholderType)(LegacyFieldType)Enum.Parse(typeof(LegacyFieldType), fieldtype),
                PlaceholderID = placeholderID,
                FragmentID = fragmentId,
                InputName = inputName,
                DocID = docId,
                KeywordTypeID = keywordTypeId,
                StaticText = staticText,
                UserInputID = userInputId,
                OdbcInputID = odbcInputId,
                AttributeID = attributeId,
                XPathText = xpath,
                UnityFormID = unityFormId,
                DataProviderID = dataProviderId,
                VBScriptID = scriptId,
                RenderEnabled = render,
                SourceFieldID = sourcefieldnum,
                KeywordMapping = keywordMapping,
                KeyMapOverridesInheritance = keyMapOverridesInheritance,
                HasConditions = hasConditions,
                IsTable = isTable,
                UseColumnNamesAsHeaders = useColumnNamesAsHeaders,
                ConstrainToParent = constrainToParent,
                IsBase64Image = isBase64Image,
                IsList = isList,
                MatchDestinationStyle = matchDestinationStyle,
                Required = required,
                RepeaterID = repeaterId,
                RepeaterScopeID = repeaterScopeId
            };
        }
        
        /// <summary>
        /// Sets option's bits in fieldflags when val is true and clears them when val is false,
        /// leaving other bits as they were. The result passes through OnBaseUtility.ConvertToInt32
        /// and is cast back to long before it is stored. Example: flags 0b0101 with option 0b0100
        /// and val false gives 0b0001.
        /// </summary>
        private void setFlag(bool val, TemplateFieldFlags option)
        {
            if (val)
            {
                _dctemplatefields.fieldflags = (long)OnBaseUtility.ConvertToInt32(((TemplateFieldFlags)_dctemplatefields.fieldflags) | option);
            }
            else
            {
                _dctemplatefields.fieldflags = (long)OnBaseUtility.ConvertToInt32((((TemplateFieldFlags)_dctemplatefields.fieldflags) & ~option));
            }
        }
    }
}
