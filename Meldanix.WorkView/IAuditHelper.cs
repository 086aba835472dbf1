/*
 * Internal, so it is used only within this assembly; it saves an IAuditable.
 */
using Meldanix.WorkView.Data;

namespace Meldanix.WorkView
{
  internal interface IAuditHelper
  {
    void Save(IAuditable auditable);
  }
}
