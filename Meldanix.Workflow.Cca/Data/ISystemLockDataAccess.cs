/*
 * Lock returns an IDisposable the caller owns and disposes, such as in a using block.
 */
using System;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ISystemLockDataAccess
  {
    IDisposable Lock();
  }
}
