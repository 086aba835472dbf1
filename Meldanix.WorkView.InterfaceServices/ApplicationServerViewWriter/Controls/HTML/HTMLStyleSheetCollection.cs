/*
 * A plain list of style elements with no parent element attached.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    public class HTMLStyleSheetCollection
        : List<HTMLStyle>
    {

    } //class HTMLStyleSheetCollection
} //namespace
