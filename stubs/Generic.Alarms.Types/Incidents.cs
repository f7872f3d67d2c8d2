// Stand-in for the alarm library's incidents: record, display interface and data provider over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Web.Types.General;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.Incidents;

/// <summary>
/// An incident as the viewer sorts it.
/// </summary>
public interface IIncidentDisplay
{
    /// <summary>
    /// Gets when the incident started (UTC).
    /// </summary>
    DateTime StartTimeUtc { get; }
}

/// <summary>
/// An incident: the alarms that one disturbance raised.
/// </summary>
public class Incident : IIncidentDisplay
{
    public string Id { get; set; }

    public string Category { get; set; }

    public string Type { get; set; }

    public string PQCategory { get; set; }

    public string LoadLossCategory { get; set; }

    public DateTime StartTimeUtc { get; set; }
}

/// <summary>
/// Gives the incident data provider and the incidents' sort order.
/// </summary>
public static class IncidentSupport
{
    /// <summary>
    /// Gets the incident data provider.
    /// </summary>
    public static IncidentDataProvider IncidentDataProvider { get; } = new IncidentDataProvider();

    /// <summary>
    /// Sorts incidents oldest first.
    /// </summary>
    public static int SortOldestFirst(IIncidentDisplay x, IIncidentDisplay y)
    {
        return x.StartTimeUtc.CompareTo(y.StartTimeUtc);
    }
}

/// <summary>
/// Reads incidents from the alarm store.
/// </summary>
public class IncidentDataProvider
{
    /// <summary>
    /// Gives a group an incident category, holding its types.
    /// </summary>
    public IReadOnlyCollection<ItemGroup> GetIncidentClassificationData()
    {
        return AlarmStore.Classify(AlarmStore.Current.Incidents.Select(i => (i.Category, i.Type)));
    }

    /// <summary>
    /// Gives the power quality categories of the incidents.
    /// </summary>
    public IReadOnlyCollection<string> GetIncidentPowerQualityClassifications()
    {
        return AlarmStore.DistinctValues(AlarmStore.Current.Incidents.Select(i => i.PQCategory));
    }

    /// <summary>
    /// Gives the distinct alarm definition ids of the incident's alarms, or null when there is no such incident.
    /// </summary>
    public IReadOnlyCollection<string> GetIncidentUniqueAlarmDefinitionIds(string incidentId)
    {
        AlarmStore store = AlarmStore.Current;
        if (!store.Incidents.Any(i => i.Id == incidentId))
        {
            return null;
        }

        return AlarmStore.DistinctValues(store.Alarms.Where(a => a.IncidentId == incidentId).Select(a => a.AlarmDefinitionId));
    }

    /// <summary>
    /// Gives the page of the incidents that pass the filter, an incident's sources being its alarms'.
    /// </summary>
    public IReadOnlyCollection<IIncidentDisplay> GetIncidentDisplays(IncidentFilter filter, int pageNumber)
    {
        AlarmStore store = AlarmStore.Current;
        IEnumerable<Incident> incidents = store.Incidents.Where(i =>
            store.Alarms.Any(a => a.IncidentId == i.Id && filter.Matches(a.SourceName, i.StartTimeUtc))
            && FilterSupport.InCategories(filter.PQFilter?.Categories, i.PQCategory)
            && FilterSupport.InCategories(filter.LoadChangeFilter?.Categories, i.LoadLossCategory));
        return AlarmStore.Page(incidents, filter.PageSize, pageNumber);
    }

    /// <summary>
    /// Gives the incident, or null.
    /// </summary>
    public IIncidentDisplay GetIncidentDisplay(string incidentId)
    {
        return AlarmStore.Current.Incidents.FirstOrDefault(i => i.Id == incidentId);
    }
}
