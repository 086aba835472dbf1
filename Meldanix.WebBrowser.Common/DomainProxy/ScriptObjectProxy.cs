/*
 * Exposes a .NET object to a page. It reflects the object's public instance methods and generates
 * JavaScript that defines a class with one prototype function per method, then assigns an instance
 * to window under a generated object name. Each JavaScript function passes the object name, method
 * name and arguments to MethodCalled on the window-level communication object. That call returns
 * here through CallMethodOnScriptObject, which finds the method by name and invokes it with
 * reflection. The script is rebuilt whenever a different communication object name is requested.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common.DomainProxy
{
  internal class ScriptObjectProxy<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy>
    where TRemoteWebBrowserInternal : RemoteWebBrowserInternalBase<TRemoteWebBrowserInternal, TRemoteWebBrowserInternalProxy>
    where TRemoteWebBrowserInternalProxy : RemoteWebBrowserInternalProxyBase<TRemoteWebBrowserInternalProxy, TRemoteWebBrowserInternal>
  {
    protected object? _scriptObject;
    protected string _communicationObjectName;
    protected Type? _scriptObjectType;    
    protected MethodInfo[]? _methods;
    protected string _javaScriptObjectName;
    protected string _javaScriptClassName;
    protected string _javaScriptText = "";

    public ScriptObjectProxy(object scriptObject, string communicationObjectName)
    {
      _scriptObject = scriptObject;
      _communicationObjectName = communicationObjectName;
      _scriptObjectType = _scriptObject.GetType();
      // Type.GetMethods with these flags includes inherited public instance methods, such as those
      // of object, so they also become prototype functions.
      _methods = _scriptObjectType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
      _javaScriptObjectName = WebBrowserUtils.GenerateUniqueJavaScriptObjectName();
      _javaScriptClassName = WebBrowserUtils.GenerateUniqueJavaScriptObjectName();
      InitializeJavaScript();
    }

    public string JavaScriptObjectName => _javaScriptObjectName;

    private void InitializeJavaScript()
    {
      var sb = new StringBuilder(512);
      sb.Append("(function(window){");
      sb.Append($"var {_javaScriptClassName} = function(){{}};");
      foreach (var method in _methods!)
      {
        WritePrototypeMethod(sb, method, _communicationObjectName, _javaScriptClassName, _javaScriptObjectName);
      }
      sb.Append($"window.{_javaScriptObjectName} = new {_javaScriptClassName}();");
      sb.Append("})(window);");
      _javaScriptText = sb.ToString();
    }

    public string GetJavaScriptToInjectForScriptObject(string communicationObjectName)
    {      
      // Switching between the async and the sync communication object rewrites every forwarding
      // call. For that reason the cached script is regenerated rather than reused.
      if (_communicationObjectName != communicationObjectName)
      {
        _communicationObjectName = communicationObjectName;
        InitializeJavaScript();
      }
      return _javaScriptText;
    }
    
    public object CallMethodOnScriptObject(string methodName, params object[] parameters)
    {
      // Methods are matched by name only. When overloads share a name, the last one in the
      // reflected array is invoked, and the parameters are not compared with its signature.
      var method = _methods!.Last(m => m.Name == methodName);
      return method.Invoke(_scriptObject, parameters);
    }

    private static void WritePrototypeMethod(StringBuilder sb, MethodInfo method, string communicationObjectName,
                                               string javaScriptClassName, string javaScriptObjectName)
    {
      WritePrototypeHeader(sb, method, javaScriptClassName);
      sb.Append("{");
      WritePrototypeBody(sb, method, communicationObjectName, javaScriptObjectName);
      sb.Append("};");
    }

    private static void WritePrototypeHeader(StringBuilder sb, MethodInfo method, string javaScriptClassName)
    {
      // Example: for a class named C and a method Add(int a, int b), this writes "C.prototype.Add
      // = function (a,b)". Overloads each write the same member, so in JavaScript the one written
      // last is kept.
      sb.Append(javaScriptClassName + ".prototype." + method.Name + " = function (");
      var first = true;
      foreach (var parameter in method.GetParameters())
      {
        if (!first)
        {
          sb.Append(",");
        }
        sb.Append(parameter.Name);
        if (first)
        {
          first = false;
        }
      }
      sb.Append(")");
    }

    private static void WritePrototypeBody(StringBuilder sb, MethodInfo method, string communicationObjectName, string javaScriptObjectName)
    {
      // Example continued: with communication name X and object name O, the body is "return
      // window.X.MethodCalled('O','Add',a,b);".
      sb.Append($"return window.{communicationObjectName}.MethodCalled('{javaScriptObjectName}','{method.Name}'");
      foreach (var parameter in method.GetParameters())
      {
        sb.Append(",");
        sb.Append(parameter.Name);
      }
      sb.Append(");");
    }
  }
}
