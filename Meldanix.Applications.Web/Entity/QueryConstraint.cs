/*
 * QueryConstraint describes one condition: field address, operator, value, parenthesis counts,
 * and/or mode and flags. It can also name a key in a parent Element to fill its value when it is
 * serialized. QueryConstraintCollection subscribes to each added constraint and re-raises its
 * FieldAddress or Operator changes as collection notifications. It serializes its constraints into
 * a "Constraints" list. Its static helpers build a one-constraint equality list.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Meldanix.Public;
using System.Collections.Specialized;
using Meldanix.Types;

namespace Meldanix.Applications.Web.Entity
{    
    public class QueryConstraint : INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// Leaves AndMode true, DefaultIndirectValue 0 and every other member null or 0.
        /// </summary>
        public QueryConstraint()
        {
        }

        public QueryConstraint(string fieldAddress, string op, string value)
        {
            _fieldAddress = fieldAddress;
            _operator = op; 
            _value = value;
        }

        /// <summary>
        /// The number is kept as text, e.g. 5 becomes "5".
        /// </summary>
        public QueryConstraint(string fieldAddress, string op, long value)
        {
            _fieldAddress = fieldAddress;
            _operator = op;
            _value = value.ToString();
        }

        /// <summary>
        /// Shorthand for an equality test: the operator is fixed to "=".
        /// </summary>
        public QueryConstraint(string fieldAddress, string value)
        {
            _fieldAddress = fieldAddress;
            _operator = @"=";
            _value = value;
        }

        /// <summary>
        /// Sets Value through the property, which has the same effect as assigning the field
        /// because the setter raises nothing.
        /// </summary>
        public QueryConstraint(string fieldAddress, long value)
        {
            _fieldAddress = fieldAddress;
            _operator = @"=";
            Value = value.ToString();
        }

        /// <summary>
        /// The only constructor that sets the and/or mode and parenthesis counts; the others leave
        /// them at true, 0 and 0.
        /// </summary>
        public QueryConstraint(string fieldAddress, string op, string value, bool andMode, long leftParens, long rightParens)
        {
            _fieldAddress = fieldAddress;
            _operator = op;
            _value = value;
            AndMode = andMode;
            LeftParenCount = leftParens;
            RightParenCount = rightParens;

        }

        #endregion

        #region Public Properties

        public long ID { get; set; }

        public long Flags { get; set; }

        public string FieldAddress
        {
            get
            {
                return _fieldAddress;
            }
            set
            {
                if (_fieldAddress != value)
                {
                    _fieldAddress = value;
                    OnPropertyChanged(@"FieldAddress");
                }
            }
        }

        public string Operator
        {
            get { return _operator; }
            set
            {
                if (_operator != value)
                {
                    _operator = value;
                    OnPropertyChanged(@"Operator");
                }
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so value changes, including ones written back
        /// during serialization, do not notify the owning collection.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Written to the "leftparens" and "rightparens" entries; nothing here checks that the
        /// counts balance across a collection.
        /// </summary>
        public long LeftParenCount { get; set; }

        public long RightParenCount { get; set; }

        /// <summary>
        /// Public field behind AndMode, starting true; writing it directly skips the property.
        /// </summary>
        public bool _andMode = true;

        public bool AndMode
        {
            get { return _andMode; }
            set {
                _andMode = value;
            }
        }

        /// <summary>
        /// Key looked up in the parent Element during serialization, and only when Value is null.
        /// </summary>
        public string DataValueSource { get; set; }

        /// <summary>
        /// Boxed int 0, not long; this is what gets written when the parent has no value for
        /// DataValueSource.
        /// </summary>
        private object _defaultIndirectValue = 0;

        public object DefaultIndirectValue
        {
            get { return _defaultIndirectValue; }
            set { _defaultIndirectValue = value; }
        }
        #endregion 

        #region Private Members

        private string _fieldAddress;
        private string _operator;
        private object _value;

        private PropertyChangedEventHandler _propertyChanged;

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    public class QueryConstraintCollection : ObservableCollection<QueryConstraint>
    {
        public QueryConstraintCollection()
            : base()
        {
        }

        public QueryConstraintCollection(System.Collections.Generic.IEnumerable<QueryConstraint> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Both single-value constructors add one "=" constraint, so the collection starts with one
        /// item.
        /// </summary>
        public QueryConstraintCollection(string constrainToColumn, string constrainToValue)
        {
            Add(new QueryConstraint(constrainToColumn, constrainToValue));
        }

        public QueryConstraintCollection(string constrainToColumn, long constrainToValue)
        {
            Add(new QueryConstraint(constrainToColumn, constrainToValue));
        } 

        /// <summary>
        /// Subscribing after insertion lets edits to a contained constraint surface as collection
        /// changes.
        /// </summary>
        protected override void InsertItem(int index, QueryConstraint item)
        {
            base.InsertItem(index, item);

            item.PropertyChanged += item_PropertyChanged;
        }

        /// <summary>
        /// Reported as an Add with the changed constraint as the item and no index, so listeners
        /// cannot tell an edit from a real insertion.
        /// </summary>
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, sender));
        }

        /// <summary>
        /// Detaches the handler before removal so a removed constraint no longer raises
        /// notifications through this collection.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            if (index >= 0 && index < Count)
            {
                QueryConstraint oldItem = this[index];
                oldItem.PropertyChanged -= item_PropertyChanged;
                base.RemoveItem(index);
            }
        }

        public ElementList ToElementList()
        {
            return ToElementList(null);
        }

        /// <summary>
        /// Same element layout as Query.ToElement plus a "flags" entry. Missing values are resolved
        /// from parentData and written back into each constraint.
        /// </summary>
        public ElementList ToElementList(Element parentData)
        {
            ElementList constraintList = new ElementList(@"Constraints");

            foreach (QueryConstraint constraint in this)
            {
                Element constraintElement = new Element(@"constraint");
                constraintElement[@"fieldaddress"] = constraint.FieldAddress;
                constraintElement[@"operator"] = constraint.Operator;

                if (constraint.Value == null && constraint.DataValueSource != null && parentData != null)
                {
                    object parentValue = parentData[constraint.DataValueSource];
                    constraint.Value = parentValue == null ? constraint.DefaultIndirectValue : parentValue.ToString();
                }

                constraintElement[@"value"] = constraint.Value;
                constraintElement[@"leftparens"] = constraint.LeftParenCount;
                constraintElement[@"rightparens"] = constraint.RightParenCount;
                constraintElement[@"andmode"] = constraint.AndMode;
                constraintElement[@"flags"] = constraint.Flags;

                constraintList.Add(constraintElement);
            }

            return constraintList;
        }

        /// <summary>
        /// No parent is passed, so no indirect lookup happens. For example, ("RecipientNum", "7")
        /// yields one element with operator "=", value "7", andmode true, parens 0 and flags 0.
        /// </summary>
        public static ElementList CreateConstrainToColumnElementList(string columnName, string value)
        {
            QueryConstraintCollection constraints = new QueryConstraintCollection(columnName, value);

            return constraints.ToElementList();
        }

        /// <summary>
        /// Converts the number to text first, so the element value is always a string.
        /// </summary>
        public static ElementList CreateConstrainToColumnElementList(string columnName, long value)
        {
            return CreateConstrainToColumnElementList(columnName, value.ToString());
        }
    }

}
