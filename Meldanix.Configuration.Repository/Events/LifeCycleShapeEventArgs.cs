/*
 * Event data linking a lifecycle with a shape. Unlike most event data here, both properties have
 * public setters, so handlers may replace either value.
 */
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class LifeCycleShapeEventArgs : EventArgs
    {
        public LifeCycleShapeEventArgs(WFLifeCycle lifeCycle, LifeCycleShapeBase shape)
        {
            this.LifeCycle = lifeCycle;
            this.Shape = shape;
        }

        public WFLifeCycle LifeCycle { get; set; }

        public LifeCycleShapeBase Shape { get; set; }
    }
}
