/*
 * Maintains a filtered view over a ServiceObjectList for data binding. The first time a filter is
 * applied, the whole current contents are copied into _unfilteredItems. Each filter is then run
 * against that copy, and the visible list is rebuilt through Items. While the copy exists, every
 * add, insert and remove updates it as well as the visible list, so removing the filter can
 * restore the full set. Clear discards the copy. All of this is done under SyncRoot, and after a
 * rebuild a single Reset notification is raised once the lock is released.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System;

namespace Meldanix.Public.Generic
{
   /// <summary>
   /// This class provides the ability to filter the items in the ServiceObjectList.
   /// </summary>
   [Serializable]
   public abstract class FilterableServiceObjectList<T>
      :
      ServiceObjectList<T>,
      IBindingFilterableView<T>
      where T : new()
   {
      /// <summary>
      /// Null until the first filter is applied and again after Clear; while it is set it holds
      /// every item, including those the predicate hides.
      /// </summary>
      private List<T> _unfilteredItems;

      /// <summary>
      /// Applies the FilterPredicate
      /// </summary>
      protected void ApplyFilter()
      {
         if (null == FilterPredicate)
         {
            return;
         }

         lock (SyncRoot)
         {
            // The copy is taken only once, so applying a second predicate filters the full set
            // rather than the already filtered view.
            _unfilteredItems = _unfilteredItems ?? new List<T>(this);

            List<T> tmp = _unfilteredItems.FindAll(FilterPredicate);

            // Writes go straight to Items, not through this class's Add override, so the rebuild
            // does not append the items to _unfilteredItems a second time.
            quietlyClear();
            foreach (var item in tmp)
            {
               quietlyAdd(item);
            }
         }

         // Listeners receive one Reset for the whole rebuild, not one change per item.
         FireListChanged(ListChangedType.Reset, -1);
      }

      private void quietlyAdd(T item)
      {
         Items.Add(item);
      }

      private void quietlyClear()
      {
         Items.Clear();
      }

      public override void Add(T item)
      {
         lock (SyncRoot)
         {
            // The item is appended to the visible list without being tested against
            // FilterPredicate.
            if (_unfilteredItems != null)
            {
               _unfilteredItems.Add(item);
            }
            base.Add(item);
         }
      }

      internal override void AddFast(T item)
      {
         lock (SyncRoot)
         {
            if (_unfilteredItems != null)
            {
               _unfilteredItems.Add(item);
            }
            base.AddFast(item);
         }
      }

      public override void Clear()
      {
         lock (SyncRoot)
         {
            // Once the copy is dropped, a later RemoveFilter returns early until a filter is
            // applied again.
            _unfilteredItems = null;
         base.Clear();
      }
      }

      public override bool Remove(T item)
      {
         lock (SyncRoot)
         {
            if (_unfilteredItems != null)
            {
               _unfilteredItems.Remove(item);
            }
            return base.Remove(item);
         }
      }

      public override void Insert(int index, T item)
      {
         lock (SyncRoot)
         {
            if (_unfilteredItems != null)
            {
               // This maps the visible position to a position in the copy just after the visible
               // predecessor. For example, with a copy of [a,b,c,d], a visible list of [b,d] and
               // Insert(1, x), b is at 1 in the copy, so index becomes 2 and the copy becomes
               // [a,b,x,c,d]. IndexOf uses equality, so a duplicate predecessor maps to its first
               // occurrence.
               if (index > 0)
               {
                  T t = this[index - 1];
                  index = _unfilteredItems.IndexOf(t) + 1;
               }

               _unfilteredItems.Insert(index, item);
            }

            base.Insert(index, item);
         }
      }

      public override void RemoveAt(int index)
      {
         lock (SyncRoot)
         {
            if (_unfilteredItems != null)
            {
               // The item is read before base.RemoveAt changes the index. List.Remove deletes only
               // the first equal occurrence from the copy.
               _unfilteredItems.Remove(this[index]);
            }
         base.RemoveAt(index);
      }
      }

      #region IBindingList stuff
      bool IBindingList.AllowEdit
      {
         get
         {
            return true;
         }
      }

      bool IBindingList.AllowNew
      {
         get
         {
            return true;
         }
      }

      bool IBindingList.AllowRemove
      {
         get
         {
            return true;
         }
      }

      bool IBindingList.SupportsChangeNotification
      {
         get
         {
            return true;
         }
      }

      bool IBindingList.SupportsSearching
      {
         get
         {
            return false;
         }
      }

      bool IBindingList.SupportsSorting
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Creates the item through the new() constraint. It calls base.Add directly because this
      /// class's Add override would add it to the copy a second time.
      /// </summary>
      object IBindingList.AddNew()
      {
         lock (SyncRoot)
         {
            var newItem = new T();
            if (_unfilteredItems != null)
            {
               _unfilteredItems.Add(newItem);
            }
            base.Add(newItem);
            return newItem;
         }
      }

      /// <summary>
      /// These members throw NotImplementedException, matching SupportsSearching and
      /// SupportsSorting returning false.
      /// </summary>
      void IBindingList.AddIndex(PropertyDescriptor property)
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }

      void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }

      int IBindingList.Find(PropertyDescriptor property, object key)
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }

      bool IBindingList.IsSorted
      {
         get { throw new System.NotImplementedException("The method or operation is not implemented."); }
      }

      void IBindingList.RemoveIndex(PropertyDescriptor property)
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }

      void IBindingList.RemoveSort()
      {
         throw new System.NotImplementedException("The method or operation is not implemented.");
      }

      ListSortDirection IBindingList.SortDirection
      {
         get { throw new System.NotImplementedException("The method or operation is not implemented."); }
      }

      PropertyDescriptor IBindingList.SortProperty
      {
         get { throw new System.NotImplementedException("The method or operation is not implemented."); }
      }
      #endregion

      #region IBindingFilterableView Members
      public bool SupportsFiltering
      {
         get { return true; }
      }

      /// <summary>
      /// This filter uses lambda expressions.  Example:
      /// 
      /// List&lt;Document&gt; list = ...;
      /// 
      /// list.FilterPredicate = delegate(Document document)
      /// {
      ///    return document.Name.EndsWith("batch");
      /// };
      /// </summary>
      public Predicate<T> FilterPredicate
      {
         get
         {
            return _filterPredicate;
         }
         // Assigning null removes the filter. Any other predicate is applied at once, against the
         // full copy if one exists.
         set
         {
            _filterPredicate = value;

            if (_filterPredicate == null)
            {
               RemoveFilter();
            }
            else
            {
               ApplyFilter();
            }
         }
      }

      public void RemoveFilter()
      {
         lock (SyncRoot)
         {
            if (_unfilteredItems == null)
            {
               return;
            }

            // The predicate is cleared but the copy is kept, so later changes are still mirrored
            // into it.
            _filterPredicate = null;

            quietlyClear();
            foreach (var item in _unfilteredItems)
            {
               quietlyAdd(item);
            }
         }

         FireListChanged(ListChangedType.Reset, -1);
      }

      private Predicate<T> _filterPredicate;


      public virtual string Filter
      {
         get { return "Use FilterPredicate property instead"; }
         // The assigned string is ignored, and the current FilterPredicate is applied again.
         set { ApplyFilter(); }
      }
      #endregion

      #region IBindingListView Members

      public bool SupportsAdvancedSorting
      {
         get { return false; }
      }

      public void ApplySort(ListSortDescriptionCollection sorts)
      {
         throw new NotImplementedException();
      }

      public ListSortDescriptionCollection SortDescriptions
      {
         get { throw new NotImplementedException(); }
      }

      #endregion
   }
}
