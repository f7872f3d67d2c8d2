/*
 * Covers the incident, load-loss and PQ-event controllers against the shipped store, mostly as the
 * operator user. The tests check category lists, filtering and oldest-first order, lookups by id,
 * incident and source, and how missing ids or a missing view-incidents right show up. A lookup
 * that finds nothing yields 404, 400 or JSON null depending on the action.
 */
using System;
using System.Linq;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.Filters;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class IncidentDataTests : ControllerTests
{
    /// <summary>
    /// Derived-class field initializers run before the base constructor, so this controller exists
    /// before the store reload; the store is only touched once an action runs.
    /// </summary>
    private readonly IncidentDataController controller = Controller<IncidentDataController>("operator");

    [Fact]
    public void IncidentCategoriesAreListed()
    {
        Assert.Equal("Protection,Power Quality", string.Join(",", Json(controller.GetIncidentCategories()).Select(c => c["Name"])));
        Assert.Equal(new[] { "Sag", "Transient" }, Json(controller.GetIncidentPowerQualityCategories()).Values<string>());
    }

    [Fact]
    public void IncidentsAreFilteredSortedOldestFirstAndFoundById()
    {
        // An empty filter returns all three incidents oldest first, so I3 is the earliest.
        Assert.Equal("I3,I1,I2", Ids(controller.GetIncidentDataRequest(new IncidentFilter())));
        // The source list and the PQ category both apply, and only I1 matches both.
        Assert.Equal("I1", Ids(controller.GetIncidentDataRequest(new IncidentFilter { Sources = ["North"], PQFilter = new PQFilter { Categories = ["Sag"] } })));
        Assert.Equal("Sag", (string)Json(controller.GetIncidentByIdDataRequest("I1"))["Type"]);
        Assert.Equal(new[] { "D1" }, Json(controller.GetIncidentUniqueAlarmDefinitionIds("I1")).Values<string>());
    }

    [Fact]
    public void IncidentsNeedViewIncidents()
    {
        IncidentDataController north = Controller<IncidentDataController>("north");

        // For a user without view-incidents, the list comes back empty rather than 403. A lookup
        // by id gives 404, the same as for an unknown id.
        Assert.Empty(Json(north.GetIncidentDataRequest(new IncidentFilter())));
        Assert.Equal(404, Status(north.GetIncidentByIdDataRequest("I1")));
    }

    [Fact]
    public void LoadLossCategoriesAreListed()
    {
        LoadLossDataController loadLoss = Controller<LoadLossDataController>("operator");

        Assert.Equal(new[] { "Major", "Minor" }, Json(loadLoss.GetAlarmLoadLossCategories()).Values<string>());
        Assert.Equal(new[] { "Major", "Minor" }, Json(loadLoss.GetIncidentLoadLossCategories()).Values<string>());
    }

    [Fact]
    public void LoadLossIsFoundBySourceAndTimeAndByIncident()
    {
        LoadLossDataController loadLoss = Controller<LoadLossDataController>("operator");

        // Looks up by source plus time: of the South records, only L2 matches the time given.
        Assert.Equal("L2", Ids(loadLoss.GetLoadLossDataRequest("South", new DateTime(2026, 1, 6, 8, 31, 0))));
        // With a single string the lookup is by incident id, and I2 has both L1 and L2.
        Assert.Equal("L1,L2", Ids(loadLoss.GetLoadLossDataRequest("I2")));
        // An unknown incident id gives 400 here, not 404.
        Assert.Equal(400, Status(loadLoss.GetLoadLossDataRequest("ZZ")));
    }

    [Fact]
    public void PQEventsAreFoundByIdsIncidentAndTransientTime()
    {
        PQEventDataController pqEvents = Controller<PQEventDataController>("operator");

        Assert.Equal("Sag", (string)Json(pqEvents.GetPQEventDataRequest("P1"))["Category"]);
        Assert.Equal(404, Status(pqEvents.GetPQEventDataRequest("ZZ")));
        // Unknown ids in the list are skipped rather than failing the request.
        Assert.Equal("P1,P3", Ids(pqEvents.GetPQEventsById(["P1", "ZZ", "P3"])));
        Assert.Equal("P1,P2", Ids(pqEvents.GetPQEventsByIncidentId("I1")));
        Assert.Equal(404, Status(pqEvents.GetPQEventsByIncidentId("ZZ")));
        // I1 has events P1 and P2, and P2 is returned as its representative.
        Assert.Equal("P2", (string)Json(pqEvents.GetPQEventRepresentativeByIncidentId("I1"))["Id"]);
        Assert.Equal("P3", (string)Json(pqEvents.GetHighSpeedTransientInfo(new DateTime(2026, 1, 5), "East"))["Id"]);
        // When no transient matches the source and day, the result is a JSON null body rather than
        // an error status.
        Assert.Equal(JTokenType.Null, Json(pqEvents.GetHighSpeedTransientInfo(new DateTime(2026, 1, 5), "North")).Type);
    }
}
