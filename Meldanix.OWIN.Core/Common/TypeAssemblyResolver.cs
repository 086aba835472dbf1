using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web.Http.Dispatcher;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Restricts controller discovery to the assembly of the given type, so controllers with the same name in other assemblies do not collide.
    /// </summary>
    public class TypeAssemblyResolver : IAssembliesResolver
    {
        private readonly Assembly _assembly;

        public TypeAssemblyResolver(Type assemblyType)
        {
            if (assemblyType == null)
            {
                throw new ArgumentNullException(nameof(assemblyType));
            }

            // Only this type's assembly is searched; controllers elsewhere are not found.
            _assembly = assemblyType.Assembly;
        }

        public ICollection<Assembly> GetAssemblies()
        {
            return new List<Assembly> { _assembly };
        }
    }
}
