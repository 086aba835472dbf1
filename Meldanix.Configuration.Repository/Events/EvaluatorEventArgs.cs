/*
 * Event data pairing a status step with an evaluator, both stored at construction and exposed
 * read-only.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class EvaluatorEventArgs : EventArgs
    {
        #region Instance Fields

        private StatusStep _statusStep;
        private Evaluator _evaluator;

        #endregion

        /// <summary>
        /// No argument is validated, so either value may reach handlers as null.
        /// </summary>
        public EvaluatorEventArgs(StatusStep statusStep, Evaluator evaluator)
        {
            _statusStep = statusStep;
            _evaluator = evaluator;
        }

        public StatusStep StatusStep
        {
            get
            {
                return _statusStep;
            }
        }

        public Evaluator Evaluator
        {
            get
            {
                return _evaluator;
            }
        }
    }
}
