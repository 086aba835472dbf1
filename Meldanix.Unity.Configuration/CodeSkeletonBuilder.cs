/*
 * Produces CodeDOM trees for new script projects in C# or VB. GenerateSkeleton builds a namespace
 * with fixed imports, a timestamp comment and one empty public class named from a sanitized
 * identifier. ImplementInterface then adds an interface as a base type of each class in that
 * namespace, plus a stub method for each interface method, fenced in a region. GetCodeProvider and
 * CreateValidIdentifier are static helpers that pick the provider for a language and turn
 * arbitrary text into a legal name.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.RegularExpressions;
using Meldanix.Unity.Common;
using CSCodeProvider = Microsoft.CSharp.CSharpCodeProvider;
using VBCodeProvider = Microsoft.VisualBasic.VBCodeProvider;

namespace Meldanix.Unity.Configuration 
{
    public class CodeSkeletonBuilder : ICodeSkeletonBuilder
    {
        internal CodeSkeletonBuilder() { }


        /// <summary>
        /// The caller owns the returned provider and must dispose it; only C# and VB are mapped.
        /// </summary>
        public static CodeDomProvider GetCodeProvider(ScriptLanguage language)
        {
            switch (language)
            {
                case ScriptLanguage.CSharp:
#pragma warning disable CA2000 // Dispose objects before losing scope.  This method returns the object needing to be disposed.
                    return new CSCodeProvider();
                case ScriptLanguage.VBNet:
                    return new VBCodeProvider();
#pragma warning restore CA2000
                default:
                    // CreateValidIdentifier calls through this result without a null check, so it
                    // requires one of the two mapped languages.
                    return null;
            }
        }

        public virtual CodeSkeleton GenerateSkeleton(string name, ScriptLanguage language, string description, bool isLibrary)
        {
            // The resource string is later passed to string.Format with DateTime.Now as its only
            // argument.
            CodeNamespace generated_namespace = createCodeNamespace(name, language, description, Meldanix.Unity.Common.Properties.Resources.STR_SKELETON_GENERATED_ON, isLibrary);
            return new CodeSkeleton(name, language, generated_namespace);
        }

        public void ImplementInterface(ref CodeSkeleton skeleton, string interfaceName)
        {
            CodeNamespace generated_namespace = skeleton.Namespace;

            foreach (CodeTypeDeclaration classType in generated_namespace.Types)
            {
                // The foreach variable cannot be passed by ref, so it is copied first; since
                // CodeTypeDeclaration is a reference type, implement still changes the class that
                // sits in the namespace.
                CodeTypeDeclaration tmp = classType;
                implement(ref tmp, interfaceName);
            }
        }



        /// <summary>
        /// Filters the provided name down to just valid characters for CodeDOM identifiers and
        /// then uses the code provider to produce something useful.
        /// <seealso cref="CodeDomProvider"/>
        /// </summary>
        public static string CreateValidIdentifier(string identifier, ScriptLanguage language)
        {
            // Example: "3D Viewer!" loses the space and "!" to the \W filter, becomes "3DViewer",
            // and the leading-digit check then makes it "_3DViewer". If nothing survives the
            // filter, the string is empty and Char.IsDigit at index 0 throws
            // ArgumentOutOfRangeException.
            string identifierClean = string.Empty;
            using (CodeDomProvider cdp = GetCodeProvider(language))
            {
                // remove any special characters
                identifierClean = cdp.CreateValidIdentifier(Regex.Replace(identifier, @"[\W]", string.Empty));
            }

            // For namespace names which are uniquely numeric the solution to generate a compiling project is to prepend the namespace with an invalid identifier character.
            // It is also required that all files within the project and any compiler directives need to correctly reference this namespace ex. "_042565" instead of "042565"
            if (Char.IsDigit(identifierClean, 0))
                identifierClean = "_" + identifierClean;

            return identifierClean;
        }
        


        #region helper methods
        private CodeNamespace createCodeNamespace(string name, ScriptLanguage language, string description, string comments, bool isLibrary)
        {
            string identifier = CreateValidIdentifier(name, language);
            string[] importDeclarations = new string[] { "System", "System.Text", "Meldanix.Unity", "Meldanix.Unity.CodeAnalysis" };
            // Example: name "Orders" with isLibrary true gives namespace OrdersLibrary and class
            // Orders; without isLibrary both are named Orders.
            CodeNamespace generated_namespace = GenerateNameSpace(isLibrary ? identifier + "Library" : identifier, new string[] { string.Format(comments, DateTime.Now) }, importDeclarations);
            
            if(isLibrary) //add comment explaining the change in the name since the namespace name clashes with the class name.
            {
                string adaptedNamespaceNameComment = "NOTE: Namespace name has been changed to avoid VB.NET import errors when the namespace and class have the same name.";
                generated_namespace.Comments.Add(new CodeCommentStatement(adaptedNamespaceNameComment, false));
            }

            // Generate all the classes in the namespace
            CodeTypeDeclaration class_declaration = generateBaseClass(identifier);
            class_declaration.Comments.Add(new CodeCommentStatement("<summary>", true));
            if (string.IsNullOrEmpty(description))
            {
                // With no description the summary repeats the raw name, not the sanitized
                // identifier.
                class_declaration.Comments.Add(new CodeCommentStatement(name, true));
            }
            else
            {
                class_declaration.Comments.Add(new CodeCommentStatement(description, true));
            }
            class_declaration.Comments.Add(new CodeCommentStatement("</summary>", true));
            generated_namespace.Types.Add(class_declaration);
            class_declaration = null;

            return generated_namespace;
        }

        private CodeNamespace GenerateNameSpace(string name, string[] comments, string[] importDeclarations)
        {
            // Imports keep the order of importDeclarations, and each comment is added as a plain,
            // non-documentation comment.
            CodeNamespace generated_namespace = new CodeNamespace(name);
            foreach (string importDecl in importDeclarations)
            {
                generated_namespace.Imports.Add(new CodeNamespaceImport(importDecl));
            }

            foreach (string comment in comments)
            {
                generated_namespace.Comments.Add(new CodeCommentStatement(comment));
            }
            return generated_namespace;
        }

        private CodeTypeDeclaration generateBaseClass(string name)
        {
            CodeTypeDeclaration base_class = new CodeTypeDeclaration(name)
            {
                IsClass = true,
                Attributes = MemberAttributes.Public,
            };
            
            return base_class;
        }

        #region Implmentation
        private CodeMemberMethod generateInterfaceMethod(MethodInfo methodInfo, Type interfaceType, string interfaceComment)
        {
            CodeMemberMethod cmm_method = new CodeMemberMethod();
            cmm_method.Name = methodInfo.Name;
            // ImplementationTypes names the interface the method implements, which the VB
            // generator needs to emit an Implements clause; Public with Final gives a public,
            // non-overridable method.
            cmm_method.ImplementationTypes.Add(interfaceType.Name);
            
            // Add Method Visibility.
            cmm_method.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            
            // Set Return Type.
            cmm_method.ReturnType = new CodeTypeReference(methodInfo.ReturnType);
            
            cmm_method.Comments.Add(new CodeCommentStatement("<summary>", true));
            // interfaceComment must carry a {0} placeholder, which receives a cref to
            // Interface.Method.
            cmm_method.Comments.Add(new CodeCommentStatement(string.Format(interfaceComment, "<see cref=\"" + interfaceType.Name + "." + methodInfo.Name + "\" />."), true));
            cmm_method.Comments.Add(new CodeCommentStatement("<seealso cref=\"" + interfaceType.Name + "\" />", true));
            cmm_method.Comments.Add(new CodeCommentStatement("</summary>", true));

            // Add total param list.
            foreach (ParameterInfo paramInfo in methodInfo.GetParameters())
            {
                // Each parameter keeps its type and name and gets an empty param doc tag, in
                // declaration order.
                cmm_method.Parameters.Add(new CodeParameterDeclarationExpression(paramInfo.ParameterType, paramInfo.Name));
                cmm_method.Comments.Add(new CodeCommentStatement("<param name=\"" + paramInfo.Name + "\"></param>", true));
            }

            // Add default comment.
            cmm_method.Statements.Add(new CodeCommentStatement("Add Code Here"));

            return cmm_method;
        }

        private void DecorateMethodWithRegions(ref CodeMemberMethod method, string regionName, bool startDirective, bool endDirective)
        {
            // Check for StartDirective.
            if (startDirective)
            {
                // Regions are only opened and closed by these flags, so correct nesting depends on
                // the caller marking exactly the first and last method.
                method.StartDirectives.Add(new CodeRegionDirective(CodeRegionMode.Start, regionName));
            }
            
            // Check for EndDirective.
            if (endDirective)
            {
                method.EndDirectives.Add(new CodeRegionDirective(CodeRegionMode.End, regionName));
            }
        }

        private void implement(ref CodeTypeDeclaration classType, string interfaceName)
        {
            // Create Type and add it to class declaration.
            Type interfaceType = Type.GetType(interfaceName);
            // Type.GetType returns null for a name it cannot resolve, and nothing here checks for
            // that. interfaceName must therefore resolve, normally as an assembly-qualified name
            // unless the type lives in this assembly or mscorlib.
            classType.BaseTypes.Add(interfaceType);

            // Add methods to class declaration.  Need to decorate with regions.
            MethodInfo[] interfaceMethods = interfaceType.GetMethods();
            // GetMethods on an interface returns only its own methods, not those of interfaces it
            // extends, and property or event accessors appear among them as methods such as
            // get_Name.
            int methodListLowerBound = interfaceMethods.GetLowerBound(0);
            int methodListUpperBound = interfaceMethods.GetUpperBound(0);
            // Example: three methods give indices 0 to 2, so method 0 opens the region and method
            // 2 closes it. A single method gets both, and an empty interface adds only the base
            // type with no region.
            for (int i = methodListLowerBound; i <= methodListUpperBound; i++)
            {
                CodeMemberMethod tmp_method = generateInterfaceMethod(interfaceMethods[i], interfaceType, Meldanix.Unity.Common.Properties.Resources.STR_IMPLEMENTATION_OF_COMMENT);
                DecorateMethodWithRegions(ref tmp_method, interfaceType.Name, (i == methodListLowerBound), (i == methodListUpperBound));
                classType.Members.Add(tmp_method);
                tmp_method = null;
            }
            interfaceMethods = null;
            interfaceType = null;
        }
        #endregion

        #endregion
    }
}
