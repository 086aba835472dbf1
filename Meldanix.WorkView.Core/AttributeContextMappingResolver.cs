/*
 * Resolves a context mapping's value by stepping up the import context's object stack and reading
 * a data address from the object reached. The stack is popped only for the walk and pushed back in
 * a finally block, so resolving leaves the context stack as it found it.
 */
using System;
using System.Collections.Generic;

using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  public class AttributeContextMappingResolver : IAttributeMappingResolver
  {
    /// <summary>
    /// Only "[Parent]" segments are acted on; each pops one entry, and the last entry popped is the
    /// result. For "[Parent]/[Parent]" two entries are popped and the second, one level further up,
    /// is returned. Other segments are skipped, and a "[Parent]" on an empty stack sets the result
    /// to null.
    /// </summary>
    private static ITransientObjectInstance ResolveContextPath(string contextPath, IImportContext context)
    {
      Stack<ITransientObjectInstance> reset = new Stack<ITransientObjectInstance>();
      ITransientObjectInstance retVal = null;
      try
      {
        string[] path = contextPath.Split('/');
        foreach (string segment in path)
        {
          if (segment == "[Parent]")
          {
            if (context.ContextStack.Count > 0)
            {
              reset.Push(context.ContextStack.Pop() as ITransientObjectInstance);
              retVal = reset.Peek();
            }
            else
            {
              retVal = null;
            }
          }
        }
      }
      finally
      {
        // restore the state
        while (reset.Count > 0)
        {
          // Pushing back in reverse pop order returns the entries to their original positions,
          // even if an exception escapes the loop.
          context.ContextStack.Push(reset.Pop());
        }
      }
      return retVal;
    }

    #region IAttributeMappingResolver Members

    public object ResolveValue(Meldanix.ISession session, IAttributeMapping mapping, IImportContext context)
    {
      IAttributeContextMapping ctxMapping = mapping as IAttributeContextMapping;
      object retVal = null;
      // If no object is reached the value stays null, and a data address that does not resolve
      // also yields null.
      ITransientObjectInstance toi = ResolveContextPath(ctxMapping.ContextPath, context);
      if (toi != null)
      {
        AttributeMappingUtility.TryResolveDataAddress(toi, ctxMapping.ValueDataAddress, out retVal);
      }

      return retVal;
    }

    #endregion
  }
}
