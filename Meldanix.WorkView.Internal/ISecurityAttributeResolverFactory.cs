/*
 * Creates security attribute resolvers for a session plus either a class or a filter.
 */
namespace Meldanix.WorkView.Internal
{
  public interface ISecurityAttributeResolverFactory
  {
    ISecurityAttributeResolver CreateSecurityAttributeResolver(ISession session, IClass wvClass);
    IFilterQuerySecurityAttributeResolver CreateFilterQuerySecurityAttributeResolver(ISession session, IFilter filter);
  }
}
