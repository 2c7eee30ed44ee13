// <summary>
// A class representing the client interface to Google Play Games Events
// service.  Events are server side counters which can be manipulated by
// the app and can be configured in the developer Play Store console.
// </summary>

namespace GooglePlayGames.BasicApi.Events
{
    using System.Collections.Generic;

    /// <summary>
    /// Events client interface.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Fetches all events.
        /// </summary>
        /// <param name="source">Data source.</param>
        /// <param name="callback">Callback on completion.</param>
        void FetchAllEvents(
            DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback
        );

        /// <summary>
        /// Fetches the event.
        /// </summary>
        /// <param name="source">Data source.</param>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="callback">Callback on completion.</param>
        void FetchEvent(
            DataSource source,
            string eventId,
            System.Action<ResponseStatus, IEvent> callback
        );

        /// <summary>
        /// Increments the event.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
