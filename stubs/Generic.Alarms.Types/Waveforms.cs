// Stand-in for the alarm library's recorded waveforms over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Linq;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.Waveforms;

/// <summary>
/// The waveforms that a source recorded at a time, a channel each.
/// </summary>
public class WaveformBundle
{
    public string SourceName { get; set; }

    public DateTime TimestampUtc { get; set; }

    public Dictionary<string, double[]> Channels { get; set; }
}

/// <summary>
/// Gives the waveform data provider.
/// </summary>
public static class WaveformSupport
{
    /// <summary>
    /// Gets the waveform data provider.
    /// </summary>
    public static WaveformDataProvider WaveformDataProvider { get; } = new WaveformDataProvider();
}

/// <summary>
/// Reads waveform bundles from the alarm store.
/// </summary>
public class WaveformDataProvider
{
    /// <summary>
    /// Gives the waveform bundles that pass the filter; null for a null filter.
    /// </summary>
    public IReadOnlyCollection<WaveformBundle> GetWaveformBundles(WaveformFilter filter)
    {
        return filter == null ? null : AlarmStore.Current.WaveformBundles.Where(w => filter.Matches(w.SourceName, w.TimestampUtc)).ToList();
    }
}
