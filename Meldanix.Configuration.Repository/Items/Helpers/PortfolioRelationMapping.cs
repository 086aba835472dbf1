/*
 * Wraps a portfolio relation mapping row: a source and a destination, each given as a type, an
 * item ID and a value, joined by an operator, with parenthesis counts and a connector for building
 * compound conditions. The wrapper can be built empty with both types Undefined, around an
 * existing row, or from an Element. ToElement writes back the same keys the Element constructor
 * reads, so the two round-trip. Property setters write straight into the row and raise change
 * notifications. Clone and SetFrom copy by cloning the row, and equality compares the condition
 * fields but not Flags or SequenceNumber.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Types;
using System.ComponentModel;
using FenteLor;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class PortfolioRelationMapping : INotifyPropertyChanged
    {
        private readonly Repository _repository;
        private portfoliorelmapping _dataObject;

        public PortfolioRelationMapping(Repository repository)
        {
            _repository = repository;
            _dataObject = new portfoliorelmapping
            {
                sourcemappingtype = (long)PortfolioRelationMappingType.Undefined,
                destmappingtype = (long)PortfolioRelationMappingType.Undefined
            };
        }

        public PortfolioRelationMapping(Repository repository, portfoliorelmapping dataObject)
        {
            _repository = repository;
            _dataObject = dataObject;
        }

        public PortfolioRelationMapping(Repository repository, Element element)
        {
            _repository = repository;
            _dataObject = new portfoliorelmapping();

            // Every field except DestMappingType goes through Convert, which gives 0 for a null
            // property and throws FormatException for non-numeric text.
            _dataObject.sourcemappingtype = System.Convert.ToInt64(element["SourceMappingType"]);
            _dataObject.sourcemappingid = System.Convert.ToInt64(element["SourceMappingID"]);
            _dataObject.sourcemappingvalue = System.Convert.ToString(element["SourceMappingValue"]);
            long dmType;
            // DestMappingType is parsed leniently from its text: a value such as "abc" falls back
            // to Undefined instead of throwing.
            if (Int64.TryParse(element["DestMappingType"].ToString(), out dmType))
            {
                _dataObject.destmappingtype = dmType;
            }
            else
            {
                _dataObject.destmappingtype = (long)PortfolioRelationMappingType.Undefined;
            }
            _dataObject.destmappingid = System.Convert.ToInt64(element["DestMappingID"]);
            _dataObject.destmappingvalue = System.Convert.ToString(element["DestMappingValue"]);
            _dataObject.constraintoperator = System.Convert.ToInt64(element["MappingOperator"]);
            _dataObject.numleftparens = System.Convert.ToInt64(element["NumLeftParenthesis"]);
            _dataObject.numrightparens = System.Convert.ToInt64(element["NumRightParenthesis"]);
            _dataObject.connector = System.Convert.ToInt64(element["Connector"]);
            _dataObject.flags = System.Convert.ToInt64(element["Flags"]);
            _dataObject.seqnum = System.Convert.ToInt64(element["SequenceNumber"]);
        }

        public Repository Repository
        {
            get { return _repository; }
        }

        /// <summary>
        /// The portfolio relation type from the mapping's point of view.
        /// </summary>
        public PortfolioRelationMappingType SourceMappingType
        {
            get { return (PortfolioRelationMappingType)_dataObject.sourcemappingtype; }
            set { _dataObject.sourcemappingtype = (long)value; OnPropertyChanged("SourceMappingType"); }
        }

        /// <summary>
        /// The type of logical operator to apply when matching the source and destination mappings.
        /// </summary>
        public long MappingOperator
        {
            get { return _dataObject.constraintoperator; }
            set { _dataObject.constraintoperator = value; OnPropertyChanged("MappingOperator"); }
        }

        public long LeftParenthesis
        {
            get { return _dataObject.numleftparens; }
            set { _dataObject.numleftparens = value; OnPropertyChanged("NumLeftParenthesis"); }
        }

        public long RightParenthesis
        {
            get { return _dataObject.numrightparens; }
            set { _dataObject.numrightparens = value; OnPropertyChanged("NumRightParenthesis"); }
        }

        public long Connector
        {
            get { return _dataObject.connector; }
            set { _dataObject.connector = value; OnPropertyChanged("Connector"); }
        }

        /// <summary>
        /// Item ID for a portfolio relation mapping point. 
        /// </summary>
        public long SourceMappingID
        {
            get { return _dataObject.sourcemappingid; }
            set { _dataObject.sourcemappingid = value; OnPropertyChanged("SourceMappingID"); }
        }

        /// <summary>
        /// This is the "value" for the mapping type when mapping a mapping by value.
        /// </summary>
        public string SourceMappingValue
        {
            get { return _dataObject.sourcemappingvalue; }
            set
            {
                _dataObject.sourcemappingvalue = value;
                OnPropertyChanged("SourceMappingValue");
                // A null property name is the INotifyPropertyChanged signal that every property
                // may have changed, so bound views refresh everything after the specific
                // notification.
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// The portfolio relation type from the destination mapping's point of view.
        /// </summary>
        public PortfolioRelationMappingType DestinationMappingType
        {
            get { return (PortfolioRelationMappingType)_dataObject.destmappingtype; }
            set { _dataObject.destmappingtype = (long)value; OnPropertyChanged("DestinationMappingType"); }
        }

        /// <summary>
        /// The itemid of the the mapping corresponding to the destination document's portfolio multivalue property.
        /// </summary>
        public long DestinationMappingID
        {
            get { return _dataObject.destmappingid; }
            set { _dataObject.destmappingid = value; OnPropertyChanged("DestinationMappingID"); }
        }

        /// <summary>
        /// This is the "value" for the mapping type when mapping a mapping by value.
        /// </summary>
        public string DestinationMappingValue
        {
            get { return _dataObject.destmappingvalue; }
            set { _dataObject.destmappingvalue = value; OnPropertyChanged("DestMappingValue"); }
        }

        /// <summary>
        /// Indicates that the mapping value against which the criteria of the portfolio item is being
        /// matched can match any value in the portfolio.
        /// </summary>
        public bool MatchAnyValue
        {
            get { return FlagUtility.IsFlagSet(_dataObject.flags, PortfolioRelationMappingFlags.MatchAnyValue); }
            set
            {
                if (MatchAnyValue != value)
                {
                    _dataObject.flags = FlagUtility.SetFlag(_dataObject.flags, PortfolioRelationMappingFlags.MatchAnyValue, value);
                    OnPropertyChanged("MatchEveryValue");
                }
            }
        }

        public long SequenceNumber
        {
            get { return _dataObject.seqnum; }
            set { _dataObject.seqnum = value; }
        }

        internal portfoliorelmapping DataObject
        {
            get { return _dataObject; }
        }

        public PortfolioRelationMapping Clone()
        {
            // The new wrapper shares the repository and wraps whatever the row's Clone returns, so
            // edits to the clone go to that row, not to this one's.
            var clone = (portfoliorelmapping)_dataObject.Clone();
            return new PortfolioRelationMapping(_repository, clone);
        }

        public void SetFrom(PortfolioRelationMapping mapping)
        {
            // The row is replaced by a clone of the other mapping's row. The empty property name
            // then tells listeners that all properties changed.
            _dataObject = (portfoliorelmapping)mapping._dataObject.Clone();
            OnPropertyChanged(string.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any object that is not a PortfolioRelationMapping into null, which
            // the typed overload answers with false.
            return Equals(obj as PortfolioRelationMapping);
        }

        public bool Equals(PortfolioRelationMapping other)
        {
            if (other == null)
            {
                return false;
            }
            // No == operator is declared on this class, so this is a reference check that
            // short-circuits comparing an instance with itself.
            if (this == other)
            {
                return true;
            }
            // Ten fields are compared, and Flags (so MatchAnyValue) and SequenceNumber are left
            // out, so two mappings differing only in those count as equal. String values use
            // ordinal, case-sensitive equality.
            return (this.SourceMappingType == other.SourceMappingType) &&
                   (this.SourceMappingID == other.SourceMappingID) &&
                   (this.SourceMappingValue == other.SourceMappingValue) &&
                   (this.DestinationMappingType == other.DestinationMappingType) &&
                   (this.DestinationMappingID == other.DestinationMappingID) &&
                   (this.DestinationMappingValue == other.DestinationMappingValue) &&
                   (this.LeftParenthesis == other.LeftParenthesis) &&
                   (this.RightParenthesis == other.RightParenthesis) &&
                   (this.Connector == other.Connector) &&
                   (this.MappingOperator == other.MappingOperator);
        }

        /// <summary>
        /// Uses the same fields as Equals, folded together with multiply-by-397 and XOR. A null
        /// SourceMappingValue or DestinationMappingValue hashes as zero.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((((this.SourceMappingType.GetHashCode() * 397 ^
                   this.SourceMappingID.GetHashCode()) * 397 ^
                   (this.SourceMappingValue != null ? this.SourceMappingValue.GetHashCode() : 0)) * 397 ^
                   this.DestinationMappingType.GetHashCode()) * 397 ^
                   this.DestinationMappingID.GetHashCode()) * 397 ^
                   (this.DestinationMappingValue != null ? this.DestinationMappingValue.GetHashCode() : 0)) * 397 ^
                   this.MappingOperator.GetHashCode()) * 397 ^
                   this.LeftParenthesis.GetHashCode()) * 397 ^
                   this.RightParenthesis.GetHashCode()) * 397 ^
                   this.Connector.GetHashCode();
        }

        public Element ToElement()
        {
            // Writes the raw row values, including Flags and SequenceNumber, under the keys that
            // the Element constructor reads back.
            var outElement = new Element("Mapping");
            outElement["SourceMappingType"] = _dataObject.sourcemappingtype;
            outElement["SourceMappingID"] = _dataObject.sourcemappingid;
            outElement["SourceMappingValue"] = _dataObject.sourcemappingvalue;
            outElement["DestMappingType"] = _dataObject.destmappingtype;
            outElement["DestMappingID"] = _dataObject.destmappingid;
            outElement["DestMappingValue"] = _dataObject.destmappingvalue;
            outElement["MappingOperator"] = _dataObject.constraintoperator;
            outElement["NumLeftParenthesis"] = _dataObject.numleftparens;
            outElement["NumRightParenthesis"] = _dataObject.numrightparens;
            outElement["Connector"] = _dataObject.connector;
            outElement["Flags"] = _dataObject.flags;
            outElement["SequenceNumber"] = _dataObject.seqnum;
            return outElement;
        }
    }
}
