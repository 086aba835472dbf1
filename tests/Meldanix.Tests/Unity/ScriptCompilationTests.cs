/*
 * Checks two paths of script compilation. The first builds import details for project 7 from one
 * source with a type error plus a reference to the Unity API assembly. It then runs Compiler and
 * expects failure, no assembly and a single error, CS0029. The second uses a RemoteCompiler's
 * compiler services directly: it compiles the workflow script cleanly against the core library and
 * the Unity API. It then calls the non-public performCodeAnalysis with the same source,
 * compilation and trees, and expects exactly one warning, OB2007.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteLor;
using Meldanix.Core.Unity;
using Meldanix.Unity.Common;
using Meldanix.Unity.Common.Compilation;
using Meldanix.Unity.Common.Compilation.CompilerServices;
using Xunit;

namespace Meldanix.Tests.Unity
{
    /// <summary>
    /// Unity script compilation: the configuration service's Compiler, which compiles a project
    /// with Roslyn in an AppDomain of its own, and the code analysis its RemoteCompiler runs over a
    /// script that compiled. (A successful compile also writes a Windows PDB, which Roslyn cannot
    /// write on this platform.)
    /// </summary>
    public class ScriptCompilationTests
    {
        /// <summary>
        /// A minimal workflow script whose handler is async void; it compiles without errors, and
        /// its closing "{ } }" is the text the first test replaces.
        /// </summary>
        private const string WorkflowScript =
            "public class Route : Meldanix.Unity.IWorkflowScript {" +
            " public async void OnWorkflowScriptExecute(Meldanix.Unity.Application app, Meldanix.Unity.Workflow.WorkflowEventArgs args) { } }";

        [Fact]
        public void AnImportedProjectWithASourceErrorFailsToCompileWithThatError()
        {
            var details = new ImportCompilationDetails(null,
                new unityprojectinfo { unityprojectnum = 7, projectlanguage = (long)ScriptLanguage.CSharp }, 3);
            // Replacing the empty body inserts int x = "text";, a string assigned to an int, which
            // the C# compiler reports as CS0029.
            details.AppendSourceText(WorkflowScript.Replace("{ } }", "{ int x = \"text\"; } }"));
            // The Unity API, as a platform assembly row names it.
            details.AddReference(new unityassemblyinfo
            {
                unityassemblynum = 1,
                assemblytype = (long)AssemblyType.PlatformAssembly,
                assemblyfullname = typeof(Meldanix.Unity.IUnityEvent).Assembly.FullName
            }, new List<unityassemblydata>());

            // The using block disposes the compiler even when an assertion fails.
            using (var compiler = new Compiler(null, details))
            {
                Assert.False(compiler.Execute());
                Assert.Null(compiler.Results.Assembly);
                // Warnings may appear; exactly one error must remain, so any further error fails
                // the test.
                var error = Assert.Single(compiler.Results.Errors.Cast<CompilerError>(), e => !e.IsWarning);
                Assert.Equal("CS0029", error.ErrorNumber);
            }
        }

        [Fact]
        public void CodeAnalysisWarnsOfAnAsyncEventHandler()
        {
            using (var remote = new RemoteCompiler())
            {
                // Reached through a non-public property, so the compilation below uses the same
                // services as the remote compiler.
                var factory = (ICompilerServicesFactory)typeof(RemoteCompiler)
                    .GetProperty("CompilerServicesFactory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(remote);
                var services = factory.GetCompilerServices(ScriptLanguage.CSharp);
                var trees = services.GenerateSyntaxTrees(new[] { WorkflowScript });
                // Only the core library and the Unity API are referenced, which is enough for the
                // script's types.
                var compilation = services.CreateCompilation("Script", trees,
                    services.GetReferenceMetadataFromPaths(new[] { typeof(object).Assembly.Location, typeof(Meldanix.Unity.IUnityEvent).Assembly.Location }),
                    services.CreateCompilationOptions());
                // Makes sure the analysis below sees error-free code, so the single issue it
                // reports comes from analysis and not from compilation.
                Assert.Empty(services.GetCompilationIssues(compilation).Errors);

                var issues = (CompilerErrorCollection)typeof(RemoteCompiler)
                    .GetMethod("performCodeAnalysis", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(remote, new object[] { ScriptLanguage.CSharp, new[] { WorkflowScript }, compilation, trees });

                var issue = Assert.Single(issues.Cast<CompilerError>());
                Assert.Equal("OB2007", issue.ErrorNumber);
                Assert.True(issue.IsWarning);
            }
        }
    }
}
