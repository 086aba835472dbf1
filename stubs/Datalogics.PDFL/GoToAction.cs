// Stand-in for Datalogics.PDFL.GoToAction: a go-to action. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class GoToAction : Action
    {
        public GoToAction(ViewDestination destination) { Destination = destination; }
        public ViewDestination Destination { get; set; }
    }
}
