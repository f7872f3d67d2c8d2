// Stand-in for the alarm library's load loss data over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Generic.Alarms.Types.LoadLoss;

/// <summary>
/// A load loss record as the viewer shows it.
/// </summary>
public interface ILoadLossDisplay
{
}

/// <summary>
/// The load that a source lost at a time, as part of an incident.
/// </summary>
public class LoadLossRecord : ILoadLossDisplay
{
    public string Id { get; set; }

    public string IncidentId { get; set; }

    public string SourceName { get; set; }

    public DateTime TimestampUtc { get; set; }

    public double LostKilowatts { get; set; }
}

/// <summary>
/// Gives the load loss data provider.
/// </summary>
public static class LoadLossSupport
{
    /// <summary>
    /// Gets the load loss data provider.
    /// </summary>
    public static LoadLossDataProvider LoadLossDataProvider { get; } = new LoadLossDataProvider();
}

/// <summary>
/// Reads load loss data from the alarm store.
/// </summary>
public class LoadLossDataProvider
{
    /// <summary>
    /// Gives the load loss categories of the alarms.
    /// </summary>
    public IReadOnlyCollection<string> GetLoadLossAlarmCategories()
    {
        return AlarmStore.DistinctValues(AlarmStore.Current.Alarms.Select(a => a.LoadLossCategory));
    }

    /// <summary>
    /// Gives the load loss categories of the incidents.
    /// </summary>
    public IReadOnlyCollection<string> GetLoadLossIncidentCategories()
    {
        return AlarmStore.DistinctValues(AlarmStore.Current.Incidents.Select(i => i.LoadLossCategory));
    }

    /// <summary>
    /// Gives the source's load loss records from the start time on.
    /// </summary>
    public IReadOnlyCollection<ILoadLossDisplay> GetLoadLoss(string sourceSystemName, DateTime startTimeUtc)
    {
        return AlarmStore.Current.LoadLosses.Where(l => l.SourceName == sourceSystemName && l.TimestampUtc >= startTimeUtc).ToList();
    }

    /// <summary>
    /// Gives the incident's load loss records, or null when there is no such incident.
    /// </summary>
    public IReadOnlyCollection<ILoadLossDisplay> GetLoadLossForIncident(string incidentId)
    {
        AlarmStore store = AlarmStore.Current;
        return store.Incidents.Any(i => i.Id == incidentId) ? store.LoadLosses.Where(l => l.IncidentId == incidentId).ToList() : null;
    }
}
