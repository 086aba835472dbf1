/*
 * Plain data rows and typed row lists, each tagged with an ABAP structure name through
 * BAPIInformationAttribute, that hold values as objects and write them to or read them from XML.
 * Each row class keeps private fields behind get/set properties whose XmlElement names are the
 * upper-case ABAP field names, so XmlSerializer uses those names rather than the C# property
 * names. Each class whose name ends in Table derives from CollectionBase and wraps the inherited
 * List with members typed to one row class. It also reports that row type through GetElementType
 * and builds an empty row through CreateNewRow, so code holding only the table can learn about and
 * create its rows. No member here checks or converts field values; dates, times and flags pass
 * through as whatever strings the caller sets.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Collections;
    using System.Xml.Serialization;

    /// <summary>
    /// List of BAPIMEPOITEMX rows that keeps no state of its own beyond the inner list inherited
    /// from CollectionBase. SerializableAttribute marks it for runtime serialization, which
    /// XmlSerializer does not need because it works from the public members.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOITEMX")]
    public class BAPIMEPOITEMXTable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Returns the row type rather than an instance, so a caller holding the table only as an
        /// ISAPType can learn what each row is even when the table is empty.
        /// </summary>
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOITEMX);
        }

        /// <summary>
        /// Builds a new row with every field at its default and returns it as object. It is not
        /// added to the table, so the caller must pass it to Add or Insert to keep it.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIMEPOITEMX();
        }

        /// <summary>
        /// Typed indexer over the inherited List. An index outside 0 to Count minus 1 throws
        /// ArgumentOutOfRangeException. An item of another type stored through the untyped IList
        /// interface makes this cast throw InvalidCastException.
        /// </summary>
        public BAPIMEPOITEMX this[int index]
        {
            get
            {
                return ((BAPIMEPOITEMX)(List[index]));
            }
            set
            {
                // Assigning through List rather than InnerList runs CollectionBase validation, so
                // assigning null throws ArgumentNullException and the slot keeps its old row.
                List[index] = value;
            }
        }

        /// <summary>
        /// Appends at the end and returns the new row's position, which equals Count before the
        /// call: on an empty table the first Add returns 0 and the second returns 1. A null row
        /// throws ArgumentNullException, but the same row object may be added more than once.
        /// </summary>
        public int Add(BAPIMEPOITEMX value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// The index may run from 0 to Count, and inserting at Count appends. With 3 rows,
        /// Insert(3, row) puts the row last, while Insert(4, row) throws
        /// ArgumentOutOfRangeException. Rows at and after the index each move up one place.
        /// </summary>
        public void Insert(int index, BAPIMEPOITEMX value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Finds the first position by Equals. The row classes in this document do not override
        /// Equals, so only the same object instance matches, and a separate row with identical
        /// field values gives -1.
        /// </summary>
        public int IndexOf(BAPIMEPOITEMX value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Matches the same way as IndexOf, so it is true only when this very instance is stored;
        /// null gives false because every add path through List refuses null.
        /// </summary>
        public bool Contains(BAPIMEPOITEMX value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Removes only the first occurrence of this instance. CollectionBase throws
        /// ArgumentException when the row is not present and ArgumentNullException for null, so
        /// call Contains first when the row may be missing.
        /// </summary>
        public void Remove(BAPIMEPOITEMX value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Copies rows in list order into the array, starting at index, and the array needs Count
        /// free slots from there. For example, 3 rows into a 5-slot array fit at index 2, filling
        /// slots 2 to 4, but starting at index 3 throws ArgumentException.
        /// </summary>
        public void CopyTo(BAPIMEPOITEMX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// Flat row of 25 values, each a private field behind a plain get/set property with no checks.
    /// Quantity and Com_Qty are decimal; all the others are strings.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSCHEDULE")]
    public class BAPIMEPOSCHEDULE : ISAPType
    {
        /// <summary>
        /// String fields start as null and stay null until set. XmlSerializer leaves out the
        /// element for a null string, so an unset field is missing from the XML rather than written
        /// empty.
        /// </summary>
        private string _Po_Item;
        private string _Sched_Line;
        private string _Del_Datcat_Ext;
        /// <summary>
        /// Dates and times are held as strings, so no parsing or format check happens here; the
        /// exact text the caller sets is the text that gets serialized.
        /// </summary>
        private string _Delivery_Date;
        /// <summary>
        /// As a decimal this field starts at 0 and is always written, so an unset value serializes
        /// as a QUANTITY element holding 0, the same as a real zero.
        /// </summary>
        private decimal _Quantity;
        private string _Deliv_Time;
        private string _Stat_Date;
        private string _Preq_No;
        private string _Preq_Item;
        private string _Po_Date;
        private string _Routesched;
        private string _Ms_Date;
        private string _Ms_Time;
        private string _Load_Date;
        private string _Load_Time;
        private string _Tp_Date;
        private string _Tp_Time;
        private string _Gi_Date;
        private string _Gi_Time;
        private string _Delete_Ind;
        private string _Req_Closed;
        private string _Gr_End_Date;
        private string _Gr_End_Time;
        private decimal _Com_Qty;
        private string _Com_Date;

        /// <summary>
        /// XmlSerializer reads and writes the element PO_ITEM, not Po_Item. Renaming the C#
        /// property leaves the XML unchanged, while editing the attribute string changes the
        /// element name that incoming XML must match.
        /// </summary>
        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        [XmlElement("SCHED_LINE")]
        public string Sched_Line
        {
            get
            {
                return _Sched_Line;
            }
            set
            {
                _Sched_Line = value;
            }
        }

        [XmlElement("DEL_DATCAT_EXT")]
        public string Del_Datcat_Ext
        {
            get
            {
                return _Del_Datcat_Ext;
            }
            set
            {
                _Del_Datcat_Ext = value;
            }
        }

        [XmlElement("DELIVERY_DATE")]
        public string Delivery_Date
        {
            get
            {
                return _Delivery_Date;
            }
            set
            {
                _Delivery_Date = value;
            }
        }

        /// <summary>
        /// On reading, the QUANTITY text must be a valid XML decimal such as 12.5. An empty element
        /// or text like 12,5 is not, and XmlSerializer then throws instead of returning a row.
        /// </summary>
        [XmlElement("QUANTITY")]
        public decimal Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                _Quantity = value;
            }
        }

        [XmlElement("DELIV_TIME")]
        public string Deliv_Time
        {
            get
            {
                return _Deliv_Time;
            }
            set
            {
                _Deliv_Time = value;
            }
        }

        [XmlElement("STAT_DATE")]
        public string Stat_Date
        {
            get
            {
                return _Stat_Date;
            }
            set
            {
                _Stat_Date = value;
            }
        }

        [XmlElement("PREQ_NO")]
        public string Preq_No
        {
            get
            {
                return _Preq_No;
            }
            set
            {
                _Preq_No = value;
            }
        }

        [XmlElement("PREQ_ITEM")]
        public string Preq_Item
        {
            get
            {
                return _Preq_Item;
            }
            set
            {
                _Preq_Item = value;
            }
        }

        [XmlElement("PO_DATE")]
        public string Po_Date
        {
            get
            {
                return _Po_Date;
            }
            set
            {
                _Po_Date = value;
            }
        }

        [XmlElement("ROUTESCHED")]
        public string Routesched
        {
            get
            {
                return _Routesched;
            }
            set
            {
                _Routesched = value;
            }
        }

        [XmlElement("MS_DATE")]
        public string Ms_Date
        {
            get
            {
                return _Ms_Date;
            }
            set
            {
                _Ms_Date = value;
            }
        }

        [XmlElement("MS_TIME")]
        public string Ms_Time
        {
            get
            {
                return _Ms_Time;
            }
            set
            {
                _Ms_Time = value;
            }
        }

        [XmlElement("LOAD_DATE")]
        public string Load_Date
        {
            get
            {
                return _Load_Date;
            }
            set
            {
                _Load_Date = value;
            }
        }

        [XmlElement("LOAD_TIME")]
        public string Load_Time
        {
            get
            {
                return _Load_Time;
            }
            set
            {
                _Load_Time = value;
            }
        }

        [XmlElement("TP_DATE")]
        public string Tp_Date
        {
            get
            {
                return _Tp_Date;
            }
            set
            {
                _Tp_Date = value;
            }
        }

        [XmlElement("TP_TIME")]
        public string Tp_Time
        {
            get
            {
                return _Tp_Time;
            }
            set
            {
                _Tp_Time = value;
            }
        }

        [XmlElement("GI_DATE")]
        public string Gi_Date
        {
            get
            {
                return _Gi_Date;
            }
            set
            {
                _Gi_Date = value;
            }
        }

        [XmlElement("GI_TIME")]
        public string Gi_Time
        {
            get
            {
                return _Gi_Time;
            }
            set
            {
                _Gi_Time = value;
            }
        }

        /// <summary>
        /// Held as a free string. Nothing in this class limits it to one character or to a set of
        /// values.
        /// </summary>
        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get
            {
                return _Delete_Ind;
            }
            set
            {
                _Delete_Ind = value;
            }
        }

        [XmlElement("REQ_CLOSED")]
        public string Req_Closed
        {
            get
            {
                return _Req_Closed;
            }
            set
            {
                _Req_Closed = value;
            }
        }

        [XmlElement("GR_END_DATE")]
        public string Gr_End_Date
        {
            get
            {
                return _Gr_End_Date;
            }
            set
            {
                _Gr_End_Date = value;
            }
        }

        [XmlElement("GR_END_TIME")]
        public string Gr_End_Time
        {
            get
            {
                return _Gr_End_Time;
            }
            set
            {
                _Gr_End_Time = value;
            }
        }

        /// <summary>
        /// The second decimal in this row, with the same rules as Quantity: 0 when unset, always
        /// written, and its text must parse as a decimal on read.
        /// </summary>
        [XmlElement("COM_QTY")]
        public decimal Com_Qty
        {
            get
            {
                return _Com_Qty;
            }
            set
            {
                _Com_Qty = value;
            }
        }

        [XmlElement("COM_DATE")]
        public string Com_Date
        {
            get
            {
                return _Com_Date;
            }
            set
            {
                _Com_Date = value;
            }
        }
    }

    /// <summary>
    /// List of BAPIMEPOSCHEDULE rows built the same way as BAPIMEPOITEMXTable: the inherited
    /// CollectionBase list handles storage and null checks, and these members only add the casts to
    /// and from the row type. The table and the row class carry the same ABAPName, so that
    /// attribute alone does not tell them apart.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSCHEDULE")]
    public class BAPIMEPOSCHEDULETable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Gives the row class, which code holding only the table can use to create or inspect rows
        /// without naming the type.
        /// </summary>
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOSCHEDULE);
        }

        /// <summary>
        /// Each call returns a new, separate instance, so rows built here share no state with each
        /// other or with the table.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIMEPOSCHEDULE();
        }

        public BAPIMEPOSCHEDULE this[int index]
        {
            get
            {
                // The cast fails only for an item stored through the untyped IList interface;
                // items added through Add, Insert or this setter are always BAPIMEPOSCHEDULE.
                return ((BAPIMEPOSCHEDULE)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// The returned position stays valid for this[position] only until a row before it is
        /// inserted or removed.
        /// </summary>
        public int Add(BAPIMEPOSCHEDULE value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOSCHEDULE value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Uses reference matching, so after a row is copied field by field into a new object, the
        /// copy is not found.
        /// </summary>
        public int IndexOf(BAPIMEPOSCHEDULE value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOSCHEDULE value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Throws ArgumentException when the instance is not in the table, rather than doing
        /// nothing.
        /// </summary>
        public void Remove(BAPIMEPOSCHEDULE value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOSCHEDULE[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// Uses the same XML element names as BAPIMEPOSCHEDULE for the fields they share, but holds all
    /// 27 of its values as strings, including Quantity and Com_Qty, and adds Po_Itemx and
    /// Sched_Linex. The two classes are unrelated types, so values must be copied property by
    /// property to move between them.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSCHEDULX")]
    public class BAPIMEPOSCHEDULX : ISAPType
    {
        private string _Po_Item;
        private string _Sched_Line;
        private string _Po_Itemx;
        private string _Sched_Linex;
        private string _Del_Datcat_Ext;
        private string _Delivery_Date;
        /// <summary>
        /// Unlike the decimal Quantity in BAPIMEPOSCHEDULE, this is a string: when unset it is null
        /// and left out of the XML, and on read any text is accepted without numeric parsing.
        /// </summary>
        private string _Quantity;
        private string _Deliv_Time;
        private string _Stat_Date;
        private string _Preq_No;
        private string _Preq_Item;
        private string _Po_Date;
        private string _Routesched;
        private string _Ms_Date;
        private string _Ms_Time;
        private string _Load_Date;
        private string _Load_Time;
        private string _Tp_Date;
        private string _Tp_Time;
        private string _Gi_Date;
        private string _Gi_Time;
        private string _Delete_Ind;
        private string _Req_Closed;
        private string _Gr_End_Date;
        private string _Gr_End_Time;
        private string _Com_Qty;
        private string _Com_Date;

        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        [XmlElement("SCHED_LINE")]
        public string Sched_Line
        {
            get
            {
                return _Sched_Line;
            }
            set
            {
                _Sched_Line = value;
            }
        }

        /// <summary>
        /// Po_Itemx and Sched_Linex sit next to Po_Item and Sched_Line with their own element
        /// names, PO_ITEMX and SCHED_LINEX. The pairs are independent fields, and nothing in this
        /// class keeps them in step.
        /// </summary>
        [XmlElement("PO_ITEMX")]
        public string Po_Itemx
        {
            get
            {
                return _Po_Itemx;
            }
            set
            {
                _Po_Itemx = value;
            }
        }

        [XmlElement("SCHED_LINEX")]
        public string Sched_Linex
        {
            get
            {
                return _Sched_Linex;
            }
            set
            {
                _Sched_Linex = value;
            }
        }

        [XmlElement("DEL_DATCAT_EXT")]
        public string Del_Datcat_Ext
        {
            get
            {
                return _Del_Datcat_Ext;
            }
            set
            {
                _Del_Datcat_Ext = value;
            }
        }

        [XmlElement("DELIVERY_DATE")]
        public string Delivery_Date
        {
            get
            {
                return _Delivery_Date;
            }
            set
            {
                _Delivery_Date = value;
            }
        }

        [XmlElement("QUANTITY")]
        public string Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                _Quantity = value;
            }
        }

        [XmlElement("DELIV_TIME")]
        public string Deliv_Time
        {
            get
            {
                return _Deliv_Time;
            }
            set
            {
                _Deliv_Time = value;
            }
        }

        [XmlElement("STAT_DATE")]
        public string Stat_Date
        {
            get
            {
                return _Stat_Date;
            }
            set
            {
                _Stat_Date = value;
            }
        }

        [XmlElement("PREQ_NO")]
        public string Preq_No
        {
            get
            {
                return _Preq_No;
            }
            set
            {
                _Preq_No = value;
            }
        }

        [XmlElement("PREQ_ITEM")]
        public string Preq_Item
        {
            get
            {
                return _Preq_Item;
            }
            set
            {
                _Preq_Item = value;
            }
        }

        [XmlElement("PO_DATE")]
        public string Po_Date
        {
            get
            {
                return _Po_Date;
            }
            set
            {
                _Po_Date = value;
            }
        }

        [XmlElement("ROUTESCHED")]
        public string Routesched
        {
            get
            {
                return _Routesched;
            }
            set
            {
                _Routesched = value;
            }
        }

        [XmlElement("MS_DATE")]
        public string Ms_Date
        {
            get
            {
                return _Ms_Date;
            }
            set
            {
                _Ms_Date = value;
            }
        }

        [XmlElement("MS_TIME")]
        public string Ms_Time
        {
            get
            {
                return _Ms_Time;
            }
            set
            {
                _Ms_Time = value;
            }
        }

        [XmlElement("LOAD_DATE")]
        public string Load_Date
        {
            get
            {
                return _Load_Date;
            }
            set
            {
                _Load_Date = value;
            }
        }

        [XmlElement("LOAD_TIME")]
        public string Load_Time
        {
            get
            {
                return _Load_Time;
            }
            set
            {
                _Load_Time = value;
            }
        }

        [XmlElement("TP_DATE")]
        public string Tp_Date
        {
            get
            {
                return _Tp_Date;
            }
            set
            {
                _Tp_Date = value;
            }
        }

        [XmlElement("TP_TIME")]
        public string Tp_Time
        {
            get
            {
                return _Tp_Time;
            }
            set
            {
                _Tp_Time = value;
            }
        }

        [XmlElement("GI_DATE")]
        public string Gi_Date
        {
            get
            {
                return _Gi_Date;
            }
            set
            {
                _Gi_Date = value;
            }
        }

        [XmlElement("GI_TIME")]
        public string Gi_Time
        {
            get
            {
                return _Gi_Time;
            }
            set
            {
                _Gi_Time = value;
            }
        }

        [XmlElement("DELETE_IND")]
        public string Delete_Ind
        {
            get
            {
                return _Delete_Ind;
            }
            set
            {
                _Delete_Ind = value;
            }
        }

        [XmlElement("REQ_CLOSED")]
        public string Req_Closed
        {
            get
            {
                return _Req_Closed;
            }
            set
            {
                _Req_Closed = value;
            }
        }

        [XmlElement("GR_END_DATE")]
        public string Gr_End_Date
        {
            get
            {
                return _Gr_End_Date;
            }
            set
            {
                _Gr_End_Date = value;
            }
        }

        [XmlElement("GR_END_TIME")]
        public string Gr_End_Time
        {
            get
            {
                return _Gr_End_Time;
            }
            set
            {
                _Gr_End_Time = value;
            }
        }

        /// <summary>
        /// A string here, while the field of the same name in BAPIMEPOSCHEDULE is a decimal. Code
        /// that copies between the two must convert, for example by decimal.ToString for one
        /// direction and decimal.Parse for the other.
        /// </summary>
        [XmlElement("COM_QTY")]
        public string Com_Qty
        {
            get
            {
                return _Com_Qty;
            }
            set
            {
                _Com_Qty = value;
            }
        }

        [XmlElement("COM_DATE")]
        public string Com_Date
        {
            get
            {
                return _Com_Date;
            }
            set
            {
                _Com_Date = value;
            }
        }
    }

    /// <summary>
    /// List of BAPIMEPOSCHEDULX rows. Its typed members refuse BAPIMEPOSCHEDULE rows at compile
    /// time even though many element names match, because the two row classes are unrelated.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSCHEDULX")]
    public class BAPIMEPOSCHEDULXTable : System.Collections.CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOSCHEDULX);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOSCHEDULX();
        }

        public BAPIMEPOSCHEDULX this[int index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException for an index outside 0 to Count minus 1, as
                // in the other tables.
                return ((BAPIMEPOSCHEDULX)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOSCHEDULX value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOSCHEDULX value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOSCHEDULX value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOSCHEDULX value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOSCHEDULX value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOSCHEDULX[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// Row of 25 values, all strings except Plnd_Delry, which is decimal. It has the same shape as
    /// the other row classes: plain properties, no checks and no conversions.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSHIPPEXP")]
    public class BAPIMEPOSHIPPEXP : ISAPType
    {
        private string _Po_Item;
        private string _Ship_Point;
        private string _Dlv_Prio;
        private string _Route;
        private string _Customer;
        private string _Sold_To;
        private string _Fwdagent;
        private string _Salesorg;
        private string _Distr_Chan;
        private string _Division;
        private string _Del_Create_Date;
        private decimal _Plnd_Delry;
        private string _Langu;
        private string _Langu_Iso;
        private string _Ship_Cond;
        private string _Loadinggrp;
        private string _Trans_Grp;
        private string _Unload_Pt;
        private string _Ordcombind;
        private string _Time_Zone;
        private string _Auth_Number;
        private string _Src_Dlv_No;
        private string _Src_Handlg_Unit;
        private string _Inspout_Guid;
        private string _Follow_Up;

        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        [XmlElement("SHIP_POINT")]
        public string Ship_Point
        {
            get
            {
                return _Ship_Point;
            }
            set
            {
                _Ship_Point = value;
            }
        }

        [XmlElement("DLV_PRIO")]
        public string Dlv_Prio
        {
            get
            {
                return _Dlv_Prio;
            }
            set
            {
                _Dlv_Prio = value;
            }
        }

        [XmlElement("ROUTE")]
        public string Route
        {
            get
            {
                return _Route;
            }
            set
            {
                _Route = value;
            }
        }

        [XmlElement("CUSTOMER")]
        public string Customer
        {
            get
            {
                return _Customer;
            }
            set
            {
                _Customer = value;
            }
        }

        [XmlElement("SOLD_TO")]
        public string Sold_To
        {
            get
            {
                return _Sold_To;
            }
            set
            {
                _Sold_To = value;
            }
        }

        [XmlElement("FWDAGENT")]
        public string Fwdagent
        {
            get
            {
                return _Fwdagent;
            }
            set
            {
                _Fwdagent = value;
            }
        }

        [XmlElement("SALESORG")]
        public string Salesorg
        {
            get
            {
                return _Salesorg;
            }
            set
            {
                _Salesorg = value;
            }
        }

        [XmlElement("DISTR_CHAN")]
        public string Distr_Chan
        {
            get
            {
                return _Distr_Chan;
            }
            set
            {
                _Distr_Chan = value;
            }
        }

        [XmlElement("DIVISION")]
        public string Division
        {
            get
            {
                return _Division;
            }
            set
            {
                _Division = value;
            }
        }

        [XmlElement("DEL_CREATE_DATE")]
        public string Del_Create_Date
        {
            get
            {
                return _Del_Create_Date;
            }
            set
            {
                _Del_Create_Date = value;
            }
        }

        /// <summary>
        /// The only decimal here. It starts at 0, is always written as PLND_DELRY, and on read its
        /// text must parse as a decimal or deserialization fails.
        /// </summary>
        [XmlElement("PLND_DELRY")]
        public decimal Plnd_Delry
        {
            get
            {
                return _Plnd_Delry;
            }
            set
            {
                _Plnd_Delry = value;
            }
        }

        [XmlElement("LANGU")]
        public string Langu
        {
            get
            {
                return _Langu;
            }
            set
            {
                _Langu = value;
            }
        }

        /// <summary>
        /// Langu and Langu_Iso are two separate strings; setting one does not fill or check the
        /// other.
        /// </summary>
        [XmlElement("LANGU_ISO")]
        public string Langu_Iso
        {
            get
            {
                return _Langu_Iso;
            }
            set
            {
                _Langu_Iso = value;
            }
        }

        [XmlElement("SHIP_COND")]
        public string Ship_Cond
        {
            get
            {
                return _Ship_Cond;
            }
            set
            {
                _Ship_Cond = value;
            }
        }

        [XmlElement("LOADINGGRP")]
        public string Loadinggrp
        {
            get
            {
                return _Loadinggrp;
            }
            set
            {
                _Loadinggrp = value;
            }
        }

        [XmlElement("TRANS_GRP")]
        public string Trans_Grp
        {
            get
            {
                return _Trans_Grp;
            }
            set
            {
                _Trans_Grp = value;
            }
        }

        [XmlElement("UNLOAD_PT")]
        public string Unload_Pt
        {
            get
            {
                return _Unload_Pt;
            }
            set
            {
                _Unload_Pt = value;
            }
        }

        [XmlElement("ORDCOMBIND")]
        public string Ordcombind
        {
            get
            {
                return _Ordcombind;
            }
            set
            {
                _Ordcombind = value;
            }
        }

        [XmlElement("TIME_ZONE")]
        public string Time_Zone
        {
            get
            {
                return _Time_Zone;
            }
            set
            {
                _Time_Zone = value;
            }
        }

        [XmlElement("AUTH_NUMBER")]
        public string Auth_Number
        {
            get
            {
                return _Auth_Number;
            }
            set
            {
                _Auth_Number = value;
            }
        }

        [XmlElement("SRC_DLV_NO")]
        public string Src_Dlv_No
        {
            get
            {
                return _Src_Dlv_No;
            }
            set
            {
                _Src_Dlv_No = value;
            }
        }

        [XmlElement("SRC_HANDLG_UNIT")]
        public string Src_Handlg_Unit
        {
            get
            {
                return _Src_Handlg_Unit;
            }
            set
            {
                _Src_Handlg_Unit = value;
            }
        }

        /// <summary>
        /// Held as a string rather than System.Guid, so no format check is made when it is set or
        /// read from XML.
        /// </summary>
        [XmlElement("INSPOUT_GUID")]
        public string Inspout_Guid
        {
            get
            {
                return _Inspout_Guid;
            }
            set
            {
                _Inspout_Guid = value;
            }
        }

        [XmlElement("FOLLOW_UP")]
        public string Follow_Up
        {
            get
            {
                return _Follow_Up;
            }
            set
            {
                _Follow_Up = value;
            }
        }
    }

    /// <summary>
    /// List of BAPIMEPOSHIPPEXP rows with the same typed members and CollectionBase rules as the
    /// other tables: null rows are refused, matching is by reference, and Remove throws when the
    /// row is absent.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOSHIPPEXP")]
    public class BAPIMEPOSHIPPEXPTable : System.Collections.CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOSHIPPEXP);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOSHIPPEXP();
        }

        public BAPIMEPOSHIPPEXP this[int index]
        {
            get
            {
                return ((BAPIMEPOSHIPPEXP)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOSHIPPEXP value)
        {
            // Returns Count as it was before the append, for example 4 when the table held 4 rows.
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOSHIPPEXP value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOSHIPPEXP value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOSHIPPEXP value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOSHIPPEXP value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOSHIPPEXP[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// Row of five strings. BAPIMEPOTEXTHEADER has the same five properties and element names but
    /// is a separate class, so one cannot be cast to the other.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOTEXT")]
    public class BAPIMEPOTEXT : ISAPType
    {
        private string _Po_Number;
        private string _Po_Item;
        private string _Text_Id;
        private string _Text_Form;
        private string _Text_Line;

        [XmlElement("PO_NUMBER")]
        public string Po_Number
        {
            get
            {
                return _Po_Number;
            }
            set
            {
                _Po_Number = value;
            }
        }

        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        [XmlElement("TEXT_ID")]
        public string Text_Id
        {
            get
            {
                return _Text_Id;
            }
            set
            {
                _Text_Id = value;
            }
        }

        [XmlElement("TEXT_FORM")]
        public string Text_Form
        {
            get
            {
                return _Text_Form;
            }
            set
            {
                _Text_Form = value;
            }
        }

        [XmlElement("TEXT_LINE")]
        public string Text_Line
        {
            get
            {
                return _Text_Line;
            }
            set
            {
                _Text_Line = value;
            }
        }
    }

    /// <summary>
    /// Same fields and XML element names as BAPIMEPOTEXT under a different ABAPName. The two
    /// serialize alike apart from the root element name XmlSerializer takes from the class.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOTEXTHEADER")]
    public class BAPIMEPOTEXTHEADER : ISAPType
    {
        private string _Po_Number;
        private string _Po_Item;
        private string _Text_Id;
        private string _Text_Form;
        private string _Text_Line;

        [XmlElement("PO_NUMBER")]
        public string Po_Number
        {
            get
            {
                return _Po_Number;
            }
            set
            {
                _Po_Number = value;
            }
        }

        [XmlElement("PO_ITEM")]
        public string Po_Item
        {
            get
            {
                return _Po_Item;
            }
            set
            {
                _Po_Item = value;
            }
        }

        [XmlElement("TEXT_ID")]
        public string Text_Id
        {
            get
            {
                return _Text_Id;
            }
            set
            {
                _Text_Id = value;
            }
        }

        [XmlElement("TEXT_FORM")]
        public string Text_Form
        {
            get
            {
                return _Text_Form;
            }
            set
            {
                _Text_Form = value;
            }
        }

        [XmlElement("TEXT_LINE")]
        public string Text_Line
        {
            get
            {
                return _Text_Line;
            }
            set
            {
                _Text_Line = value;
            }
        }
    }

    /// <summary>
    /// List of BAPIMEPOTEXTHEADER rows. Its typed Add and Insert do not accept BAPIMEPOTEXT rows
    /// even though the fields match.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOTEXTHEADER")]
    public class BAPIMEPOTEXTHEADERTable : System.Collections.CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOTEXTHEADER);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOTEXTHEADER();
        }

        public BAPIMEPOTEXTHEADER this[int index]
        {
            get
            {
                return ((BAPIMEPOTEXTHEADER)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOTEXTHEADER value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOTEXTHEADER value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOTEXTHEADER value)
        {
            // Reference matching again: two header rows with equal text are different entries
            // unless they are the same object.
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOTEXTHEADER value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOTEXTHEADER value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOTEXTHEADER[] array, int index)
        {
            List.CopyTo(array, index);
        }
    }

    /// <summary>
    /// List of BAPIMEPOTEXT rows, with the same ABAPName as its row class and the same
    /// CollectionBase rules as the other tables.
    /// </summary>
    [SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOTEXT")]
    public class BAPIMEPOTEXTTable : System.Collections.CollectionBase, ISAPType
    {
        public System.Type GetElementType()
        {
            return typeof(BAPIMEPOTEXT);
        }

        public object CreateNewRow()
        {
            return new BAPIMEPOTEXT();
        }

        public BAPIMEPOTEXT this[int index]
        {
            get
            {
                return ((BAPIMEPOTEXT)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIMEPOTEXT value)
        {
            return List.Add(value);
        }

        public void Insert(int index, BAPIMEPOTEXT value)
        {
            List.Insert(index, value);
        }

        public int IndexOf(BAPIMEPOTEXT value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(BAPIMEPOTEXT value)
        {
            return List.Contains(value);
        }

        public void Remove(BAPIMEPOTEXT value)
        {
            List.Remove(value);
        }

        public void CopyTo(BAPIMEPOTEXT[] array, int index)
        {
            // The array must be BAPIMEPOTEXT[], so a BAPIMEPOTEXTHEADER[] array cannot receive
            // these rows through this method.
            List.CopyTo(array, index);
        }



    }
 /// <summary>
 /// Row of five strings whose XmlElement attributes set Form to Unqualified, so the child elements
 /// are written without a namespace prefix or namespace. The other row classes leave Form at its
 /// default.
 /// </summary>
 [SerializableAttribute()]
 [BAPIInformationAttribute(ABAPName = "BAPIPAREX")]
 public class BAPIPAREX : ISAPType
 {

     /// <summary>
     /// Backing fields, null until set, in which case XmlSerializer leaves out their elements.
     /// </summary>
     private string structure0Field;

     private string valuepart1Field;

     private string valuepart2Field;

     private string valuepart3Field;

     private string valuepart4Field;

     /// <summary>
     /// The XML name STRUCTURE differs from the property name Structure0. This property also
     /// carries its own BAPIInformationAttribute with ABAPName STRUCTURE, which no other property
     /// in this document has.
     /// </summary>
     [XmlElement("STRUCTURE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
     [BAPIInformationAttribute(ABAPName = "STRUCTURE")]
     public string Structure0
     {
         get
         {
             return this.structure0Field;
         }
         set
         {
             this.structure0Field = value;
         }
     }

     /// <summary>
     /// Valuepart1 to Valuepart4 are four independent strings. Nothing here splits a longer value
     /// across them or joins them back, so any division of text among them is up to the caller.
     /// </summary>
     [XmlElement("VALUEPART1", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
     public string Valuepart1
     {
         get
         {
             return this.valuepart1Field;
         }
         set
         {
             this.valuepart1Field = value;
         }
     }

     [XmlElement("VALUEPART2", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
     public string Valuepart2
     {
         get
         {
             return this.valuepart2Field;
         }
         set
         {
             this.valuepart2Field = value;
         }
     }

     [XmlElement("VALUEPART3", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
     public string Valuepart3
     {
         get
         {
             return this.valuepart3Field;
         }
         set
         {
             this.valuepart3Field = value;
         }
     }

     [XmlElement("VALUEPART4", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
     public string Valuepart4
     {
         get
         {
             return this.valuepart4Field;
         }
         set
         {
             this.valuepart4Field = value;
         }
     }
 }

 /// <summary>
 /// List of BAPIPAREX rows. Like every table here it stores only references, so changing a row
 /// after adding it changes the row seen through the table.
 /// </summary>
 [SerializableAttribute()]
 [BAPIInformationAttribute(ABAPName = "BAPIPAREX")]
 public class BAPIPAREXTable : System.Collections.CollectionBase,ISAPType
 {
     public System.Type GetElementType()
     {
         return typeof(BAPIPAREX);
     }

     public object CreateNewRow()
     {
         return new BAPIPAREX();
     }

     public BAPIPAREX this[int index]
     {
         get
         {
             // Returns the stored instance itself, not a copy, so setting its properties updates
             // the row held in the table.
             return ((BAPIPAREX)(List[index]));
         }
         set
         {
             List[index] = value;
         }
     }

     public int Add(BAPIPAREX value)
     {
         // Refuses null with ArgumentNullException and returns the appended row's position, such
         // as 0 for the first row.
         return List.Add(value);
     }

     public void Insert(int index, BAPIPAREX value)
     {
         List.Insert(index, value);
     }

     public int IndexOf(BAPIPAREX value)
     {
         return List.IndexOf(value);
     }

     public bool Contains(BAPIPAREX value)
     {
         return List.Contains(value);
     }

     public void Remove(BAPIPAREX value)
     {
         // Throws ArgumentException if this exact instance is not stored, and otherwise moves
         // every later row down one place.
         List.Remove(value);
     }

     public void CopyTo(BAPIPAREX[] array, int index)
     {
         // Needs room for Count rows from the index onward; with 2 rows, an array of length 2
         // accepts only index 0.
         List.CopyTo(array, index);
     }
 }



}
