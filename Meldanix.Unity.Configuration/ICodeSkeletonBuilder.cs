/*
 * Builds a CodeSkeleton and adds interfaces to it; ref lets implementers replace the skeleton.
 */
using System.CodeDom;

namespace Meldanix.Unity.Configuration
{
  public interface ICodeSkeletonBuilder
  {
    CodeSkeleton GenerateSkeleton(string name, Common.ScriptLanguage lang, string description, bool isLibrary);

    void ImplementInterface(ref CodeSkeleton skeleton, string interfaceName);
  }
}
