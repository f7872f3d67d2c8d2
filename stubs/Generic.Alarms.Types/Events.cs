// Stand-in for the alarm library's raw events: record, display interface and data provider over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.Events;

/// <summary>
/// A raw event as the viewer sorts it.
/// </summary>
public interface IEventDisplay
{
    /// <summary>
    /// Gets when the event happened (UTC).
    /// </summary>
    DateTime TimestampUtc { get; }
}

/// <summary>
/// A raw event of a source that an alarm was raised on.
/// </summary>
public class Event : IEventDisplay
{
    public string Id { get; set; }

    public string AlarmId { get; set; }

    public string SourceName { get; set; }

    public DateTime TimestampUtc { get; set; }

    public string Description { get; set; }
}

/// <summary>
/// Gives the event data provider and the events' sort order.
/// </summary>
public static class EventsSupport
{
    /// <summary>
    /// Gets the event data provider.
    /// </summary>
    public static EventDataProvider EventDataProvider { get; } = new EventDataProvider();

    /// <summary>
    /// Sorts events oldest first.
    /// </summary>
    public static int SortOldestFirst(IEventDisplay x, IEventDisplay y)
    {
        return x.TimestampUtc.CompareTo(y.TimestampUtc);
    }
}

/// <summary>
/// Reads raw events from the alarm store.
/// </summary>
public class EventDataProvider
{
    /// <summary>
    /// Gives the events that pass the filter.
    /// </summary>
    public IReadOnlyCollection<IEventDisplay> GetEventDisplays(EventFilter filter)
    {
        return AlarmStore.Current.Events.Where(e => filter.Matches(e.SourceName, e.TimestampUtc)).ToList();
    }
}
