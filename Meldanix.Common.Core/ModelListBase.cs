using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A list of models that can be handed on as the <see cref="ElementList"/> of their backing
    /// elements.
    /// </summary>
    public class ModelListBase<T> : List<T>
    {
        public ModelListBase()
        {
        }

        public ModelListBase(IEnumerable<T> models)
            : base(models ?? Enumerable.Empty<T>())
        {
        }

        /// <summary>
        /// Models of the elements of the list; T is made from each element with its element
        /// constructor.
        /// </summary>
        public ModelListBase(ElementList elements)
        {
            if (elements != null)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    Add((T)Activator.CreateInstance(typeof(T), elements[i]));
                }
            }
        }

        public ElementList BackingElementList
        {
            get { return GetBackingElementList("e"); }
        }

        /// <summary>
        /// A new element list of the given collection type holding the backing element of each model.
        /// </summary>
        public ElementList GetBackingElementList(string collectionType)
        {
            var list = new ElementList(collectionType);
            foreach (T model in this)
            {
                var modelBase = model as ModelBase;
                if (modelBase != null)
                {
                    list.Add(modelBase.BackingElement);
                }
            }
            return list;
        }

        /// <summary>
        /// A scope for many changes at once. The list raises no change notifications, so the scope
        /// has nothing to hold back.
        /// </summary>
        public IDisposable PerformBulkModifications()
        {
            return new BulkModificationScope();
        }

        private sealed class BulkModificationScope : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
