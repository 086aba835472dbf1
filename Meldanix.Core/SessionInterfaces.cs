/*
 * Contracts around sessions. Report capture listeners supply the event handler delegate, and
 * security keywords describe keyword-based access rules. Session services and stores track
 * sessions by auth token id, while the object cache keys tokens by data source and uid.
 * ISessionContext gives rendering code the session plus file type, form renderer, text parser and
 * font lookups.
 */
using System;
using System.Text.RegularExpressions;

namespace Meldanix.Core
{
    public interface IReportCaptureListener
    {
        ReportCaptureEventHandler GetReportCaptureEventHandler();
    }

    /// <summary>
    /// Joins session state, data loading and cloning with the keyword, operator, type, principal
    /// and wildcard pattern. CompareTo returns a bool, not an ordering as IComparable does.
    /// </summary>
    public interface ISecurityKeyword : ICoreSessionState, Meldanix.Data.Legacy.ISessionState, Meldanix.Data.IDataLoadable, ICloneable
    {
        Meldanix.Common.Core.Keywords.Keyword Keyword { get; }
        long KeywordTypeID { get; }
        string KeywordTypeName { get; }
        SecurityKeywordOperator OperatorFlags { get; }
        Meldanix.Keywords.SecurityKeywordType TypeFlags { get; }
        bool IsUserName { get; }
        long ObjectID { get; }
        SecurityKeywordPrincipal Principal { get; }
        Regex WildCardRegex { get; }
        bool CompareTo(string keywordValue);
    }

    public interface ISessionContext
    {
        Session Session { get; }
        string DataSourceName { get; }
        string GetContentType(Meldanix.FileTypes fileType);
        Meldanix.Core.PageHandler.Context.Interfaces.IFileTypeContext GetFileTypeContext(Meldanix.FileTypes fileType);
        Meldanix.Core.PageHandler.Context.Interfaces.IHtmlFormRenderer GetHtmlFormRenderer(IRenditionContext renditionContext, IDocumentPageContext page, IGetPageProperties properties);
        Meldanix.Core.Text.ITextDocumentParser GetTextDocumentParser(IRenditionContext renditionContext);
        Meldanix.Drawing.FontSettings GetFontSettings(long fontID);
    }

    /// <summary>
    /// Tokens are added under a data source name, then looked up or removed by data source name and
    /// uid.
    /// </summary>
    public interface ISessionObjectCache
    {
        void Add(string dataSouceName, FenteLor.authtoken token);
        FenteLor.authtoken Get(string dataSourceName, string uid);
        void Remove(string dataSourceName, string uid);
    }

    public interface ISessionService
    {
        Meldanix.ISession GetSession(string authTokenID);
        bool Heartbeat(string authTokenID);
        void CloseSession(string authTokenID);
    }

    /// <summary>
    /// Unlike ISessionService, the store registers sessions itself and gives authentication
    /// properties per token; it has Remove in place of a close call.
    /// </summary>
    public interface ISessionStore
    {
        AuthenticationProperties GetAuthenticationProperties(string authTokenID);
        Meldanix.ISession GetSession(string authTokenID);
        bool Heartbeat(string authTokenID);
        void Register(Session session);
        void Remove(string authTokenID);
    }

    /// <summary>
    /// Adds workflow lock details to ILockable: a lock key class id and the work item content type.
    /// </summary>
    public interface IWFLockable : ILockable
    {
        long LockKeyClassID { get; }
        Meldanix.Workflow.WorkItemType WFLockContentType { get; }
    }
}
