/*
 * Workflow work item for a WorkView object: carries class, base class and object IDs, a composite
 * key, the loaded object and its result data, plus the event it runs under and that event's
 * parameter.
 */
using Meldanix.Data.Legacy;
using Meldanix.Workflow;
using System.Collections.Generic;

namespace Meldanix.WorkView
{
    public partial interface IWorkViewWorkItem : IWorkItem, INameLocalized, IPropertyContainer, System.IEquatable<IWorkItem>
    {
        long ID { get; set; }
        long ClassID { get; set; }
        long ActualClassID { get; }
        Dictionary<string, string> Attributes { get; }
        long BaseClassID { get; set; }
        string CompositeKey { get; }
        bool ContextIsEvent { get; set; }
        object EventParameterObject { get; set; }
        EventType ExecutingEvent { get; set; }
        bool IsNewObject { get; set; }
        string NameLocalized { get; }
        IObject Object { get; set; }
        GenericDataObject ResultDataObject { get; }

        bool ContainsKey(object key);
        bool Equals(IWorkItem other);
        bool IsLocked(long rawlocktype);
        /// <summary>
        /// The composite key is set only through this call, together with its GenericDataObject,
        /// since CompositeKey has no setter.
        /// </summary>
        void SetCompositeKeyContext(string compositeKey, GenericDataObject gdo);
    }
}
