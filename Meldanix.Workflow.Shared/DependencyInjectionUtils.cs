using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Registers the classes that mark themselves with <see cref="DependencyInjectedAttribute"/>.
    /// </summary>
    public static class DependencyInjectionUtils
    {
        /// <summary>
        /// Adds every class of the assembly that carries a <see cref="DependencyInjectedAttribute"/>
        /// to the collection: once for each attribute, as that attribute's service type, with its
        /// lifetime. Types that cannot be loaded are skipped.
        /// </summary>
        /// <param name="assembly">assembly whose classes are registered</param>
        /// <param name="coll">collection the registrations are added to</param>
        public static void Register(Assembly assembly, IServiceCollection coll)
        {
            Guard.VerifyArgumentNotNull(assembly, "assembly");
            Guard.VerifyArgumentNotNull(coll, "coll");

            foreach (var type in assembly.GetLoadableTypes())
            {
                foreach (var attribute in type.GetCustomAttributes<DependencyInjectedAttribute>(false))
                {
                    coll.Add(new ServiceDescriptor(attribute.ServiceType, type, attribute.Lifetime));
                }
            }
        }
    }
}
