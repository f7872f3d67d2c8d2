// Stand-in for the alarm library's alarm definitions: record, display interface and provider over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.AlarmDefinitions;

/// <summary>
/// An alarm definition as the viewer sorts it.
/// </summary>
public interface IAlarmDefinitionDisplay
{
    /// <summary>
    /// Gets when the definition last raised an alarm (UTC).
    /// </summary>
    DateTime LastOccurrenceUtc { get; }
}

/// <summary>
/// The definition of an alarm on a source.
/// </summary>
public class AlarmDefinition : IAlarmDefinitionDisplay
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string SourceName { get; set; }

    public DateTime LastOccurrenceUtc { get; set; }
}

/// <summary>
/// Gives the alarm definition provider and the definitions' sort order.
/// </summary>
public static class AlarmDefinitionSupport
{
    /// <summary>
    /// Gets the alarm definition provider.
    /// </summary>
    public static AlarmDefinitionProvider AlarmDefinitionProvider { get; } = new AlarmDefinitionProvider();

    /// <summary>
    /// Sorts alarm definitions most recent first.
    /// </summary>
    public static int SortRecentFirst(IAlarmDefinitionDisplay x, IAlarmDefinitionDisplay y)
    {
        return y.LastOccurrenceUtc.CompareTo(x.LastOccurrenceUtc);
    }
}

/// <summary>
/// Reads alarm definitions from the alarm store.
/// </summary>
public class AlarmDefinitionProvider
{
    /// <summary>
    /// Gives the alarm definitions that pass the filter.
    /// </summary>
    public IReadOnlyCollection<IAlarmDefinitionDisplay> GetAlarmDefinitions(AlarmDefinitionFilter filter)
    {
        return AlarmStore.Current.AlarmDefinitions.Where(d => filter.Matches(d.SourceName, d.LastOccurrenceUtc)).ToList();
    }

    /// <summary>
    /// Gives the alarm definition, or null.
    /// </summary>
    public IAlarmDefinitionDisplay GetAlarmDefinition(string alarmDefinitionId)
    {
        return AlarmStore.Current.AlarmDefinitions.FirstOrDefault(d => d.Id == alarmDefinitionId);
    }
}
