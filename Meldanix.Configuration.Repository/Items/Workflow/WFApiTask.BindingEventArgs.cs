/*
 * Holds one cached PropertyChangedEventArgs per bound WFApiTask property. Each is built once from
 * a property expression, so the WFApiTask setters can pass a shared instance to
 * SetDataObjectProperty or SetDataObjectFlagsProperty instead of allocating one on every change.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Workflow;
using System.ComponentModel;

namespace Meldanix.Configuration.Repository.Items.Workflow
{
    public partial class WFApiTask
    {
        /// <summary>
        /// Nested inside WFApiTask. Each of the eight static fields is passed by exactly one
        /// property setter there. Each field is built from an expression over the property rather
        /// than from a string literal.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs PortfolioRelationID = PropertyHelper.CreateEventArg<WFApiTask, ItemID>(o => o.PortfolioRelationID);

            public static readonly PropertyChangedEventArgs PropertyBagType = PropertyHelper.CreateEventArg<WFApiTask, Meldanix.Workflow.PropertyBagType>(o => o.PropertyBagType);

            public static readonly PropertyChangedEventArgs CreateNewDocumentTypeID = PropertyHelper.CreateEventArg<WFApiTask, ItemID>(o => o.CreateNewDocumentTypeID);

            public static readonly PropertyChangedEventArgs CreateNewWorkViewApplicationID = PropertyHelper.CreateEventArg<WFApiTask, ItemID>(o => o.CreateNewWorkViewApplicationID);

            public static readonly PropertyChangedEventArgs CreateNewWorkViewClassID = PropertyHelper.CreateEventArg<WFApiTask, ItemID>(o => o.CreateNewWorkViewClassID);

            public static readonly PropertyChangedEventArgs CreateAsInactiveObject = PropertyHelper.CreateEventArg<WFApiTask, bool>(o => o.CreateAsInactiveObject);

            /// <summary>
            /// The IsDisabled setter raises the separate IsDisabledChanged event in WFApiTask in
            /// addition to the notification built from this field.
            /// </summary>
            public static readonly PropertyChangedEventArgs IsDisabled = PropertyHelper.CreateEventArg<WFApiTask, bool>(o => o.IsDisabled);

            public static readonly PropertyChangedEventArgs LogExecution = PropertyHelper.CreateEventArg<WFApiTask, bool>(o => o.LogExecution);
        }
    }
}
