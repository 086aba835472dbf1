using System;
using System.Collections.Generic;
using System.Collections;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Collection of CodeFile's.
    /// </summary>
    [Serializable]
    public class CodeFileCollection : IEnumerable<CodeFile>
    {
        /// <summary>
        /// Keyed by file name with ordinal comparison, so enumeration and the int indexer follow
        /// name order, and names differing only in case count as different files.
        /// </summary>
        private SortedList<string, CodeFile> _list = new SortedList<string, CodeFile>();

        /// <summary>
        /// Adds the specified file to the collection.
        /// </summary>
        /// <param name="file"></param>
        public void Add(CodeFile file)
        {
            // The name is read only when the file is added, so renaming a file afterwards leaves
            // it stored under its old key.
            if (_list.ContainsKey(file.Name))
            {
                throw new ArgumentException(file.Name + " already belongs to the project.");
            }
            _list.Add(file.Name, file);
        }

        /// <summary>
        /// Removes the file from the collection.
        /// </summary>
        /// <param name="file"></param>
        public void Remove(CodeFile file)
        {
            // A file that is not in the list is ignored rather than throwing.
            _list.Remove(file.Name);
        }

        /// <summary>
        /// Gets the CodeFile at the specified index.
        /// </summary>
        public CodeFile this[int i]
        {
            get
            {
                return _list.Values[i];
            }
        }

        /// <summary>
        /// Gets the CodeFile with the specified name.
        /// </summary>
        public CodeFile this[string name]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown name; use Contains first.
                return _list[name];
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        #region IEnumerable<CodeFile> Members

        /// <summary>
        /// Allows enumeration of the collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<CodeFile> GetEnumerator()
        {
            return _list.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Searches the collection for a CodeFile with the specified name.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool Contains(CodeFile file)
        {
            return _list.ContainsKey(file.Name);
        }

        /// <summary>
        /// Searches the collection for the given file name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool Contains(string name)
        {
            return _list.ContainsKey(name);
        }
    }
}
