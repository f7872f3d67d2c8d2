// Stand-in for the alarm database server: its content is read from the AlarmStoreFile setting, changes stay in memory.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Framework.Web.Types;
using Framework.Web.Types.General;
using Generic.Alarms.Types.Acknowledgements;
using Generic.Alarms.Types.AlarmDefinitions;
using Generic.Alarms.Types.Alarms;
using Generic.Alarms.Types.AlarmViews;
using Generic.Alarms.Types.Bursts;
using Generic.Alarms.Types.Events;
using Generic.Alarms.Types.Incidents;
using Generic.Alarms.Types.LoadLoss;
using Generic.Alarms.Types.PQEvents;
using Generic.Alarms.Types.QuantitySets;
using Generic.Alarms.Types.Waveforms;
using Newtonsoft.Json;

namespace Generic.Alarms.Types;

/// <summary>
/// The alarm database: every kind of record, as lists.
/// </summary>
public class AlarmStore
{
    private static AlarmStore current;

    /// <summary>
    /// Gets the store in use, read from the AlarmStoreFile setting on first use.
    /// </summary>
    public static AlarmStore Current => current ??= Read(SitePath.FromSetting("AlarmStoreFile"));

    /// <summary>
    /// Gets or sets the alarms.
    /// </summary>
    public List<Alarm> Alarms { get; set; } = [];

    /// <summary>
    /// Gets or sets the alarm definitions.
    /// </summary>
    public List<AlarmDefinition> AlarmDefinitions { get; set; } = [];

    /// <summary>
    /// Gets or sets the incidents.
    /// </summary>
    public List<Incident> Incidents { get; set; } = [];

    /// <summary>
    /// Gets or sets the raw events.
    /// </summary>
    public List<Event> Events { get; set; } = [];

    /// <summary>
    /// Gets or sets the power quality events.
    /// </summary>
    public List<PQEvent> PQEvents { get; set; } = [];

    /// <summary>
    /// Gets or sets the bursts.
    /// </summary>
    public List<Burst> Bursts { get; set; } = [];

    /// <summary>
    /// Gets or sets the load loss records.
    /// </summary>
    public List<LoadLossRecord> LoadLosses { get; set; } = [];

    /// <summary>
    /// Gets or sets the waveform bundles.
    /// </summary>
    public List<WaveformBundle> WaveformBundles { get; set; } = [];

    /// <summary>
    /// Gets or sets the quantity sets.
    /// </summary>
    public List<QuantitySet> QuantitySets { get; set; } = [];

    /// <summary>
    /// Gets or sets the saved alarm views.
    /// </summary>
    public List<AlarmViewState> AlarmViews { get; set; } = [];

    /// <summary>
    /// Gets or sets the acknowledgements.
    /// </summary>
    public List<Acknowledgement> Acknowledgements { get; set; } = [];

    /// <summary>
    /// Replaces the store in use by the content of the file.
    /// </summary>
    public static void Load(string path)
    {
        current = Read(path);
    }

    /// <summary>
    /// Gives one page of the items: all when pageSize is 0 or less, else page pageNumber counted from 1.
    /// </summary>
    internal static List<T> Page<T>(IEnumerable<T> items, int pageSize, int pageNumber)
    {
        return (pageSize <= 0 ? items : items.Skip((pageNumber - 1) * pageSize).Take(pageSize)).ToList();
    }

    /// <summary>
    /// Gives the distinct values that are not empty.
    /// </summary>
    internal static List<string> DistinctValues(IEnumerable<string> values)
    {
        return values.Where(value => !string.IsNullOrEmpty(value)).Distinct().ToList();
    }

    /// <summary>
    /// Gives a group a category, holding the distinct types found in it.
    /// </summary>
    internal static List<ItemGroup> Classify(IEnumerable<(string Category, string Type)> classifications)
    {
        return classifications.Where(c => c.Category != null)
            .GroupBy(c => c.Category)
            .Select(group => new ItemGroup { Name = group.Key, Items = DistinctValues(group.Select(c => c.Type)) })
            .ToList();
    }

    private static AlarmStore Read(string path)
    {
        return JsonConvert.DeserializeObject<AlarmStore>(File.ReadAllText(path));
    }
}
