using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The pending steps of a manual batch process, newest on top: Undo reverts the newest,
    /// CommitChanges applies them all and empties the stack.
    /// </summary>
    public class ProgressStack<T> : IDisposable where T : ProgressItem
    {
        protected Stack<T> _stack = new Stack<T>();
        private readonly bool _preventUndo;

        /// <param name="preventUndo">When true, Undo reverts nothing (the scan queue blocks undo).</param>
        public ProgressStack(bool preventUndo)
        {
            _preventUndo = preventUndo;
        }

        public int Count
        {
            get { return _stack.Count; }
        }

        public void Push(T item)
        {
            _stack.Push(item);
        }

        public T Pop()
        {
            return _stack.Pop();
        }

        /// <summary>
        /// The pending steps, newest first.
        /// </summary>
        public List<T> ToList()
        {
            return _stack.ToList();
        }

        /// <summary>
        /// Reverts and removes the newest step; null when there is none or undo is blocked.
        /// </summary>
        public T Undo()
        {
            if (_preventUndo || _stack.Count == 0)
            {
                return null;
            }

            T item = _stack.Pop();
            item.Undo();
            return item;
        }

        /// <summary>
        /// Applies every pending step, oldest first, and empties the stack.
        /// </summary>
        public virtual void CommitChanges()
        {
            List<T> items = _stack.Reverse().ToList();
            _stack.Clear();
            foreach (T item in items)
            {
                item.CommitChanges();
            }
        }

        public void Dispose()
        {
            _stack.Clear();
        }
    }
}
