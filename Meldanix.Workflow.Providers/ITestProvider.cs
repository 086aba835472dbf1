/*
 * Creates core workflow objects (forms, task lists, actions, rules and lifecycles) from a service
 * provider, a data source name and a data row, and looks up a type that implements a given
 * interface.
 */
using System;
using Meldanix.Data;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Providers {
    internal interface ITestProvider {
        Type GetTypesImplementingInterface<T>();
        
        /// <summary>
        /// Every Create method requires a row type with a parameterless constructor and takes the
        /// same three arguments.
        /// </summary>
        IUserForm CreateUserForm<Tdataobject>(IServiceProvider prov, string dataSourceName, Tdataobject dataObject)
            where Tdataobject : DataObject, new();
        ITaskList CreateTaskList<Tdataobject>(IServiceProvider prov, string dataSourceName, Tdataobject dataObject)
            where Tdataobject : DataObject, new();
        IAction CreateAction<Tdataobject>(IServiceProvider prov, string dataSourceName, Tdataobject dataObject)
            where Tdataobject : DataObject, new();
        IRule CreateRule<Tdataobject>(IServiceProvider prov, string dataSourceName, Tdataobject dataObject)
            where Tdataobject : DataObject, new();
        ILifeCycle CreateLifeCycle<Tdataobject>(IServiceProvider prov, string dataSourceName, Tdataobject dataObject)
            where Tdataobject : DataObject, new();
    }
}
