/*
 * Defines a record of nine values, four strings and five decimals, and a typed collection of such
 * records, both marked with the ABAP name BAPIACCR01. The record is passive: no amount or rate is
 * computed from another, and every value is whatever was last assigned. The collection stores rows
 * through CollectionBase's List: null rows are refused, rows are matched by instance, and
 * CreateNewRow builds an empty row without adding it.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    
    
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACCR01")]
    public class BAPIACCR01 : ISAPType {
        
        private string _Itemno_Acc;
        
        /// <summary>
        /// Curr_Type, Currency and Currency_Iso are independent strings; nothing here checks that
        /// they agree.
        /// </summary>
        private string _Curr_Type;
        
        private string _Currency;
        
        private string _Currency_Iso;
        
        /// <summary>
        /// Amounts and rates are held at full decimal precision with no rounding. Nothing derives
        /// Amt_Base from Amt_Doccur and Exch_Rate, so each must be set on its own, and an unset one
        /// reads as 0.
        /// </summary>
        private decimal _Amt_Doccur;
        
        private decimal _Exch_Rate;
        
        private decimal _Amt_Base;
        
        private decimal _Disc_Base;
        
        private decimal _Exch_Rate_V;

        [System.Xml.Serialization.XmlElementAttribute("ITEMNO_ACC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Itemno_Acc {
            get {
                return this._Itemno_Acc;
            }
            set {
                this._Itemno_Acc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CURR_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Curr_Type {
            get {
                return this._Curr_Type;
            }
            set {
                this._Curr_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso {
            get {
                return this._Currency_Iso;
            }
            set {
                this._Currency_Iso = value;
            }
        }
        
        /// <summary>
        /// Written in invariant form by the XmlSerializer, so 1234.56 stays 1234.56 under any
        /// culture; an empty AMT_DOCCUR element can't be read back as a decimal.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AMT_DOCCUR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Doccur {
            get {
                return this._Amt_Doccur;
            }
            set {
                this._Amt_Doccur = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EXCH_RATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate {
            get {
                return this._Exch_Rate;
            }
            set {
                this._Exch_Rate = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AMT_BASE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Base {
            get {
                return this._Amt_Base;
            }
            set {
                this._Amt_Base = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DISC_BASE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Disc_Base {
            get {
                return this._Disc_Base;
            }
            set {
                this._Disc_Base = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EXCH_RATE_V", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate_V {
            get {
                return this._Exch_Rate_V;
            }
            set {
                this._Exch_Rate_V = value;
            }
        }
    }
    
    /// <summary>
    /// Each typed member forwards to CollectionBase's List, whose validation rejects a null row on
    /// Add, Insert, the indexer setter and Remove.
    /// </summary>
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACCR01")]
    public class BAPIACCR01Table : System.Collections.CollectionBase, ISAPType {
        
        public System.Type GetElementType() {
            return typeof(BAPIACCR01);
        }
        
        /// <summary>
        /// The new row has null strings and zero decimals and is returned as object; it stays
        /// outside the table until it is cast and passed to Add.
        /// </summary>
        public object CreateNewRow() {
            return new BAPIACCR01();
        }
        
        public BAPIACCR01 this[int index] {
            get {
                return ((BAPIACCR01)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        /// <summary>
        /// The returned index is the Count before the call, for example 2 when two rows are already
        /// present.
        /// </summary>
        public int Add(BAPIACCR01 value) {
            return this.List.Add(value);
        }
        
        public void Insert(int index, BAPIACCR01 value) {
            this.List.Insert(index, value);
        }

        public int IndexOf(BAPIACCR01 value) {
            return this.List.IndexOf(value);
        }

        public bool Contains(BAPIACCR01 value) {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Finds the row by instance and removes its first occurrence; if it is absent,
        /// CollectionBase throws ArgumentException.
        /// </summary>
        public void Remove(BAPIACCR01 value) {
            this.List.Remove(value);
        }

        /// <summary>
        /// Copies the row references starting at array[index], and throws ArgumentException when
        /// fewer than Count slots remain from there.
        /// </summary>
        public void CopyTo(BAPIACCR01[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
#pragma warning restore 1591
