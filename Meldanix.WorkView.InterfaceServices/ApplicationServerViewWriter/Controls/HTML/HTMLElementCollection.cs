/*
 * An ordered list of child elements that stamps each added child with the owning element as Parent
 * and with the owner's page. HTMLElement builds the non-generic form with itself as owner, so a
 * child added through AddChild can resolve its page by walking up through its parents.
 */
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLElementCollection<T> : IEnumerable<T> where T : IHtmlElement
    {
        private List<T> _controls;
        public HTMLElement Owner { get; internal set; }
        /// <summary>
        /// Null when there is no owner; otherwise whatever the owner resolves, which may itself be
        /// null until a page is set higher up.
        /// </summary>
        public IHtmlPage Page
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.Page;
                }

                return null;
            }
        }
        public int Count => _controls.Count;

        public HTMLElementCollection(HTMLElement parent)
        {
            Owner = parent;
            _controls = new List<T>();
        }
        /// <summary>
        /// Returns the interface type rather than T; an out-of-range index throws from the
        /// underlying List.
        /// </summary>
        public IHtmlElement this[int index]
        {
            get
            {
                return _controls[index];
            }
        }
        public void Add(T control)
        {
            // Parent and Page are assigned before the child is stored, so the child already points
            // at its owner by the time it is enumerated for rendering.
            control.Page = Page;
            control.Parent = Owner;

            _controls.Add(control);
        }
        public void AddRange(IEnumerable<T> controls)
        {
            foreach (T control in controls)
            {
                control.Page = Page;
                control.Parent = Owner;

                _controls.Add(control);
            }
        }
        public void Remove(T control)
        {
            control.Page = Page;
            control.Parent = Owner;

            _controls.Remove(control);
        }
        public int IndexOf(T item)
        {
            return _controls.IndexOf(item);
        }
        public void Clear()
        {
            _controls.Clear();
        }
        public IEnumerator<T> GetEnumerator()
        {
            return _controls.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)this.GetEnumerator();
        }
    }

    public class HTMLElementCollection : HTMLElementCollection<IHtmlElement>
    {
        public HTMLElementCollection(HTMLElement parent) : base(parent)
        {
        }
    }
}
