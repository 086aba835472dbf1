/*
 * Builds the drawing data for one lifecycle's diagram. Shapes are loaded once for each layout
 * object, while queue and transition elements are rebuilt on every access from the lifecycle's
 * cached queue list. Only transitions not marked hidden are included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    public class LifeCycleGraphicalLayout : ILifeCycleGraphicalLayout
    {
        private Session _session;
        private ILifeCycle _lifeCycle;
        private Lazy<LifeCycleShape[]> _shapeList;

        internal LifeCycleGraphicalLayout(ISession session, ILifeCycle lifeCycle)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lifeCycle);
            // The session is cast to the concrete Session type, so any other ISession
            // implementation throws InvalidCastException here.
            _session = (Session)session;
            _lifeCycle = lifeCycle;
            // The lookup runs on the first read of LifeCycleShapes. Cast<LifeCycleShape> requires
            // every cached shape to be a LifeCycleShape.
            _shapeList = new Lazy<LifeCycleShape[]>(() => LifeCycleShape.GetLifeCycleShapes(session.DataSourceName, lifeCycle.ID).Cast<LifeCycleShape>().ToArray());
        }

        #region Internal Properties

        internal ILifeCycle LifeCycle
        {
            get { return _lifeCycle; }
        }

        internal IEnumerable<LifeCycleShape> LifeCycleShapes
        {
            get { return _shapeList.Value; }
        }

        internal QueueGraphicElementList Queues
        {
            get
            {
                // Each read builds a new list that wraps every queue from GetQueues(), in that
                // order.
                QueueGraphicElementList elementList = new QueueGraphicElementList();
                foreach (IQueue queue in _lifeCycle.GetQueues())
                {
                    QueueGraphicElement element = new QueueGraphicElement(_session, queue);
                    elementList.Add(element);
                }

                return elementList;
            }
        }

        internal TransitionGraphicElementList Transitions
        {
            get
            {
                // Each read builds a new list and walks every queue's transitions, skipping those
                // with Hidden set to true.
                TransitionGraphicElementList transitions = new TransitionGraphicElementList();
                foreach (IQueue queue in _lifeCycle.GetQueues())
                {
                    foreach (Transition transition in queue.Transitions)
                    {
                        if (transition.Hidden == false)
                        {
                            TransitionGraphicElement element = new TransitionGraphicElement(_session, transition);
                            transitions.Add(element);
                        }
                    }
                }

                return transitions;
            }
        }
        #endregion
    }
}
