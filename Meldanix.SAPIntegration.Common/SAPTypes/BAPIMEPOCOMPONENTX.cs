/*
 * Holds one row of the BAPIMEPOCOMPONENTX structure in seventeen private string fields, each
 * reached through a plain get/set property whose XmlElement attribute fixes the element name
 * XmlSerializer reads and writes. Nothing here parses, validates or converts a value, so
 * quantities, dates and identifiers pass through exactly as the caller set them. [Serializable]
 * lets runtime formatters copy the private fields directly, and BAPIInformationAttribute carries
 * the ABAP structure name beside the class.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [Serializable]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOCOMPONENTX")]
    public class BAPIMEPOCOMPONENTX : ISAPType {
        /// <summary>
        /// Every backing field is a string that stays null until assigned, and XmlSerializer writes
        /// no element for a null string property, so an unset field is simply absent from the XML
        /// while an empty string produces an empty element.
        /// </summary>
        string _Po_Item;
        string _Sched_Line;
        string _Item_No;
        string _Po_Itemx;
        string _Sched_Linex;
        string _Item_Nox;
        string _Material;
        string _Entry_Quantity;
        string _Entry_Uom;
        string _Entry_Uom_Iso;
        string _Fixed_Quan;
        string _Plant;
        string _Req_Date;
        string _Change_Id;
        string _Material_External;
        string _Material_Guid;
        string _Material_Version;
        /// <summary>
        /// XmlSerializer matches element names character for character, so renaming the C# property
        /// leaves the XML unchanged, but editing this string stops existing XML from filling the
        /// property.
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            set {
                this._Po_Item = value;
            }
        }
        [XmlElement("SCHED_LINE")]
        public string Sched_Line {
            get {
                return this._Sched_Line;
            }
            set {
                this._Sched_Line = value;
            }
        }
        [XmlElement("ITEM_NO")]
        public string Item_No {
            get {
                return this._Item_No;
            }
            set {
                this._Item_No = value;
            }
        }
        /// <summary>
        /// Po_Itemx pairs with Po_Item only by name; no code links them, so setting one leaves the
        /// other null, and the same holds for Sched_Linex with Sched_Line and Item_Nox with
        /// Item_No.
        /// </summary>
        [XmlElement("PO_ITEMX")]
        public string Po_Itemx {
            get {
                return this._Po_Itemx;
            }
            set {
                this._Po_Itemx = value;
            }
        }
        [XmlElement("SCHED_LINEX")]
        public string Sched_Linex {
            get {
                return this._Sched_Linex;
            }
            set {
                this._Sched_Linex = value;
            }
        }
        [XmlElement("ITEM_NOX")]
        public string Item_Nox {
            get {
                return this._Item_Nox;
            }
            set {
                this._Item_Nox = value;
            }
        }
        [XmlElement("MATERIAL")]
        public string Material {
            get {
                return this._Material;
            }
            set {
                this._Material = value;
            }
        }
        /// <summary>
        /// Entry_Quantity is text rather than a number, so the value reaches the XML exactly as
        /// set, with no rounding or culture formatting; any arithmetic needs the caller to parse it
        /// first.
        /// </summary>
        [XmlElement("ENTRY_QUANTITY")]
        public string Entry_Quantity {
            get {
                return this._Entry_Quantity;
            }
            set {
                this._Entry_Quantity = value;
            }
        }
        [XmlElement("ENTRY_UOM")]
        public string Entry_Uom {
            get {
                return this._Entry_Uom;
            }
            set {
                this._Entry_Uom = value;
            }
        }
        [XmlElement("ENTRY_UOM_ISO")]
        public string Entry_Uom_Iso {
            get {
                return this._Entry_Uom_Iso;
            }
            set {
                this._Entry_Uom_Iso = value;
            }
        }
        [XmlElement("FIXED_QUAN")]
        public string Fixed_Quan {
            get {
                return this._Fixed_Quan;
            }
            set {
                this._Fixed_Quan = value;
            }
        }
        [XmlElement("PLANT")]
        public string Plant {
            get {
                return this._Plant;
            }
            set {
                this._Plant = value;
            }
        }
        /// <summary>
        /// Req_Date is a plain string with no format check, so any text set here is serialized
        /// unchanged.
        /// </summary>
        [XmlElement("REQ_DATE")]
        public string Req_Date {
            get {
                return this._Req_Date;
            }
            set {
                this._Req_Date = value;
            }
        }
        [XmlElement("CHANGE_ID")]
        public string Change_Id {
            get {
                return this._Change_Id;
            }
            set {
                this._Change_Id = value;
            }
        }
        [XmlElement("MATERIAL_EXTERNAL")]
        public string Material_External {
            get {
                return this._Material_External;
            }
            set {
                this._Material_External = value;
            }
        }
        [XmlElement("MATERIAL_GUID")]
        public string Material_Guid {
            get {
                return this._Material_Guid;
            }
            set {
                this._Material_Guid = value;
            }
        }
        [XmlElement("MATERIAL_VERSION")]
        public string Material_Version {
            get {
                return this._Material_Version;
            }
            set {
                this._Material_Version = value;
            }
        }
    }
}
