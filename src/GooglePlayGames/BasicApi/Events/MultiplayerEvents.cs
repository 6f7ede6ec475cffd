using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Event is hidden from the UI.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Event is shown as part of the UI.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// The Events interface.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetch all events.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        void FetchAllEvents(DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetch the specified event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="source">Source.</param>
        /// <param name="callback">Callback.</param>
        void FetchEvent(DataSource source, string eventId,
            System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the event by the specified number of steps.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
