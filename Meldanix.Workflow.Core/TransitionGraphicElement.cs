using Meldanix.Core;
using Meldanix.Workflow.Shared;
using System.Linq;

namespace Meldanix.Workflow.Core
{
   /// <summary>
   /// Instances hold information concerning a transition that is necessary 
   /// to graphically draw the element.
   /// </summary>
   public class TransitionGraphicElement
   {
       /// <summary>
       /// Drawing data for one transition, read once when the element is built; later changes to
       /// the transition properties are not seen by an existing instance.
       /// </summary>
       private readonly Session _session;
       private readonly Transition _transition;
       private readonly GraphicalStyle _graphicalStyle;
       private readonly double _bendOffset1;
       private readonly double _bendOffset2;
       private readonly double _bendOffset3;
       private readonly long _sourceSide;
       private readonly long _targetSide;
       private readonly long _zIndex;


       /// <summary>
       /// Initializes a new instance of the TransitionGraphicElement class.
       /// This constructor is only for use by Meldanix.Data deserialization. 
       /// </summary>
       [System.Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
       public TransitionGraphicElement()
       {
       }


       /// <summary>
       /// Initialize a new instance of the TransitionGraphicElement class.
       /// </summary>
       /// <param name="session">Meldanix.Core.Session to access the data source. </param>
       /// <param name="transition">A Transition.</param>
       internal TransitionGraphicElement(Session session, Transition transition)
       {
           Guard.DoNotVerify(session);
           Guard.DoNotVerify(transition);
            
           _session = session;
           _transition = transition;
           // Offsets are stored as whole numbers in hundredths, so a stored 50 becomes 0.5, the
           // middle of the line; a missing value gives 0.
           _bendOffset1 = _transition.Properties.GetPropertyAsLong("BendOffset1", 0) / 100.0;
           _bendOffset2 = _transition.Properties.GetPropertyAsLong("BendOffset2", 0) / 100.0;
           _bendOffset3 = _transition.Properties.GetPropertyAsLong("BendOffset3", 0) / 100.0;
           // Sides are kept as stored, with no check that they fall within 0 to 3.
           _sourceSide = _transition.Properties.GetPropertyAsLong("SourceSide", 0);
           _targetSide = _transition.Properties.GetPropertyAsLong("TargetSide", 0);
           _zIndex = _transition.Properties.GetPropertyAsLong("ZIndex", 0);
           // Only the first style found for this transition is used; with none assigned the field
           // is null.
           _graphicalStyle = (GraphicalStyle)GraphicalStyle.GetGraphicalStyles(session.DataSourceName, IDType.Transition, transition.ID).FirstOrDefault();
       }

       /// <summary>
       /// The unique number of the Transition.
       /// </summary>
       internal long ID
       {
          get { return _transition.ID; }
       }

       /// <summary>
       /// The Name of the Transition.
       /// </summary>
       internal string Name
       {
          get { return _transition.Name; }
       }

       /// <summary>
       /// The Queue where the Transition originates.
       /// </summary>
       internal QueueGraphicElement FromQueue
       {
           // A new queue element is built on each read, so repeated reads repeat the queue lookup.
           get { return new QueueGraphicElement(_session, _transition.FromQueue); }
       }

       /// <summary>
       /// The Queue where the Transition terminates.
       /// </summary>
       internal QueueGraphicElement ToQueue
       {
           get { return new QueueGraphicElement(_session, _transition.ToQueue); }
       }

       /// <summary>
       /// Unique identifier of the Queue from which the Transition originates.
       /// </summary>
       internal long FromQueueID
       {
           // Goes through a full queue element rather than the transition's stored queue number.
           get { return FromQueue.ID; }
       }

       /// <summary>
       /// Unique identifier of the Queue where the Transition ends.
       /// </summary>
       internal long ToQueueID
       {
           get { return ToQueue.ID; }
       }

       /// <summary>
       /// Indicates if this Transition is hidden. Hidden Transitions are only 
       /// viewable in the Workflow Administrator.
       /// </summary>
       internal bool Hidden
       {
           get { return _transition.Hidden; }
       }

       /// <summary>
       /// This value gives the offset as a percentage along the connection line from the source queue marker.
       /// The value should be between 0 and 1.  The middle of the connector line would be 0.5
       /// </summary>
       internal double BendOffset1
       {
           get { return _bendOffset1; }
       }

       /// <summary>
       /// This value gives the offset as a percentage along the connection line from the target queue marker.
       /// The value should be between 0 and 1.  The middle of the connector line would be 0.5
       /// </summary>
       internal double BendOffset2
       {
           get { return _bendOffset2; }
       }

       /// <summary>
       /// This value gives the offset as a percentage along the connection line from the second point of a 
       /// two elbow connector with elbow1 adjacent to the source queue.
       /// The value should be between 0 and 1.  The middle of the connector line would be 0.5
       /// </summary>
       internal double BendOffset3
       {
           get { return _bendOffset3; }
       }

       /// <summary>
       /// Certain shaped queues allow a transition to link to a point other than the default.  
       /// The source queue marker has four sides numbered from 0-3 Ex(Top is 0, Right side is 1)
       /// This returns the side of the queue marker that this transition is linking from.
       /// </summary>
       internal long SourceSide
       {
           get { return _sourceSide; }
       }

       /// <summary>
       /// Certain shaped queues allow a transition to link to a point other than the default.  
       /// The target queue marker has four sides numbered from 0-3 Ex(Top is 0, Right side is 1)
       /// This returns the side of the queue marker that this transition is linking to.
       /// </summary>
       internal long TargetSide
       {
           get { return _targetSide; }
       }

       /// <summary>
       /// Order that the transition should be drawn in when compared to all other transitions.
       /// The standard is to draw the largest index first and the smallest index last.  
       /// It is not recommended that this value be used by systems that draw transitions directly,
       /// as it is implementation specific.
       /// </summary>
       internal long ZIndex
       {
           get { return _zIndex; }
       }

       /// <summary>
       /// The graphical style assigned to this transition. Null if there is no style assigned.
       /// </summary>
       internal GraphicalStyle GraphicalStyle
       {
           get { return _graphicalStyle; }
       }


    }
}
