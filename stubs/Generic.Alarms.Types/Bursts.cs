// Stand-in for the alarm library's bursts over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.Bursts;

/// <summary>
/// A burst as the viewer shows it.
/// </summary>
public interface IBurstDisplay
{
}

/// <summary>
/// A span in which a source raised many events.
/// </summary>
public class Burst : IBurstDisplay
{
    public string Id { get; set; }

    public string SourceName { get; set; }

    public DateTime StartTimeUtc { get; set; }

    public DateTime EndTimeUtc { get; set; }
}

/// <summary>
/// Gives the burst data provider.
/// </summary>
public static class BurstSupport
{
    /// <summary>
    /// Gets the burst data provider.
    /// </summary>
    public static BurstDataProvider BurstDataProvider { get; } = new BurstDataProvider();
}

/// <summary>
/// Reads bursts from the alarm store.
/// </summary>
public class BurstDataProvider
{
    /// <summary>
    /// Gives the bursts that pass the filter; null for a null filter.
    /// </summary>
    public IReadOnlyCollection<IBurstDisplay> GetBursts(BurstFilter filter)
    {
        return filter == null ? null : AlarmStore.Current.Bursts.Where(b => filter.Matches(b.SourceName, b.StartTimeUtc)).ToList();
    }
}
