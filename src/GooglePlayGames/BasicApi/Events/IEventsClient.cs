using GooglePlayGames.BasicApi;
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Values start at 1 to match the native constants, so default(EventVisibility), which is 0, is
    /// not a named member.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Hidden means that the game is not aware of the event and that a call to fetch all events would not return this event.
        /// </summary>
        Hidden = 1, // REVEALED_STATE_HIDDEN

        /// <summary>
        /// Revealed means that the event is visible to the player and to the game. A call to fetch all events will return this event.
        /// </summary>
        Revealed = 2, // REVEALED_STATE_REVEALED
    };

    /// <summary>
    /// Internal interface which mimics the API in Play Game's native SDK and the IEventsClient
    /// while simplifying a few things.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Retrieves all events for the currently signed in player.
        /// </summary>
        /// <param name="callback">The callback to invoke when the request is completed.
        /// The provided parameters are the status and a list of events.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves the events for the currently signed in player.
        /// </summary>
        /// <param name="eventId">the id for which the event should be returned.</param>
        /// <param name="callback">The callback to invoke when the request is completed.
        /// The provided parameters are the status, and the requested event.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event.
        /// </summary>
        /// <param name="eventId">The identifier of the event.</param>
        /// <param name="stepsToIncrement">The number of steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
