/*
 * Builds, once at construction, a case-insensitive table that maps backslash-separated service
 * paths to the handler methods that HttpRequestRouter looks up and hands to the dispatcher.
 * Initialize loads each handler class by its assembly-qualified name with Type.GetType, which
 * returns null when the type cannot be found. A missing class is logged and only its own group of
 * paths is skipped, so the other groups still register. Some groups list their paths by hand,
 * while the two WorkView groups take every public static method that has a single
 * HttpServiceContext parameter. After construction the table is only read, through
 * GetServiceMethodDefinition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Meldanix.Logging;

namespace Meldanix.Services.Common.Services.Http
{
  public sealed class HttpServiceMethodRegistry : IHttpServiceMethodRegistry
  {
    /// <summary>
    /// Keys compare with InvariantCultureIgnoreCase, so a request for
    /// '~/mediastream/view/HttpServiceHandler.ashx' finds the 'MediaStream\View' entry. Add throws
    /// ArgumentException on a key that already exists, even one that differs only in case, and that
    /// exception escapes the constructor.
    /// </summary>
    private Dictionary<string, HttpServiceMethodDefinition> _serviceMethodsByFullPath =
      new Dictionary<string, HttpServiceMethodDefinition>(StringComparer.InvariantCultureIgnoreCase);

    public HttpServiceMethodRegistry()
    {
      // Registration runs inside the constructor, so the first lookup sees the full table, and a
      // failed Add aborts construction.
      Initialize();
    }

    /// <summary>
    /// Looks up the key the router builds as provider + '\' + method. For
    /// '~/MediaStream/GetTheme/HttpServiceHandler.ashx' that key is 'MediaStream\GetTheme'. Returns
    /// null when no entry exists, and the router turns that into a 404.
    /// </summary>
    public HttpServiceMethodDefinition GetServiceMethodDefinition(string fullPath)
    {
      HttpServiceMethodDefinition method = null;

      // TryGetValue leaves method null on a miss. A null fullPath would throw
      // ArgumentNullException, but the router always passes a built string.
      _serviceMethodsByFullPath.TryGetValue(fullPath, out method);

      return method;
    }

    private void Initialize()
    {

      Type unityFormsServicesType =
        Type.GetType(
          "Meldanix.Canvas.Services.Common.UnityForms.UnityFormsServices, Meldanix.Canvas.Services.Common");

      if (unityFormsServicesType == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load UnityFormsServices services.  Meldanix.Canvas.Services.Common.UnityForms.UnityFormsServices type not found.");
      }
      else
      {
        // GetMethod with a type array matches only a public method whose sole parameter is
        // HttpServiceContext, and returns null otherwise. The Add that follows creates the entry
        // either way.
        MethodInfo getUnityFormResourceMethod = unityFormsServicesType.GetMethod("GetUnityFormResource",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\GetUnityFormResource",
          new HttpServiceMethodDefinition("GetUnityFormResource", getUnityFormResourceMethod));

        // A second path mapped to the same GetUnityFormResource method, so both URLs reach one
        // handler.
        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\Upload\Resource",
          new HttpServiceMethodDefinition("GetUnityFormResource", getUnityFormResourceMethod));


        MethodInfo getSignatureImageMethod = unityFormsServicesType.GetMethod("GetSignatureImage",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\Signature",
          new HttpServiceMethodDefinition("GetSignatureImage", getSignatureImageMethod));

        MethodInfo getThemeMethod = unityFormsServicesType.GetMethod("GetTheme",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\GetTheme",
          new HttpServiceMethodDefinition("GetTheme", getThemeMethod));

        MethodInfo renderFormInstanceMethod = unityFormsServicesType.GetMethod("RenderFormInstance",
          new Type[] { typeof(HttpServiceContext) });

        // This key has a single-segment prefix: '~/UnityForm/Form/HttpServiceHandler.ashx' gives
        // provider 'UnityForm' and method 'Form'.
        _serviceMethodsByFullPath.Add(
          @"UnityForm\Form",
          new HttpServiceMethodDefinition("RenderFormInstance", renderFormInstanceMethod));
      }

      // This group checks its own type, so a null above does not stop these three paths from
      // registering.
      Type unityFormsHttpServices =
        Type.GetType(
          "Meldanix.Core.ServiceHandlers.Core.Forms.UnityFormsHttpServices, Meldanix.Core.ServiceHandlers");
      if (unityFormsHttpServices == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load UnityFormsHttpServices services.  Meldanix.Core.ServiceHandlers.Core.Forms.UnityFormsHttpServices type not found.");
      }
      else
      {
        MethodInfo unityFormsUploadMethod = unityFormsHttpServices.GetMethod("Upload",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\Upload",
          new HttpServiceMethodDefinition("Upload", unityFormsUploadMethod));

        MethodInfo retrieveUploadMethod = unityFormsHttpServices.GetMethod("RetrieveUpload",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\RetrieveUpload",
          new HttpServiceMethodDefinition("RetrieveUpload", retrieveUploadMethod));

        MethodInfo interpretBarcodeMethod = unityFormsHttpServices.GetMethod("InterpretBarcode",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"CANVAS\Core\UnityForm\InterpretBarcode",
          new HttpServiceMethodDefinition("InterpretBarcode", interpretBarcodeMethod));
      }
      // A null here skips just the indexing form path.
      Type batchProcessServiceType = Type.GetType("Meldanix.Canvas.Services.BatchProcessService, Meldanix.Canvas.Services");
      if (batchProcessServiceType == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load BatchProcessService services.  Meldanix.Canvas.Services.BatchProcessService type not found.");
      }
      else
      {
        MethodInfo indexingFormMehtodInfo = batchProcessServiceType.GetMethod("RenderIndexingFormInstance",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"UnityForm\Indexing\Form",
          new HttpServiceMethodDefinition("RenderIndexingFormInstance", indexingFormMehtodInfo));

      }
      // These run after the hand-listed paths. Any key they add that equals an earlier one,
      // ignoring case, makes Add throw.
      InitializeWorkViewServiceMethods();
      InitializeMobileServiceMethods();
      InitializeMediaStreamServiceMethods();
      InitializeWorkViewControllerServiceMethods();
    }

    private void InitializeMediaStreamServiceMethods()
    {
      Type type = Type.GetType("Meldanix.Core.ServiceHandlers.MediaStream.HttpServices, Meldanix.Core.ServiceHandlers");
      if (type == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load MediaStream services.  Meldanix.Core.ServiceHandlers.MediaStream.HttpServices.");
        return;
      }
      
      // Replace turns the slash form into the stored backslash key 'MediaStream\View'. That is the
      // same key the router produces from '~/MediaStream/View/HttpServiceHandler.ashx'.
      string viewMethodPath = "MediaStream/View".Replace("/", @"\");
      MethodInfo viewMethodInfo = type.GetMethod("RenderMediaStreamViewer", new[] { typeof(HttpServiceContext) });
      _serviceMethodsByFullPath.Add(viewMethodPath, new HttpServiceMethodDefinition("RenderMediaStreamViewer", viewMethodInfo));

      string resourceMethodPath = "MediaStream/GetResource".Replace("/", @"\");
      MethodInfo resourceMethodInfo = type.GetMethod("GetMediaStreamResource", new[] { typeof(HttpServiceContext) });
      _serviceMethodsByFullPath.Add(resourceMethodPath, new HttpServiceMethodDefinition("GetMediaStreamResource", resourceMethodInfo));

      string themeMethodPath = "MediaStream/GetTheme".Replace("/", @"\");
      MethodInfo themeMethodInfo = type.GetMethod("GetMediaStreamTheme", new[] { typeof(HttpServiceContext) });
      _serviceMethodsByFullPath.Add(themeMethodPath, new HttpServiceMethodDefinition("GetMediaStreamTheme", themeMethodInfo));

    }

    private void InitializeMobileServiceMethods()
    {
      Type mobileHttpServicesType =
        Type.GetType("Meldanix.Mobile.Services.HttpServices, Meldanix.Core.ServiceHandlers");

      if (mobileHttpServicesType == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load HttpServices services.  Meldanix.Mobile.Services.HttpServices type not found.");
      }
      else
      {
        MethodInfo uploadMethodInfo = mobileHttpServicesType.GetMethod("Upload",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"Meldanix\Mobile\Runtime\Upload",
          new HttpServiceMethodDefinition("Upload", uploadMethodInfo));


        MethodInfo getDocumentMethodInfo = mobileHttpServicesType.GetMethod("GetDocument",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"Meldanix\Mobile\Runtime\GetDocument",
          new HttpServiceMethodDefinition("GetDocument", getDocumentMethodInfo));

        MethodInfo getPageMethodInfo = mobileHttpServicesType.GetMethod("GetPage",
          new Type[] { typeof(HttpServiceContext) });
        _serviceMethodsByFullPath.Add(
          @"Meldanix\Mobile\Runtime\GetPage",
          new HttpServiceMethodDefinition("GetPage", getPageMethodInfo));

        MethodInfo getThumbnailMethodInfo = mobileHttpServicesType.GetMethod("GetThumbnail",
          new Type[] { typeof(HttpServiceContext) });

        _serviceMethodsByFullPath.Add(
          @"Meldanix\Mobile\Runtime\GetThumbnail",
          new HttpServiceMethodDefinition("GetThumbnail", getThumbnailMethodInfo));
      }
    }

    private void InitializeWorkViewServiceMethods()
    {
      Type viewWriterType =
        Type.GetType(
          "Meldanix.Core.Workview.Services.ApplicationServerViewWriter.ViewWriterServices, Meldanix.Core.Workview.Services");

      if (viewWriterType == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load WorkView ViewWriterServices services.  Meldanix.Core.Workview.Services.ViewWriterServices type not found.");

        return;
      }

      // Without FlattenHierarchy, static methods inherited from base classes are not returned;
      // only those declared on this type are scanned.
      MethodInfo[] methods = viewWriterType.GetMethods(BindingFlags.Static | BindingFlags.Public);

      foreach (MethodInfo methodInfo in methods)
      {
        ParameterInfo[] parameters = methodInfo.GetParameters();

        // Only methods that take exactly one HttpServiceContext are exposed. Adding any public
        // static method of that shape to this type makes it reachable at
        // 'WorkView\ViewWriter\<name>' with no change here.
        if (parameters.Count() == 1 && parameters[0].ParameterType == typeof(HttpServiceContext))
        {
          _serviceMethodsByFullPath.Add(
            $@"WorkView\ViewWriter\{methodInfo.Name}", new HttpServiceMethodDefinition(methodInfo.Name, methodInfo));
        }
      }
    }
    
    private void InitializeWorkViewControllerServiceMethods()
    {
      Type workViewControllerType =
        Type.GetType(
          "Meldanix.Core.Workview.Services.ApplicationServerViewWriter.WorkViewController, Meldanix.Core.Workview.Services");

      if (workViewControllerType == null)
      {
        DiagnosticsLogger.WriteErrorMessage(
          "Failed to load WorkView ViewWriterServices services.  Meldanix.Core.Workview.Services.ViewWriterServices type not found.");

        return;
      }

      MethodInfo[] methods = workViewControllerType.GetMethods(BindingFlags.Static | BindingFlags.Public);

      foreach (MethodInfo methodInfo in methods)
      {
        ParameterInfo[] parameters = methodInfo.GetParameters();

        // Same filter as the ViewWriter scan. Matches go under
        // 'WorkView\WorkViewController\<name>', so their keys cannot clash with the ViewWriter
        // keys.
        if (parameters.Length == 1 && parameters[0].ParameterType == typeof(HttpServiceContext))
        {
          _serviceMethodsByFullPath.Add(
            $@"WorkView\WorkViewController\{methodInfo.Name}", new HttpServiceMethodDefinition(methodInfo.Name,
              methodInfo));
        }
      }
    }
  }
}
