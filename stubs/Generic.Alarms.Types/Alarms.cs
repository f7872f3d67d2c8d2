// Stand-in for the alarm library's alarms: records, display interface and data provider over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Web.Types.General;
using Generic.Alarms.Types.Events;
using Generic.Alarms.Types.Filters;
using Generic.Alarms.Types.PQEvents;

namespace Generic.Alarms.Types.Alarms;

/// <summary>
/// An alarm as the viewer sorts it.
/// </summary>
public interface IAlarmDisplay
{
    /// <summary>
    /// Gets when the alarm started (UTC).
    /// </summary>
    DateTime StartTimeUtc { get; }
}

/// <summary>
/// An alarm raised on a source by an alarm definition, as part of an incident.
/// </summary>
public class Alarm : IAlarmDisplay
{
    public string Id { get; set; }

    public string AlarmDefinitionId { get; set; }

    public string IncidentId { get; set; }

    public string SourceName { get; set; }

    public string Category { get; set; }

    public string Type { get; set; }

    public string PQCategory { get; set; }

    public string LoadLossCategory { get; set; }

    public DateTime StartTimeUtc { get; set; }

    public bool IsDisabled { get; set; }

    public DateTime? DisabledTimeUtc { get; set; }

    /// <summary>
    /// Gets or sets the raw events of the alarm, filled only when asked for.
    /// </summary>
    public List<Event> Events { get; set; }

    /// <summary>
    /// Gets or sets the power quality events of the alarm, filled only when asked for.
    /// </summary>
    public List<PQEvent> PQEvents { get; set; }

    /// <summary>
    /// Gives a copy of the alarm holding its events and power quality events when asked for.
    /// </summary>
    internal Alarm WithEvents(bool includeEvents, bool includePQEvents)
    {
        Alarm copy = (Alarm)MemberwiseClone();
        copy.Events = includeEvents ? AlarmStore.Current.Events.Where(e => e.AlarmId == Id).ToList() : null;
        copy.PQEvents = includePQEvents ? AlarmStore.Current.PQEvents.Where(e => e.AlarmId == Id).ToList() : null;
        return copy;
    }
}

/// <summary>
/// Gives the alarm data provider and the alarms' sort order.
/// </summary>
public static class AlarmSupport
{
    /// <summary>
    /// Gets the alarm data provider.
    /// </summary>
    public static AlarmDataProvider AlarmDataProvider { get; } = new AlarmDataProvider();

    /// <summary>
    /// Sorts alarms oldest first.
    /// </summary>
    public static int SortOldestFirst(IAlarmDisplay x, IAlarmDisplay y)
    {
        return x.StartTimeUtc.CompareTo(y.StartTimeUtc);
    }
}

/// <summary>
/// Reads alarms from the alarm store.
/// </summary>
public class AlarmDataProvider
{
    /// <summary>
    /// Gives a group an alarm category, holding its types.
    /// </summary>
    public IReadOnlyCollection<ItemGroup> GetAlarmClassificationData()
    {
        return AlarmStore.Classify(AlarmStore.Current.Alarms.Select(a => (a.Category, a.Type)));
    }

    /// <summary>
    /// Gives the power quality categories of the alarms.
    /// </summary>
    public IReadOnlyCollection<string> GetAlarmPowerQualityClassifications()
    {
        return AlarmStore.DistinctValues(AlarmStore.Current.Alarms.Select(a => a.PQCategory));
    }

    /// <summary>
    /// Gives the page of the alarms that pass the filter.
    /// </summary>
    public IReadOnlyCollection<IAlarmDisplay> GetAlarms(AlarmFilter filter, int pageNumber)
    {
        IEnumerable<Alarm> alarms = AlarmStore.Current.Alarms.Where(a => filter.Matches(a.SourceName, a.StartTimeUtc)
            && FilterSupport.InCategories(filter.PQFilter?.Categories, a.PQCategory)
            && FilterSupport.InCategories(filter.LoadChangeFilter?.Categories, a.LoadLossCategory));
        return AlarmStore.Page(alarms, filter.PageSize, pageNumber);
    }

    /// <summary>
    /// Gives the alarm, or null.
    /// </summary>
    public IAlarmDisplay GetAlarmById(string alarmId, bool includeEvents, bool includePQEvents)
    {
        return AlarmStore.Current.Alarms.FirstOrDefault(a => a.Id == alarmId)?.WithEvents(includeEvents, includePQEvents);
    }

    /// <summary>
    /// Gives the alarm that the event belongs to, or null.
    /// </summary>
    public IAlarmDisplay GetAlarmByEventId(string eventId, bool includeEvents, bool includePQEvents)
    {
        Event alarmEvent = AlarmStore.Current.Events.FirstOrDefault(e => e.Id == eventId);
        return alarmEvent == null ? null : GetAlarmById(alarmEvent.AlarmId, includeEvents, includePQEvents);
    }

    /// <summary>
    /// Gives a page of the alarms of the incidents, or null when no id names an incident.
    /// </summary>
    public IReadOnlyCollection<IAlarmDisplay> GetAlarmsForIncidentData(string[] incidentIds, int pageSize, int pageNumber, bool includeEvents, bool includePQEvents)
    {
        incidentIds ??= [];
        if (!AlarmStore.Current.Incidents.Any(i => incidentIds.Contains(i.Id)))
        {
            return null;
        }

        return GetAlarmsPage(a => incidentIds.Contains(a.IncidentId), pageSize, pageNumber, includeEvents, includePQEvents);
    }

    /// <summary>
    /// Gives a page of the alarms of the alarm definition, or null when there is no such definition.
    /// </summary>
    public IReadOnlyCollection<IAlarmDisplay> GetAlarmsForAlarmDefinitionData(string alarmDefinitionId, int pageSize, int pageNumber, bool includeEvents, bool includePQEvents)
    {
        if (!AlarmStore.Current.AlarmDefinitions.Any(d => d.Id == alarmDefinitionId))
        {
            return null;
        }

        return GetAlarmsPage(a => a.AlarmDefinitionId == alarmDefinitionId, pageSize, pageNumber, includeEvents, includePQEvents);
    }

    private static List<Alarm> GetAlarmsPage(Func<Alarm, bool> predicate, int pageSize, int pageNumber, bool includeEvents, bool includePQEvents)
    {
        return AlarmStore.Page(AlarmStore.Current.Alarms.Where(predicate), pageSize, pageNumber)
            .Select(a => a.WithEvents(includeEvents, includePQEvents))
            .ToList();
    }
}
