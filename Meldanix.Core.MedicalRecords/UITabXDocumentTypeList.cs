/*
 * Provides search and filtering helpers over the tab-to-document-type mapping entries loaded by
 * UITabXDocumentType. Each lookup is a linear scan in list order. The Find methods return the
 * first matching entry or null. The subset methods return a new list that holds the same entry
 * objects in their original order, so callers can chain them, as GetTab does with
 * GetSubsetForTabList followed by GetSubsetForDocType. Only GetSubsetForTab can reorder, by
 * sequence number, and only when asked to.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data.Legacy;


namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// A collection of UITabXDocumentType items.
	/// </summary>
	public class UITabXDocumentTypeList : DataObjectList<UITabXDocumentType>
	{
        #region Init
        public UITabXDocumentTypeList() : base() { }
        #endregion

        #region DataLoaders
        /// <summary>
        /// Puts null entries before non-null ones and orders the rest by the sign of their
        /// sequence-number difference; for example, 3 against 5 gives -2, so 3 sorts first.
        /// </summary>
        private class SequenceIDComparer : IComparer<UITabXDocumentType>
        {
            public int Compare(UITabXDocumentType x, UITabXDocumentType y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                return (int)(x.SequenceNumber - y.SequenceNumber);
            }
        }
        #endregion

        #region IDataIndexable Members

        public UITabXDocumentType FindByTabID(long uiTabID)
        {
	        for (int i = 0; i < this.Count; i++)
	        {
		        UITabXDocumentType uiTabXDocType = this[i];
		        if (uiTabXDocType.TabID == uiTabID)
		        {
			        return uiTabXDocType;
		        }
	        }
	        return null;
        }
        
        public UITabXDocumentType FindByDocTypeID(long docTypeID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                UITabXDocumentType uiTabXDocType = this[i];
                // Matches on the document type number, so with a type on several tabs only the
                // first entry in list order is returned.
                if (uiTabXDocType.ID == docTypeID)
                {
                    return uiTabXDocType;
                }
            }

            return null;
        }

        public UITabXDocumentTypeList GetSubsetForTab(long uiTabID)
        {
	        // Keeps the entries in list order, with no sorting.
	        return GetSubsetForTab(uiTabID, false);
        }

        public UITabXDocumentTypeList GetSubsetForTab(long uiTabID, bool orderBySequenceID)
        {
	        UITabXDocumentTypeList subsetList = new UITabXDocumentTypeList();
	        for (int i = 0; i < this.Count; i++)
	        {
		        UITabXDocumentType uiTabXDocType = this[i];
		        if (uiTabXDocType.TabID == uiTabID)
		        {
			        subsetList.Add(uiTabXDocType);
		        }
	        }

            if (orderBySequenceID)
            {
                // Sorts only the new subset; the source list keeps its order.
                subsetList.Sort(new SequenceIDComparer());
            }

	        return subsetList;
        }

        public UITabXDocumentTypeList GetSubsetForDocType(long docTypeID)
        {
            UITabXDocumentTypeList subsetList = new UITabXDocumentTypeList();
            for (int i = 0; i < this.Count; i++)
            {
                UITabXDocumentType uiTabXDocType = this[i];
                if (uiTabXDocType.ID == docTypeID)
                {
                    subsetList.Add(uiTabXDocType);
                }
            }

            return subsetList;
        }

        public UITabXDocumentTypeList GetSubsetForTabList(UITabList tabs)
        {
	        UITabXDocumentTypeList subsetList = new UITabXDocumentTypeList();
	        for (int i = 0; i < this.Count; i++)
	        {
		        UITabXDocumentType uiTabXDocType = this[i];
		        for (int j = 0; j < tabs.Count; j++)
		        {
			        UITab tab = tabs[j];
			        if (uiTabXDocType.TabID == tab.ID)
			        {
				        subsetList.Add(uiTabXDocType);
				        // Stops after the first matching tab, so an entry is added only once even
				        // if the tab list holds the same tab ID more than once.
				        break;
			        }
		        }
	        }
	        return subsetList;
        }

        #endregion
    }
}
