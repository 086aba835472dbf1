namespace Meldanix.Unity.ApplicationEnabler
{
    //*** BEGIN GENERATED CODE - INTERFACES ***

    /// <summary>
    /// This interface contains the methods to handle the __ScrapeEvent.
    /// </summary>
    /// <remarks>
    /// <para>This event is called when a subscribed application enabler attempts to
    /// populate the workview scrape. The external system can then
    /// communicate with Unity to populate those values in the data returned
    /// to Unity. Unity is capable of matching up the property correctly to
    /// the appropriate ID in Unity.</para>
    /// 
    /// <para>At scrape time, the remote will contact Unity and determine if
    /// an Application Enabler Scrape Event has been defined, subscribed to,
    /// or attached to the appropriate process events.  If all requirements
    /// are met, then the scrape event will be called.  The event can do anything
    /// that a normal Unity Event can do including connect to the server with
    /// the application object, update keywords, create new keywords on the fly,
    /// overwrite whetever value the button applet had populated, or popup a
    /// graphical form or applet to determine the values that are to be sent
    /// back to Unity.  This level of control is managed by the programmer
    /// and not using the Process Management XML wizard.  For information on
    /// how to do this, see the help file provided on how to program Application
    /// Enablers in certain development technologies.</para>
    /// 
    /// <para>The attached script only gets called one once for each time a
    /// scrape event is triggered.  If the scrape is triggered for multiple
    /// objects such as a batch scrape, then the event is called once for each
    /// item that is scraped.</para>
    /// 
    /// <para>Once the event has completed, Unity expects to find the information
    /// that it wants inside of the ByScript node of the ApplicationEnablerScrapeEventArgs
    /// class.  If the script fails to return a node which matches the expected output
    /// value, then any graphical buttons that the user might press in the system will
    /// fail because of this.  System allowed behavior (scrape from systems that depend
    /// on this item, etc), will throw an error dependent on the return value.</para>
    /// </remarks>

    public interface IApplicationEnablerScrapeEventScript : IUnityEvent
    {
        /// <summary>
        /// This method is called when __ScrapeEvent occurs.
        /// </summary>
        void OnExecute(Application app, ApplicationEnablerScrapeEventArgs args);
    }
    //*** END GENERATED CODE - INTERFACES ***
}
