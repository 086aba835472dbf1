/*
 * Query pairs a name with a constraint collection and turns both into an Element tree. The tree
 * has a "name" entry and a "constraints" list with one element per constraint. Constraints without
 * a value can take one from a parent Element during that conversion. QueryCollection holds several
 * queries and serializes each into a "Queries" list, passing the same parent to all of them.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Public;
using System.Collections.Specialized;

namespace Meldanix.Applications.Web.Entity
{
    public class Query : INotifyPropertyChanged
    {
        private string _queryNameOrInlineSpec;
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created once per query and never replaced; Constraints exposes it without a setter, so
        /// callers edit it in place.
        /// </summary>
        private QueryConstraintCollection _constraints = new QueryConstraintCollection();

        public long ID { get; set; }

        public string QueryName
        {
            get { return _queryNameOrInlineSpec; }
            set
            {
                // The event fires only on a real change, so assigning the current name again is
                // silent.
                if (_queryNameOrInlineSpec != value)
                {
                    _queryNameOrInlineSpec = value;
                    OnPropertyChanged(@"QueryName");
                }
            }
        }

        public Element ToElement()
        {
            // With no parent, constraints that lack a Value are written with a null value.
            return ToElement(null);  
        }

        public Element ToElement(Element parentData)
        {
            Element result = new Element(@"Query");
            ElementList constraintList = new ElementList(@"Constraints");
            result[@"constraints"] = constraintList;
            result[@"name"] = QueryName;
            
            // Unlike QueryConstraintCollection.ToElementList, this loop writes no "flags" entry
            // for a constraint.
            foreach (QueryConstraint constraint in Constraints)
            {
                Element constraintElement = new Element(@"constraint");
                constraintElement[@"fieldaddress"] = constraint.FieldAddress;
                constraintElement[@"operator"] = constraint.Operator;

                // Resolution happens only when Value is null, DataValueSource is set and a parent
                // is given. The parent's value is written back into the constraint, so later calls
                // reuse it instead of re-reading a parent. For example, DataValueSource
                // "RecipientNum" with 42 in the parent gives Value "42". A missing parent value
                // gives DefaultIndirectValue.
                if (constraint.Value == null && constraint.DataValueSource != null && parentData != null)
                {
                    object parentValue = parentData[constraint.DataValueSource];
                    constraint.Value = parentValue == null ? constraint.DefaultIndirectValue : parentValue.ToString();
                }

                constraintElement[@"value"] = constraint.Value;
                constraintElement[@"leftparens"] = constraint.LeftParenCount;
                constraintElement[@"rightparens"] = constraint.RightParenCount;
                constraintElement[@"andmode"] = constraint.AndMode;

                constraintList.Add(constraintElement);
            }

            return result;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Explicit accessors store handlers in _propertyChanged, which OnPropertyChanged invokes.
        /// </summary>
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

        public QueryConstraintCollection Constraints
        {
            get { return _constraints; }
        }
    }

    public class QueryCollection : ObservableCollection<Query>
    {
        protected override void InsertItem(int index, Query item)
        {
            base.InsertItem(index, item);
        }

        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, sender));
        }

        protected override void RemoveItem(int index)
        {
            if (index >= 0 && index < Count)
            {
                Query oldItem = this[index];
                base.RemoveItem(index);
            }
        }

        public ElementList ToElementList()
        {
            return ToElementList(null);
        }

        /// <summary>
        /// Every query receives the same parentData, so constraints in different queries resolve
        /// their indirect values from one source.
        /// </summary>
        public ElementList ToElementList(Element parentData)
        {
            ElementList queryList = new ElementList(@"Queries");

            foreach (Query query in this)
            {
                queryList.Add(query.ToElement(parentData));
            }

            return queryList;
        }
    }

}
