using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web;
using Meldanix.Common.Core.Html;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Themes;
using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Services.Common.Services.Http;
using Version = System.Version;
using Utility = Meldanix.Core.Forms.Utility;

namespace Meldanix.Canvas.Services.Common.UnityForms
{
  /// <summary>
  /// HTTP service methods of Unity forms. HttpServiceMethodRegistry finds this class by name and
  /// registers GetUnityFormResource (CANVAS\Core\UnityForm\GetUnityFormResource and
  /// ...\Upload\Resource), GetSignatureImage (...\Signature), GetTheme (...\GetTheme) and
  /// RenderFormInstance (UnityForm\Form).
  /// </summary>
  public static class UnityFormsServices
  {
    private const string ResourcePath = "CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx";

    private static Session GetSession(HttpServiceContext context)
    {
      return context.AuthenticationContext.CreateCoreContext().Session as Session;
    }

    /// <summary>
    /// A resource a written form links by "resourceid": a number is the ID of a form resource
    /// document (read through the repository); any other identifier is a static resource embedded
    /// under that name. A missing or unknown resource gets 404.
    /// </summary>
    public static void GetUnityFormResource(HttpServiceContext context)
    {
      string resourceID = context.Get("resourceid");
      long documentID;
      if (string.IsNullOrEmpty(resourceID))
      {
        context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
      }
      else if (long.TryParse(resourceID, NumberStyles.None, CultureInfo.InvariantCulture, out documentID))
      {
        IUnityFormRepository repository = new FormTemplateRepository(GetSession(context));
        UnityFormResource resource = repository.GetResource(resourceID);
        context.Response.ContentType = MimeMapping.GetMimeMapping("resource." + resource.Extension);
        context.Response.StatusCode = (int)HttpStatusCodes.OK;
        context.Response.Stream.Write(resource.Content, 0, resource.Content.Length);
      }
      else
      {
        using (HtmlResource resource = new HtmlResource(typeof(UnityForm).Assembly, resourceID, true))
        using (Stream stream = resource.GetStream())
        {
          if (stream == null)
          {
            context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
            return;
          }
          context.Response.ContentType = resource.ContentType;
          context.Response.StatusCode = (int)HttpStatusCodes.OK;
          stream.CopyTo(context.Response.Stream);
        }
      }
    }

    /// <summary>
    /// The PNG image of a signed signature field: the form's document ("documentid", "revisionid"),
    /// the form template ("templateid", "revisionnum") and the field ("fieldid"). A field, signature
    /// or image that is not found gets 404.
    /// </summary>
    public static void GetSignatureImage(HttpServiceContext context)
    {
      FormTemplateRepository repository = new FormTemplateRepository(GetSession(context));
      SignatureFieldValue signature = repository.GetSignatureImage(
        GetLong(context, "documentid"), GetLong(context, "revisionid"),
        GetLong(context, "templateid"), GetLong(context, "revisionnum"), context.Get("fieldid"));
      Stream image = signature?.ImageStream;
      if (image == null)
      {
        context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
        return;
      }
      using (image)
      {
        context.Response.ContentType = "image/png";
        context.Response.StatusCode = (int)HttpStatusCodes.OK;
        image.CopyTo(context.Response.Stream);
      }
    }

    /// <summary>
    /// The form theme "themeid" as a style sheet: each part the theme holds, under the name it is
    /// stored under, as a CSS custom property of :root. A missing or unknown theme gets 404.
    /// </summary>
    public static void GetTheme(HttpServiceContext context)
    {
      long themeID;
      if (!long.TryParse(context.Get("themeid"), NumberStyles.Integer, CultureInfo.InvariantCulture, out themeID))
      {
        context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
        return;
      }
      Theme theme = new FormTemplateRepository(GetSession(context)).GetTheme(themeID);
      if (theme == null)
      {
        context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
        return;
      }

      context.Response.ContentType = "text/css";
      context.Response.StatusCode = (int)HttpStatusCodes.OK;
      using (StreamWriter writer = new StreamWriter(context.Response.Stream))
      {
        writer.WriteLine(":root {");
        foreach (KeyValuePair<ColorThemePartType, ColorThemePartDefinition> part in ColorThemePartDefinition.ColorDefinitions)
        {
          System.Drawing.Color color;
          if (theme.ColorThemeParts != null && theme.ColorThemeParts.TryGetValue(part.Key, out color))
          {
            writer.WriteLine("  --" + part.Value.Name + ": " + ThemeUtility.ColorToHtmlHexCode(color) + ";");
          }
        }
        foreach (KeyValuePair<FontThemePartType, FontThemePartDefinition> part in FontThemePartDefinition.FontThemeParts)
        {
          FontDefinition font;
          if (theme.FontThemeParts != null && theme.FontThemeParts.TryGetValue(part.Key, out font))
          {
            writer.WriteLine("  --" + part.Value.FontFamilyPartName + ": " + font.FontFamilyDefinition.Family + ";");
            writer.WriteLine("  --" + part.Value.FontSizePartName + ": " + font.FontSizeDefinition.FontSize + "pt;");
          }
        }
        writer.WriteLine("}");
      }
    }

    /// <summary>
    /// Writes the form instance "id" that the session's repository holds as an HTML page whose
    /// links start at "root"; an instance the repository does not hold gets 404. The instance
    /// stays in the repository, where the form's submit and a resumed task find it.
    /// </summary>
    public static void RenderFormInstance(HttpServiceContext context)
    {
      Session session = GetSession(context);
      IUnityFormRepository repository = new FormTemplateRepository(session);
      string instanceId = context.Get("id");

      FormInstance instance;
      if (!repository.TryGetFormInstance(instanceId, out instance))
      {
        context.Response.StatusCode = (int)HttpStatusCodes.NotFound;
        return;
      }

      string root = context.Get("root");
      Version executingVersion = Assembly.GetExecutingAssembly().GetName().Version;
      FormWriterSettings settings = new FormWriterSettings()
      {
        ReadOnly = instance.ReadOnly,
        StaticResourcePath = root + string.Format(CultureInfo.InvariantCulture, "{0}?v={1},{2},{3},{4}&resourceid=", ResourcePath,
          executingVersion.Major, executingVersion.Minor, executingVersion.Build, executingVersion.Revision),
        DynamicResourcePath = root + ResourcePath + "?resourceid=",
        HttpServiceRoot = root,
        ResourceProvider = repository
      };

      IUser user = Utility.GetIUser(session);
      SecuredTemplate securedTemplate = instance.Form.CreateSecuredTemplate(user, instance, null);
      HtmlView view = HtmlView.CreateView(new FormContext(instance, user, repository, securedTemplate));

      context.Response.CacheControl = "no-cache";
      context.Response.ContentType = "text/html";
      context.Response.StatusCode = (int)HttpStatusCodes.OK;
      using (StreamWriter writer = new StreamWriter(context.Response.Stream))
      {
        view.Render(writer, settings);
      }
    }

    private static long GetLong(HttpServiceContext context, string name)
    {
      long value;
      long.TryParse(context.Get(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
      return value;
    }
  }
}
