// Stand-in for the alarm library's power quality events: record, display interface and data provider over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Generic.Alarms.Types.PQEvents;

/// <summary>
/// A power quality event as the viewer shows it.
/// </summary>
public interface IPQEventDisplay
{
}

/// <summary>
/// A power quality event of a source that an alarm was raised on.
/// </summary>
public class PQEvent : IPQEventDisplay
{
    public string Id { get; set; }

    public string AlarmId { get; set; }

    public string SourceName { get; set; }

    public DateTime TimestampUtc { get; set; }

    public string Category { get; set; }

    public double Severity { get; set; }
}

/// <summary>
/// Gives the power quality event data provider.
/// </summary>
public static class PQEventSupport
{
    /// <summary>
    /// Gets the power quality event data provider.
    /// </summary>
    public static PQEventDataProvider PQEventDataProvider { get; } = new PQEventDataProvider();
}

/// <summary>
/// Reads power quality events from the alarm store.
/// </summary>
public class PQEventDataProvider
{
    /// <summary>
    /// Gives the power quality event, or null.
    /// </summary>
    public IPQEventDisplay GetPQEventDisplays(string pqEventId)
    {
        return AlarmStore.Current.PQEvents.FirstOrDefault(p => p.Id == pqEventId);
    }

    /// <summary>
    /// Gives the power quality events found, or null when none is.
    /// </summary>
    public IReadOnlyCollection<IPQEventDisplay> GetPQEvents(List<string> pqEventIds)
    {
        List<PQEvent> found = AlarmStore.Current.PQEvents.Where(p => pqEventIds.Contains(p.Id)).ToList();
        return found.Count > 0 ? found : null;
    }

    /// <summary>
    /// Gives the power quality events of the incident's alarms, or null when there is no such incident.
    /// </summary>
    public IReadOnlyCollection<IPQEventDisplay> GetPQEventsByIncidentId(string incidentId)
    {
        return GetIncidentPQEvents(incidentId);
    }

    /// <summary>
    /// Gives the incident's power quality event of the highest severity, the earliest on a tie, or null.
    /// </summary>
    public IPQEventDisplay GetRepresentativePQEvent(string incidentId)
    {
        return GetIncidentPQEvents(incidentId)?.OrderByDescending(p => p.Severity).ThenBy(p => p.TimestampUtc).FirstOrDefault();
    }

    /// <summary>
    /// Gives the transient recorded on the source at that time, or null.
    /// </summary>
    public IPQEventDisplay GetHighSpeedTransientInfo(DateTime triggerTimestampUtc, string sourceSystemName)
    {
        return AlarmStore.Current.PQEvents.FirstOrDefault(p => p.Category == "Transient" && p.SourceName == sourceSystemName && p.TimestampUtc == triggerTimestampUtc);
    }

    private static List<PQEvent> GetIncidentPQEvents(string incidentId)
    {
        AlarmStore store = AlarmStore.Current;
        if (!store.Incidents.Any(i => i.Id == incidentId))
        {
            return null;
        }

        return store.PQEvents.Where(p => store.Alarms.Any(a => a.Id == p.AlarmId && a.IncidentId == incidentId)).ToList();
    }
}
