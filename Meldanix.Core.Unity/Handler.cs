/*
 * Wraps a unityhandler data record. ID, AssemblyID, QualifiedClassName and IsNew read and write
 * the record's fields directly, so a change made through the wrapper is the change
 * HandlerDataAccess later inserts. HandlerCategories holds the categories attached to the handler.
 */
using System;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Unity
{
    public class Handler
    {
        internal unityhandler DataObject;

        public Handler()
        {
            HandlerCategories = new List<HandlerCategory>();
            DataObject = new unityhandler();
        }

        public Handler(unityhandler unityHandler)
        {
            HandlerCategories = new List<HandlerCategory>();
            DataObject = unityHandler ?? throw new ArgumentNullException("unityHandler");
        }

        /// <summary>
        /// The given list is stored as is, not copied, so a later change made through either
        /// reference is seen by both.
        /// </summary>
        public Handler(unityhandler unityHandler, IList<HandlerCategory> handlerCategories)
        {
            HandlerCategories = handlerCategories ?? throw new ArgumentNullException("handlerCategories");
            DataObject = unityHandler ?? throw new ArgumentNullException("unityHandler");
        }

        public long ID
        {
            get { return DataObject.unityhandlernum; }
            set { DataObject.unityhandlernum = value; }
        }

        public long AssemblyID
        {
            get { return DataObject.unityassemblynum; }
            set { DataObject.unityassemblynum = value; }
        }

        public string QualifiedClassName
        {
            get { return DataObject.qualifyclassname; }
            set { DataObject.qualifyclassname = value; }
        }

        public bool IsNew
        {
            get { return DataObject.IsNew; }
            set { DataObject.IsNew = value; }
        }

        /// <summary>
        /// The property is get-only, so the constructor fixes the list reference; callers fill the
        /// list by adding to it, as HandlerDataAccess does after loading.
        /// </summary>
        public IList<HandlerCategory> HandlerCategories
        {
            get;
        }
    }
}
