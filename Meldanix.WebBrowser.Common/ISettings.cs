/*
 * Settings that can initialize the browser framework and are released through IDisposable.
 */
using System;

namespace Meldanix.WebBrowser.Common
{
  public interface ISettings : IDisposable
  {
    void InitializeFramework();
  }
}
