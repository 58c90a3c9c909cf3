using System;
using System.Diagnostics;

namespace Gartatia.EnterpriseErrorHandler
{
    /// <summary>
    /// Output error to windows event log
    /// </summary>
    class ErrorEventWriter : ErrorHandlerBase
    {
        /// <summary>
        /// Which event bin to stick it in
        /// </summary>
        string cEventNode = "Application";

        /// <summary>
        /// Flags such as error, critical error etc
        /// </summary>
        EventLogEntryType cEventType = EventLogEntryType.Error;
        
        
        /// <summary>
        /// Creates an object to write text-based trace information to the event log
        /// </summary>
        /// <param name="Args">The object which stores the constructor arguments</param>
        public ErrorEventWriter(ErrorWriterConstructorArgs Args) : base(Args)
        {
            
        }

        /// <summary>
        /// Gets or sets the event node.
        /// </summary>
        /// <value>The event node.</value>
        public string EventNode
        {
            // This is the event log name, "Application" by default.
            get { return cEventNode; }
            set { cEventNode = value; }
        }
  
        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        public string EventType
        {
            get { return cEventType.ToString(); }
            // The value must be an EventLogEntryType member name, such as "Warning". Enum.Parse
            // throws ArgumentException for any other name.
            set { cEventType = (EventLogEntryType)Enum.Parse(typeof(EventLogEntryType),value); }
        }
        
        #region iErrorHandler Members
        /// <summary>
        /// Attempt to write to the system log file.
        /// </summary>
        /// <param name="Args">Error Handling Arguments</param>
        public override void doErrorProcessing(ErrorHandlerArgs Args)
        {
            base.doErrorProcessing(Args);

            //ensure event log exists
            if (!EventLog.Exists(cEventNode))
            {
                // The source is registered under the AppDomain friendly name, which is the same
                // source name WriteEntry uses below. This step runs only when the log itself is
                // missing.
                EventLog.CreateEventSource(AppDomain.CurrentDomain.FriendlyName, cEventNode);
            }
            // The whole formatted text becomes a single event entry.
            EventLog.WriteEntry(AppDomain.CurrentDomain.FriendlyName, Args.FormattedStream.ReadToEnd(), cEventType);
        }

        #endregion
    }
}
