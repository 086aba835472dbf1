/*
 * Typed view over a task configuration for the is-child-work-item rule, exposing one boolean
 * setting through a registered property.
 */
using System;

using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsChildWorkItem
{
    public class IsChildWorkItemConfiguration : TaskConfigurationBase
    {
        public IsChildWorkItemConfiguration( Meldanix.Workflow.Tasks.ITaskConfiguration configuration )
            : base( configuration )
        {

        }


        public bool UseParentItemForTasks
        {
            // Both accessors go through GetValue and SetValue with the registered property; the
            // getter casts to bool, relying on the Boolean type registered below.
            get { return ( bool ) GetValue( UseParentItemForTasksProperty ); }
            set { SetValue( UseParentItemForTasksProperty, value ); }
        }
        

        /// <summary>
        /// Registered under the name "UseParentItemForTasks" as a Boolean owned by this class, with
        /// false as its default.
        /// </summary>
        public static readonly TaskConfigurationProperty UseParentItemForTasksProperty = TaskConfigurationProperty.Register( "UseParentItemForTasks",
                                                                                                                            typeof( System.Boolean ),
                                                                                                                            typeof( IsChildWorkItemConfiguration ),
                                                                                                                            false );

    }
}
