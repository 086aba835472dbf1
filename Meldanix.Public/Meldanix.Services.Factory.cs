using System;
using System.Reflection;
using System.Collections;
using System.Globalization;
using Meldanix.Public;

namespace Meldanix.Public {
	/// <summary>
	/// Creates objects through IFactory instances, keyed by assembly. They are loaded once from
	/// this assembly and from the Services and Logging assemblies.
	/// </summary>
	public sealed class Factory {

		#region Fields and constructors

		#region _factoriesLoaded
		/// <summary>
		/// Field used to determine if any of the factories have been
		/// loaded.
		/// </summary>
		private static bool _factoriesLoaded = false;
		#endregion

		#region _factories
		/// <summary>
		/// Field to hold all of the loaded factories.
		/// </summary>
		private static Hashtable _factories = null;
		#endregion


		#region constructors

		#region Factory
		/// <summary>
		/// Default constructor made private to prevent creation
		/// of this class.
		/// </summary>
		private Factory() {
		} // (constructor)
		#endregion


		#region (static constructor)
		/// <summary>
		/// Static constructor to initialize our private static data.
		/// </summary>
		static Factory() {
			_factories = new Hashtable();
		} // (static constructor)

		#endregion

		#endregion

		#endregion


		#region private static methods

		#region LoadFactories

		/// <summary>
		/// Method to load all of the various Meldanix factories.
		/// </summary>
		private static void LoadFactories() {
			// Double-checked lock. The flag is set only after all three loads, so other threads
			// wait on the lock until the table is complete. Loading runs once per process, and a
			// failed load is not retried.
			if (!_factoriesLoaded) {
				lock(_factories) {
					if (!_factoriesLoaded) {
						LoadFactory(Assembly.GetExecutingAssembly(), "Meldanix.Types.Factory");
						LoadFactory("Meldanix.Services", "Meldanix.Services.Factory");
						LoadFactory("Meldanix.Logging", "Meldanix.Logging.Factory");
						_factoriesLoaded = true;
					}
				}
			}
		} // LoadFactories

		#endregion

		#region LoadFactory

		/// <summary>
		/// Method to load a factory given a factory class name and the
		/// assembly (dll).
		/// </summary>
		/// <param name="assemblyName">
		/// Name of the assembly (dll) the factory class resides in.
		/// </param>
		/// <param name="factoryClass">
		/// Name of the factory class name.
		/// </param>
		private static void LoadFactory(string assemblyName, string factoryClass) {
			try {
				// A missing assembly is ignored, which leaves no entry for it.
				LoadFactory(Assembly.Load(new AssemblyName() { Name = assemblyName, CultureInfo=CultureInfo.InvariantCulture}), 
					factoryClass);
			} catch { // Squelch any errors.  Don't care about client-side assemblies (dll)
			}
		} // LoadFactory (overloaded)

		#endregion

		#region LoadFactory (overloaded)

		/// <summary>
		/// Method to load a factory given an assembly and the name of
		/// the factory class to instantiate from it.
		/// </summary>
		/// <param name="asm">The loaded assembly to use to create the 
		/// instance of the factory.</param>
		/// <param name="factoryClass">
		/// Name of the factory class name.
		/// </param>
		private static void LoadFactory(Assembly asm, string factoryClass) {
			try {
				// If the class is missing or is not an IFactory, null is stored for that assembly,
				// unless one was loaded for it before. Every part is built into one assembly, so
				// its factories are chained there.
				IFactory factory = asm.CreateInstance(factoryClass) as IFactory;
				IFactory loaded = _factories[asm] as IFactory;
				_factories[asm] = loaded == null || factory == null ? factory ?? loaded : new FactoryChain(loaded, factory);
			} catch { // Squelch any errors.  
			}
		} // (overloaded) LoadFactory
		#endregion

		#endregion

		#region FactoryChain
		/// <summary>
		/// The factories of one assembly: the first that creates the type answers.
		/// </summary>
		private sealed class FactoryChain : IFactory {
			private readonly IFactory _first;
			private readonly IFactory _second;

			public FactoryChain(IFactory first, IFactory second) {
				_first = first;
				_second = second;
			}

			public object CreateObject(Type type) {
				try {
					return _first.CreateObject(type);
				} catch {
					return _second.CreateObject(type);
				}
			}
		}
		#endregion

		#region public static methods

		#region CreateObject
		/// <summary>
		/// Method to create an instance of any of the Meldanix Services dll classes.
		/// </summary>
		/// <param name="type">
		/// The type of class to instantiate and return to the caller of the
		/// method.
		/// </param>
		/// <returns>
		/// An instance of the object whose type is "type".  The instance is cast
		/// to an object type.  The caller is then expected to cast the instance
		/// to the necessary type for proper use.
		/// </returns>
		/// <exception cref="InvalidOperationException">
		/// If the factory is not found for the specified type, this exception
		/// is thrown.
		/// </exception>
		public static object CreateObject(Type type) {
			LoadFactories();

			// Lookup is by the type's assembly, so only types defined in one of the loaded
			// assemblies can be created. Any other type, or a null entry, gives
			// InvalidOperationException.
			IFactory factory = (IFactory)_factories[type.Assembly];
			if (factory == null) {
				throw new InvalidOperationException(string.Format
					("Factory for type {0} not Found.  Check dlls", type));
			}
			object result = factory.CreateObject(type);
			return result;
		} // CreateObject
		#endregion

		#endregion
	} // class Factory
} // (namespace) Meldanix.Public
