/*
 * Event arguments that carry one removed reference of any type, fixed when the arguments are
 * constructed.
 */
using System;

namespace Meldanix.Common.Forms
{
    public class ReferenceRemovedEventArgs<T> : EventArgs
    {
        public ReferenceRemovedEventArgs(T reference)
        {
            Reference = reference;
        }

        /// <summary>The reference that was removed.</summary>
        public T Reference { get; }
    }
}
