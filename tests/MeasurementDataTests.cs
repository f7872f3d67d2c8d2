/*
 * Checks the burst, event, quantity and waveform controllers against the shipped store. The tests
 * cover per-user source limits, time filtering with oldest-first order, and the JSON shape of
 * quantity sets and waveform bundles.
 */
using System;
using System.Linq;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.Filters;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class MeasurementDataTests : ControllerTests
{
    [Fact]
    public void BurstsAreLimitedToTheUsersSources()
    {
        // An empty filter still returns only the bursts from sources the user may see; for north
        // that is just B1.
        Assert.Equal("B1", Ids(Controller<BurstDataController>("north").GetBursts(new BurstFilter())));
    }

    [Fact]
    public void EventsAreFilteredAndSortedOldestFirst()
    {
        // The window runs from 10:00 on the first day to 09:00 the next, in UTC.
        EventFilter filter = new EventFilter { StartTimeUtc = new DateTime(2026, 1, 5, 10, 0, 0), EndTimeUtc = new DateTime(2026, 1, 6, 9, 0, 0) };

        Assert.Equal("E1,E2,E3", Ids(Controller<EventDataController>("operator").GetEventsDataRequest(filter)));
    }

    [Fact]
    public void QuantitySetsAreListed()
    {
        var sets = Json(Controller<QuantitiesController>("operator").GetQuantitySets());

        Assert.Equal(new[] { "Voltage", "Current" }, sets.Select(s => (string)s["Name"]));
        // Quantities is an ordered array, so index 2 is the third quantity of the first set.
        Assert.Equal("Vc", (string)sets[0]["Quantities"][2]);
    }

    [Fact]
    public void WaveformBundlesAreFilteredBySource()
    {
        var bundles = Json(Controller<WaveformDataController>("operator").GetWaveformData(new WaveformFilter { Sources = ["South"] }));

        // Channels is an object keyed by channel name. Single also checks that South matches
        // exactly one bundle, and index 1 is Ia's second sample.
        Assert.Equal(4.2, (double)bundles.Single()["Channels"]["Ia"][1]);
    }
}
