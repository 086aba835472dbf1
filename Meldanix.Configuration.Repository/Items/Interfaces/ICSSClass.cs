/*
 * Holds a settable CSS class string, a change event and its repository.
 */
using System;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ICSSClass
    {
        Repository Repository { get; }
        string CSSClass { get; set; }
        event EventHandler CSSClassChanged;
    }
}
