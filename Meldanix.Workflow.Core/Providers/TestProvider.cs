/*
 * Gives tests reflection-based type discovery and factory methods that build concrete workflow
 * objects from raw data objects. Each Create method checks its arguments and casts the data object
 * to the matching record type. It then lets ActivatorUtilities construct the concrete class from
 * the supplied service provider, passing the data source name and record as explicit constructor
 * arguments. GetTypesImplementingInterface relies on the nested ReflectionData, which scans this
 * assembly once on first use and caches a map from each interface to its types.
 */
using Meldanix.Data;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Meldanix.Workflow.Core.Providers
{
  [ExcludeFromUnitTestCodeCoverage("This provider is used only by the unit/integration tests. It is not used in production")]
  internal class TestProvider : ITestProvider
  {
    private readonly IServiceProvider _serviceProvider;
    private readonly TestProvider.ReflectionData _reflectionData = new TestProvider.ReflectionData();

    public TestProvider(IServiceProvider serviceProvider)
    {
      Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
      this._serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Returns the single type listed under Tiface, null when there is none, and throws when more
    /// than one is found.
    /// </summary>
    public Type GetTypesImplementingInterface<Tiface>()
    {
      IEnumerable<Type> source = this._reflectionData.GetTypesImplementingInterface<Tiface>();
      if (source.Count<Type>() > 1)
        throw new Exception(string.Format("Found multiple types implementing interface {0}", typeof (Tiface)));
      return source.FirstOrDefault<Type>();
    }

    public IUserForm CreateUserForm<Tdataobject>(
      IServiceProvider prov,
      string dataSourceName,
      Tdataobject dataObject)
      where Tdataobject : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(prov, nameof(prov));
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
      return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<UserForm>(prov, (object) dataSourceName, (object) ((object) dataObject as FenteLor.wfform));
    }

    public ITaskList CreateTaskList<Tdataobject>(
      IServiceProvider prov,
      string dataSourceName,
      Tdataobject dataObject)
      where Tdataobject : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(prov, nameof(prov));
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
      return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<TaskList>(prov, (object) dataSourceName, (object) ((object) dataObject as FenteLor.tasklist));
    }

    public IAction CreateAction<Tdataobject>(
      IServiceProvider prov,
      string dataSourceName,
      Tdataobject dataObject)
      where Tdataobject : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(prov, nameof(prov));
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
      return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<Action>(prov, (object) dataSourceName, (object) ((object) dataObject as FenteLor.ruletable));
    }

    public IRule CreateRule<Tdataobject>(
      IServiceProvider prov,
      string dataSourceName,
      Tdataobject dataObject)
      where Tdataobject : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(prov, nameof(prov));
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
      return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<Rule>(prov, (object) dataSourceName, (object) ((object) dataObject as FenteLor.ruletable));
    }

    public ILifeCycle CreateLifeCycle<Tdataobject>(
      IServiceProvider prov,
      string dataSourceName,
      Tdataobject dataObject)
      where Tdataobject : DataObject, new()
    {
      Guard.VerifyArgumentNotNull(prov, nameof(prov));
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
      // When the UnityLifeCycle flag is set in the record's flags, a UnityLifeCycle is built;
      // otherwise a LegacyLifeCycle is built. Here dataObject is passed uncast, unlike in the
      // other Create methods.
      if (FlagUtility.IsFlagSet<LifeCycleFlags>(((object) dataObject as FenteLor.lifecycle).flags, LifeCycleFlags.UnityLifeCycle))
        return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<UnityLifeCycle>(prov, (object) dataSourceName, (object) dataObject);
      return Microsoft.Extensions.DependencyInjection.ActivatorUtilities.CreateInstance<LegacyLifeCycle>(prov, (object) dataSourceName, (object) dataObject);
    }

    /// <summary>
    /// Lazily built map from each interface to the types in this assembly that implement it; each
    /// TestProvider instance holds its own copy.
    /// </summary>
    private class ReflectionData
    {
      /// <summary>
      /// Set only after the map is fully filled, so a reader that sees it true can skip the lock.
      /// </summary>
      private bool _initialized;
      private object _lock = new object();
      private readonly Dictionary<Type, List<Type>> _ifaceType2ClassList = new Dictionary<Type, List<Type>>();

      public IEnumerable<Type> GetTypesImplementingInterface<Tiface>()
      {
        this.EnsureInitialized();
        List<Type> objList;
        // An interface with no implementers yields an empty sequence rather than null.
        if (!this._ifaceType2ClassList.TryGetValue(typeof (Tiface), out objList))
          return Enumerable.Empty<Type>();
        return (IEnumerable<Type>) objList;
      }

      private void EnsureInitialized()
      {
        // Double-checked initialization: the first test avoids locking once the map exists, and
        // the second, inside the lock, stops a second waiting thread from scanning again.
        if (this._initialized)
          return;
        lock (this._lock)
        {
          if (this._initialized)
            return;
          // Type.GetInterfaces includes inherited interfaces, and interface types report their own
          // base interfaces. So a type is listed under every interface it reaches, and derived
          // interfaces or abstract classes can appear in a list, which counts toward the
          // multiple-types check.
          foreach (Type type in Assembly.GetAssembly(typeof (TestProvider)).GetTypes())
          {
            // TemporaryTaskList is left out of every list.
            if (!(type == typeof (TemporaryTaskList)))
            {
              foreach (Type index in type.GetInterfaces())
              {
                List<Type> objList;
                if (!this._ifaceType2ClassList.TryGetValue(index, out objList))
                {
                  objList = new List<Type>();
                  this._ifaceType2ClassList.Add(index, objList);
                }
                objList.Add(type);
              }
            }
          }
          this._initialized = true;
        }
      }
    }
  }
}
