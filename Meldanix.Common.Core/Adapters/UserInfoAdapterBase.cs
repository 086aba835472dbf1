/*
 * Base for adapters that expose a wrapped object of type T as an IUserInfoAdapter: the constructor
 * stores the object in DataObject, and each subclass reads the user's ID, names and email address
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.Adapters
{
    public abstract class UserInfoAdapterBase<T> : IUserInfoAdapter
    {
        protected UserInfoAdapterBase(T dataObject)
        {
            DataObject = dataObject;
        }

        /// <summary>
        /// The object this adapter stands for.
        /// </summary>
        protected T DataObject { get; }

        public abstract long ID { get; }
        public abstract string Name { get; }
        public abstract string RealName { get; }
        public abstract string DisplayName { get; }
        public abstract string EmailAddress { get; }
    }
}
