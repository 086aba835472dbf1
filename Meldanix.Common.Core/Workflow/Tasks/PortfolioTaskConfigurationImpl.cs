/*
 * Holds the settings by which a task finds the portfolio items related to its work item, and
 * reports each effective change through a pair of events. Every property setter goes through
 * SetField, which raises BeforeChanged, stores the value and then raises Changed, and does none of
 * these when the new value equals the stored one; Clone copies the fields without raising any
 * event.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The related portfolio configuration of a task, as read from the task's database row.
    /// </summary>
    public class PortfolioTaskConfigurationImpl : IPortfolioTaskConfiguration
    {
        private RelatedPortfolioConfigurationType _relatedType;
        private ItemID _portfolioTypeID;
        private ItemID _portfolioRelationID;
        private IPortfolioRelation _adHocPortfolioRelation;
        private bool _lockRelated;

        public event EventHandler BeforeChanged;

        public event EventHandler Changed;

        public RelatedTaskConfigurationType RelatedTaskConfigurationType => RelatedTaskConfigurationType.Portfolios;

        public RelatedPortfolioConfigurationType RelatedType
        {
            get => _relatedType;
            set => SetField(ref _relatedType, value);
        }

        public ItemID PortfolioTypeID
        {
            get => _portfolioTypeID;
            set => SetField(ref _portfolioTypeID, value);
        }

        public ItemID PortfolioRelationID
        {
            get => _portfolioRelationID;
            set => SetField(ref _portfolioRelationID, value);
        }

        public IPortfolioRelation AdHocPortfolioRelation
        {
            get => _adHocPortfolioRelation;
            set => SetField(ref _adHocPortfolioRelation, value);
        }

        public bool LockRelated
        {
            get => _lockRelated;
            set => SetField(ref _lockRelated, value);
        }

        public IRelatedTaskConfiguration Clone()
        {
            // Clone sets the fields directly in the object initializer, bypassing SetField, so no
            // events fire and the copy starts with no subscribers; the copy refers to the same ad
            // hoc relation object as the source.
            return new PortfolioTaskConfigurationImpl
            {
                _relatedType = _relatedType,
                _portfolioTypeID = _portfolioTypeID,
                _portfolioRelationID = _portfolioRelationID,
                _adHocPortfolioRelation = _adHocPortfolioRelation,
                _lockRelated = _lockRelated,
            };
        }

        private void SetField<T>(ref T field, T value)
        {
            // EqualityComparer<T>.Default decides equality, and an equal value returns here, so
            // setting a property to its current value raises neither event.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            // Raised before the store, so handlers still read the old value; Changed runs after it
            // and sees the new one.
            BeforeChanged?.Invoke(this, EventArgs.Empty);
            field = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
