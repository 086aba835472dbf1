/*
 * Per-session lookups: the application for a class, with a flag for shared exceptions, a class by
 * name, the initialized applications, and initializing one.
 */
namespace Meldanix.WorkView
{
    public partial interface IWorkViewContext
    {
        IApplication GetApplication(ISession session, IClass wvClass);
        IApplication GetApplication(ISession session, IClass wvClass, bool throwOnSharedException);
        IClass GetClass(ISession session, string name);
        ICoreObjectList<IApplication> GetInitializedApplications(ISession Session);
        void InitializeApplication(ISession Session, IApplication application);
    }
}
