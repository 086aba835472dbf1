/*
 * A plain list of script elements with no parent element attached.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLScriptCollection
        : List<HTMLScript>
    {

    } //class HTMLScriptCollection
} //namespace
