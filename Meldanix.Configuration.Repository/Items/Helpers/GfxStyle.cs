using Meldanix.Core.Workflow.Common.Flags;
using System;
using System.Globalization;
using System.Linq;
using FenteLor;
using dbObject = FenteLor.wfgfxstyle;
using IfaceObject = Meldanix.Common.Core.Studio.IGfxStyle;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Common.Core.OnBaseStudio;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    /// <summary>
    /// Represents the graphical style to be applied to a LifeCycleShape
    /// </summary>
    public class GfxStyle : IfaceObject
    {
        private readonly dbObject _dbObject;

        /// <summary>
        /// Create a new empty style
        /// </summary>
        public GfxStyle()
        {
            _dbObject = new dbObject();
        }

        /// <summary>
        /// Create from an element
        /// </summary>
        public GfxStyle(Element element)
        {
            _dbObject = new dbObject();
            // Every key is read without a presence check; what a missing key yields depends on
            // Element and the Convert overloads, so a partial element may not come through as
            // defaults.
            _dbObject.stylenum = Convert.ToInt64(element["ID"]);
            _dbObject.hdrfilltype = Convert.ToInt64(element["HdrFillType"]);
            _dbObject.hdrfillcolor1 = OnBaseUtility.ConvertToInt32(element["HdrFillClr1"]);
            _dbObject.hdrfillcolor2 = OnBaseUtility.ConvertToInt32(element["HdrFillClr2"]);
            _dbObject.hdrfillcolor3 = OnBaseUtility.ConvertToInt32(element["HdrFillClr3"]);
            _dbObject.hdrfillangle = Convert.ToInt64(element["HdrFillAngle"]);
            _dbObject.filltype = Convert.ToInt64(element["FillType"]);
            _dbObject.fillcolor1 = OnBaseUtility.ConvertToInt32(element["FillClr1"]);
            _dbObject.fillcolor2 = OnBaseUtility.ConvertToInt32(element["FillClr2"]);
            _dbObject.fillcolor3 = OnBaseUtility.ConvertToInt32(element["FillClr3"]);
            _dbObject.fillangle = Convert.ToInt64(element["FillAngle"]);
            _dbObject.strokecolor = OnBaseUtility.ConvertToInt32(element["LineClr"]);
            _dbObject.fontcolor = OnBaseUtility.ConvertToInt32(element["TextClr"]);
            // Thickness is stored as a whole number of hundredths, parsed with the invariant
            // culture so "1.5" means the same everywhere. Example: "1.5" becomes 150, while
            // "1.257" becomes 125 because the cast truncates.
            _dbObject.strokethickness = (long)(Convert.ToDouble(element["LineThickness"], CultureInfo.InvariantCulture) * 100);
            _dbObject.fontface = Convert.ToString(element["FontFamily"]);
            // Font size uses the same hundredths scaling as line thickness: "10.5" is stored as
            // 1050.
            _dbObject.fontsize = (long)(Convert.ToDouble(element["FontSize"], CultureInfo.InvariantCulture) * 100);
            // Flags are copied as stored, so the Contains*Info bits and the bold, italic,
            // underline and strikethrough bits come across exactly as exported.
            _dbObject.flags = Convert.ToInt64(element["Flags"]);
        }

        /// <summary>
        /// Given a dbObject, create one
        /// </summary>
        public GfxStyle(dbObject dbObject)
        {
            // The record is wrapped, not copied, so writes through this style change the caller's
            // instance too. LifeCycleShapeBase relies on this to share one record with the style.
            _dbObject = dbObject;
        }

        /// <summary>
        /// The _dbObject
        /// </summary>
        internal dbObject DataObject { get { return _dbObject; } }

        /// <summary>
        /// The database ID
        /// </summary>
        public long ID { get { return _dbObject.stylenum; } internal set { _dbObject.stylenum = value; } }

        /// <summary>
        /// Does this style have any information about the style of a header
        /// </summary>
        public bool ContainsHeaderFillInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Fill_Header); }
            set { _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Fill_Header, value); }
        }

        /// <summary>
        /// Does this style have any information about the fill of an object
        /// </summary>
        public bool ContainsFillInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Fill); }
            set { _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Fill, value); }
        }

        /// <summary>
        /// Does this style have any information about the line surround an object
        /// </summary>
        public bool ContainsLineInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Line); }
            set { _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Line, value); }
        }

        /// <summary>
        /// Does this style have any information on the thickenss of a line
        /// </summary>
        public bool ContainsLineThicknessInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Line_Thickness); }
            set { _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Line_Thickness, value); }
        }

        /// <summary>
        /// Does this style have any information on the text color
        /// </summary>
        public bool ContainsTextColorInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Text); }
            set { _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Text, value); }
        }

        /// <summary>
        /// Does this style contain information on the font family
        /// </summary>
        public bool ContainsFontFamilyInfo
        {
            // The older combined Font flag counts as covering family, size and style together, so
            // either it or the specific Font_Face bit makes this true.
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Face) || _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font); }
            // Font is cleared first so the three font aspects turn into separate bits. The size
            // and style coverage it gave is kept through their own bits.
            set { SplitCombinedFontFlag(); _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Face, value); }
        }

        /// <summary>
        /// Does this style contain information on the font size
        /// </summary>
        public bool ContainsFontSizeInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Size) || _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font); }
            // Same split as the font family setter: the combined Font bit is dropped before
            // Font_Size is set.
            set { SplitCombinedFontFlag(); _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Size, value); }
        }

        /// <summary>
        /// Does this style contain information on the font style (bold, italic, etc.)
        /// </summary>
        public bool ContainsFontStyleInfo
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Style) || _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font); }
            // Same split as the font family setter: the combined Font bit is dropped before
            // Font_Style is set.
            set { SplitCombinedFontFlag(); _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style, value); }
        }

        /// <summary>
        /// Replaces the combined Font bit with the separate family, size and style bits
        /// </summary>
        private void SplitCombinedFontFlag()
        {
            if (_dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font))
            {
                _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font, false);
                _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Face, true);
                _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Size, true);
                _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style, true);
            }
        }

        /// <summary>
        /// The type of fill used in the header as an integer
        /// </summary>
        public long HeaderFillType
        {
            get { return _dbObject.hdrfilltype; }
            set
            {
                // Setting the same value again does nothing, so no event fires and no save is
                // queued.
                if (_dbObject.hdrfilltype != value)
                {
                    _dbObject.hdrfilltype = value;
                    // Any explicit assignment marks the header fill group as present, so IsEmpty
                    // becomes false even if the value is zero.
                    ContainsHeaderFillInfo = true;
                    // The specific event is raised before StyleChanged, so handlers for one
                    // property run before the save that StyleChanged triggers.
                    OnHeaderFillTypeChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The primary header fill color in hexadecimal
        /// </summary>
        public int HeaderFillColor1
        {
            // Each getter runs the stored colour through ConvertToInt32, while the setter compares
            // and stores the int directly.
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor1); }
            set
            {
                if (_dbObject.hdrfillcolor1 != value)
                {
                    _dbObject.hdrfillcolor1 = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillColor1Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The secondary header fill color in hexadecimal
        /// </summary>
        public int HeaderFillColor2
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor2); }
            set
            {
                if (_dbObject.hdrfillcolor2 != value)
                {
                    _dbObject.hdrfillcolor2 = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillColor2Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The tertiary header fill color in hexadecimal
        /// </summary>
        public int HeaderFillColor3
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.hdrfillcolor3); }
            set
            {
                if (_dbObject.hdrfillcolor3 != value)
                {
                    _dbObject.hdrfillcolor3 = value;
                    ContainsHeaderFillInfo= true;
                    OnHeaderFillColor3Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The angle of the header fill
        /// </summary>
        public long HeaderFillAngle
        {
            get { return _dbObject.hdrfillangle; }
            set
            {
                if (_dbObject.hdrfillangle != value)
                {
                    _dbObject.hdrfillangle = value;
                    ContainsHeaderFillInfo = true;
                    OnHeaderFillAngleChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The type of fill used as an integer
        /// </summary>
        public long FillType
        {
            get { return _dbObject.filltype; }
            set
            {
                if (_dbObject.filltype != value)
                {
                    _dbObject.filltype = value;
                    ContainsFillInfo = true;
                    OnFillTypeChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The primary fill color in hexadecimal
        /// </summary>
        public int FillColor1
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor1); }
            set
            {
                if (_dbObject.fillcolor1 != value)
                {
                    _dbObject.fillcolor1 = value;
                    ContainsFillInfo = true;
                    OnFillColor1Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The secondary fill color in hexadecimal
        /// </summary>
        public int FillColor2
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor2); }
            set
            {
                if (_dbObject.fillcolor2 != value)
                {
                    _dbObject.fillcolor2 = value;
                    ContainsFillInfo = true;
                    OnFillColor2Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The tertiary fill color in hexadecimal
        /// </summary>
        public int FillColor3
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fillcolor3); }
            set
            {
                if (_dbObject.fillcolor3 != value)
                {
                    _dbObject.fillcolor3 = value;
                    ContainsFillInfo = true;
                    OnFillColor3Changed();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The angle of the fill
        /// </summary>
        public long FillAngle
        {
            get { return _dbObject.fillangle; }
            set
            {
                if (_dbObject.fillangle != value)
                {
                    _dbObject.fillangle = value;
                    ContainsFillInfo = true;
                    OnFillAngleChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The line color in hexadecimal
        /// </summary>
        public int LineColor
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.strokecolor); }
            set
            {
                if (_dbObject.strokecolor != value)
                {
                    _dbObject.strokecolor = value;
                    ContainsLineInfo = true;
                    OnLineColorChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The text color in hexadecimal
        /// </summary>
        public int TextColor
        {
            get { return OnBaseUtility.ConvertToInt32(_dbObject.fontcolor); }
            set
            {
                if (_dbObject.fontcolor != value)
                {
                    _dbObject.fontcolor = value;
                    ContainsTextColorInfo = true;
                    OnTextColorChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The line thickness
        /// </summary>
        public double LineThickness
        {
            get { return _dbObject.strokethickness / 100d; }
            set
            {
                // The value is truncated to hundredths before comparing, so changes finer than
                // 0.01 compare equal and are ignored. Example: 1.504 and 1.509 both store 150.
                long newValue = (long)(value * 100);
                if (_dbObject.strokethickness != newValue)
                {
                    _dbObject.strokethickness = newValue;
                    ContainsLineThicknessInfo = true;
                    OnLineThicknessChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The font face (family)
        /// </summary>
        public string FontFamily
        {
            get { return _dbObject.fontface; }
            set
            {
                // An ordinal compare means a change in case alone, such as "arial" to "Arial",
                // counts as a change. Null and null compare equal.
                if (!String.Equals(_dbObject.fontface, value, StringComparison.Ordinal))
                {
                    _dbObject.fontface = value;
                    ContainsFontFamilyInfo = true;
                    OnFontFamilyChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// The font size
        /// </summary>
        public double FontSize
        {
            get { return _dbObject.fontsize / 100d; }
            set
            {
                // Truncated to hundredths like LineThickness, so 10.999 stores 1099 and reads back
                // as 10.99.
                long newValue = (long)(value * 100);
                if (_dbObject.fontsize != newValue)
                {
                    _dbObject.fontsize = newValue;
                    ContainsFontSizeInfo = true;
                    OnFontSizeChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Bold
        /// </summary>
        public bool IsBold
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Style_Bold); }
            set
            {
                // The current flag bit is compared instead of the stored field, because bold lives
                // in the shared flags word.
                if (IsBold != value)
                {
                    _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style_Bold, value);
                    // Changing any of bold, italic, underline or strikethrough also splits the
                    // combined Font bit, through the ContainsFontStyleInfo setter.
                    ContainsFontStyleInfo = true;
                    OnIsBoldChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Italic
        /// </summary>
        public bool IsItalic
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Style_Italic); }
            set
            {
                if (IsItalic != value)
                {
                    _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style_Italic, value);
                    ContainsFontStyleInfo = true;
                    OnIsItalicChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Underline
        /// </summary>
        public bool IsUnderline
        {
            get { return _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Style_Underline); }
            set
            {
                if (IsUnderline != value)
                {
                    _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style_Underline, value);
                    ContainsFontStyleInfo = true;
                    OnIsUnderlineChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Strikethrough
        /// </summary>
        public bool IsStrikethrough
        {
            get { return  _dbObject.flags.IsFlagSet(WFGfxStyleFlags.Font_Style_Strikethrough); }
            set
            {
                if (IsStrikethrough != value)
                {
                    _dbObject.flags = _dbObject.flags.SetFlag(WFGfxStyleFlags.Font_Style_Strikethrough, value);
                    ContainsFontStyleInfo = true;
                    OnIsStrikethroughChanged();
                    OnStyleChanged();
                }
            }
        }

        /// <summary>
        /// Is the style empty? If it is, treat the style the same as null
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // This looks only at the presence flags, not the values, so a style holding
                // non-default colours with no flags set still counts as empty.
                return (!ContainsHeaderFillInfo &&
                    !ContainsFillInfo &&
                    !ContainsLineInfo &&
                    !ContainsLineThicknessInfo &&
                    !ContainsTextColorInfo &&
                    !ContainsFontFamilyInfo &&
                    !ContainsFontSizeInfo &&
                    !ContainsFontStyleInfo);
            }
        }

        /// <summary>
        /// Copies the style information from one style to another.  Will raise 
        /// any change notifications
        /// </summary>
        public void SetFrom(IfaceObject styleIface)
        {
            // Only a GfxStyle is accepted; any other IGfxStyle implementation makes this cast
            // throw InvalidCastException.
            var style = (GfxStyle)styleIface;
            // The stylenum ID is not copied, so the target keeps its own database identity.
            _dbObject.hdrfilltype = style._dbObject.hdrfilltype;
            _dbObject.hdrfillcolor1 = style._dbObject.hdrfillcolor1;
            _dbObject.hdrfillcolor2 = style._dbObject.hdrfillcolor2;
            _dbObject.hdrfillcolor3 = style._dbObject.hdrfillcolor3;
            _dbObject.hdrfillangle = style._dbObject.hdrfillangle;
            _dbObject.filltype = style._dbObject.filltype;
            _dbObject.fillcolor1 = style._dbObject.fillcolor1;
            _dbObject.fillcolor2 = style._dbObject.fillcolor2;
            _dbObject.fillcolor3 = style._dbObject.fillcolor3;
            _dbObject.fillangle = style._dbObject.fillangle;
            _dbObject.strokecolor = style._dbObject.strokecolor;
            _dbObject.fontcolor = style._dbObject.fontcolor;
            _dbObject.strokethickness = style._dbObject.strokethickness;
            _dbObject.fontface = style._dbObject.fontface;
            _dbObject.fontsize = style._dbObject.fontsize;
            // Flags are copied as a whole, and only StyleChanged fires. None of the per-property
            // events are raised, even for values that really changed.
            _dbObject.flags = style._dbObject.flags;
            OnStyleChanged();
        }

        /// <summary>
        /// Creates an element holding this style's information
        /// </summary>
        internal Element ToElement()
        {
            // Thickness and font size are written as invariant-culture decimals, so they read back
            // through the Element constructor unchanged. Example: 150 becomes "1.5".
            return new Element()
            {
                ["ID"] = _dbObject.stylenum,
                ["HdrFillType"] = _dbObject.hdrfilltype,
                ["HdrFillClr1"] = _dbObject.hdrfillcolor1,
                ["HdrFillClr2"] = _dbObject.hdrfillcolor2,
                ["HdrFillClr3"] = _dbObject.hdrfillcolor3,
                ["HdrFillAngle"] = _dbObject.hdrfillangle,
                ["FillType"] = _dbObject.filltype,
                ["FillClr1"] = _dbObject.fillcolor1,
                ["FillClr2"] = _dbObject.fillcolor2,
                ["FillClr3"] = _dbObject.fillcolor3,
                ["FillAngle"] = _dbObject.fillangle,
                ["LineClr"] = _dbObject.strokecolor,
                ["TextClr"] = _dbObject.fontcolor,
                ["LineThickness"] = Convert.ToString(_dbObject.strokethickness / 100d, CultureInfo.InvariantCulture),
                ["FontFamily"] = _dbObject.fontface,
                ["FontSize"] = Convert.ToString(_dbObject.fontsize / 100d, CultureInfo.InvariantCulture),
                ["Flags"] = _dbObject.flags,
            };
        }


        #region Change notifications

        /// <summary>
        /// Fires if this object's HeaderFillType property has been changed
        /// </summary>
        public event EventHandler HeaderFillTypeChanged;
        protected void OnHeaderFillTypeChanged()
        {
            // Checking the field and then invoking it is not atomic: a handler removed on another
            // thread between the two steps can cause a NullReferenceException.
            if (HeaderFillTypeChanged != null)
                HeaderFillTypeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's HeaderFillColor1 property has been changed
        /// </summary>
        public event EventHandler HeaderFillColor1Changed;
        protected void OnHeaderFillColor1Changed()
        {
            if (HeaderFillColor1Changed != null)
                HeaderFillColor1Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's HeaderFillColor2 property has been changed
        /// </summary>
        public event EventHandler HeaderFillColor2Changed;
        protected void OnHeaderFillColor2Changed()
        {
            if (HeaderFillColor2Changed != null)
                HeaderFillColor2Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's HeaderFillColor3 property has been changed
        /// </summary>
        public event EventHandler HeaderFillColor3Changed;
        protected void OnHeaderFillColor3Changed()
        {
            if (HeaderFillColor3Changed != null)
                HeaderFillColor3Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's HeaderFillAngle property has been changed
        /// </summary>
        public event EventHandler HeaderFillAngleChanged;
        protected void OnHeaderFillAngleChanged()
        {
            if (HeaderFillAngleChanged != null)
                HeaderFillAngleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FillType property has been changed
        /// </summary>
        public event EventHandler FillTypeChanged;
        protected void OnFillTypeChanged()
        {
            if (FillTypeChanged != null)
                FillTypeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FillColor1 property has been changed
        /// </summary>
        public event EventHandler FillColor1Changed;
        protected void OnFillColor1Changed()
        {
            if (FillColor1Changed != null)
                FillColor1Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FillColor2 property has been changed
        /// </summary>
        public event EventHandler FillColor2Changed;
        protected void OnFillColor2Changed()
        {
            if (FillColor2Changed != null)
                FillColor2Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FillColor3 property has been changed
        /// </summary>
        public event EventHandler FillColor3Changed;
        protected void OnFillColor3Changed()
        {
            if (FillColor3Changed != null)
                FillColor3Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FillAngle property has been changed
        /// </summary>
        public event EventHandler FillAngleChanged;
        protected void OnFillAngleChanged()
        {
            if (FillAngleChanged != null)
                FillAngleChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's LineColor property has been changed
        /// </summary>
        public event EventHandler LineColorChanged;
        protected void OnLineColorChanged()
        {
            if (LineColorChanged != null)
                LineColorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's LineThickness property has been changed
        /// </summary>
        public event EventHandler LineThicknessChanged;
        protected void OnLineThicknessChanged()
        {
            if (LineThicknessChanged != null)
                LineThicknessChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's TextColor property has been changed
        /// </summary>
        public event EventHandler TextColorChanged;
        protected void OnTextColorChanged()
        {
            if (TextColorChanged != null)
                TextColorChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FontFamily property has been changed
        /// </summary>
        public event EventHandler FontFamilyChanged;
        protected void OnFontFamilyChanged()
        {
            if (FontFamilyChanged != null)
                FontFamilyChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's FontSize property has been changed
        /// </summary>
        public event EventHandler FontSizeChanged;
        protected void OnFontSizeChanged()
        {
            if (FontSizeChanged != null)
                FontSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's IsBold property has been changed
        /// </summary>
        public event EventHandler IsBoldChanged;
        protected void OnIsBoldChanged()
        {
            if (IsBoldChanged != null)
                IsBoldChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's IsItalic property has been changed
        /// </summary>
        public event EventHandler IsItalicChanged;
        protected void OnIsItalicChanged()
        {
            if (IsItalicChanged != null)
                IsItalicChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's IsUnderline property has been changed
        /// </summary>
        public event EventHandler IsUnderlineChanged;
        protected void OnIsUnderlineChanged()
        {
            if (IsUnderlineChanged != null)
                IsUnderlineChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's IsStrikethrough property has been changed
        /// </summary>
        public event EventHandler IsStrikethroughChanged;
        protected void OnIsStrikethroughChanged()
        {
            if (IsStrikethroughChanged != null)
                IsStrikethroughChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires if this object's style has been changed
        /// </summary>
        public event EventHandler StyleChanged;
        /// <summary>
        /// StyleChanged fires on every effective change and once per SetFrom. LifeCycleShapeBase
        /// uses it to queue a background save.
        /// </summary>
        protected void OnStyleChanged()
        {
            if (StyleChanged != null)
                StyleChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
