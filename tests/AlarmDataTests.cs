/*
 * Checks the alarm, definition and status controllers against the store's data: category lists,
 * filtering and sort order, lookups with optional events, paging, status counts per user, and 404
 * for unknown ids. Ids and Counts flatten results into comma-joined strings so each expectation is
 * one string comparison.
 */
using System;
using System.Linq;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.Filters;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class AlarmDataTests : ControllerTests
{
    private readonly AlarmDataController controller = Controller<AlarmDataController>("operator");

    [Fact]
    public void AlarmCategoriesAreListed()
    {
        JToken categories = Json(controller.GetAlarmCategories());

        // Each group has a Name and Items; the expected string keeps groups and items in the order
        // the action returns them.
        Assert.Equal("Protection:Trip;Power Quality:Sag,Transient", string.Join(";", categories.Select(c => c["Name"] + ":" + string.Join(",", c["Items"]))));
        Assert.Equal(new[] { "Sag", "Transient" }, Json(controller.GetAlarmPowerQualityCategories()).Values<string>());
    }

    [Fact]
    public void AlarmsAreFilteredAndSortedOldestFirst()
    {
        // An empty filter passes every alarm, and the result is sorted by time, oldest first.
        Assert.Equal("A4,A1,A2,A3", Ids(controller.GetAlarmsDataRequest(new AlarmFilter())));
        // Cleaning as CleanPQFilterParameter does turns ["Swell,Sag", " "] into ["Swell", "Sag"];
        // left comma-joined, the entry would match no category.
        Assert.Equal("A1,A2", Ids(controller.GetAlarmsDataRequest(new AlarmFilter { Sources = ["North"], PQFilter = new PQFilter { Categories = ["Swell,Sag", " "] } })));
        // The load loss entry splits into Minor and Major alike, and the start bound is inclusive,
        // as Matches tests time >= start.
        Assert.Equal("A1,A3", Ids(controller.GetAlarmsDataRequest(new AlarmFilter { LoadChangeFilter = new LoadLossFilter { Categories = ["Minor,Major"] }, StartTimeUtc = new DateTime(2026, 1, 5, 1, 0, 0) })));
    }

    [Fact]
    public void AlarmIsFoundByIdAndByEventIdWithItsEvents()
    {
        // The two flags ask for events and power quality events; with both true each list is
        // filled.
        JToken alarm = Json(controller.GetAlarmByIdDataRequest("A1", true, true));
        Assert.Equal("E1", (string)alarm["Events"].Single()["Id"]);
        Assert.Equal("P1", (string)alarm["PQEvents"].Single()["Id"]);

        JToken byEvent = Json(controller.GetAlarmByEventId("E3", true, false));
        Assert.Equal("A3", (string)byEvent["Id"]);
        Assert.Equal("E3", (string)byEvent["Events"].Single()["Id"]);
        // With the second flag false, PQEvents is JSON null, not an empty array.
        Assert.Equal(JTokenType.Null, byEvent["PQEvents"].Type);
    }

    [Fact]
    public void AlarmsOfIncidentsAndOfDefinitionArePaged()
    {
        // After the two flags come page size then page number; size 0 gives all three, and with
        // size 2 page 1 holds A3,A1 and page 2 holds only A2.
        Assert.Equal("A3,A1,A2", Ids(controller.GetAlarmsForIncidentDataRequest(["I1", "I2"], false, false, 0, 1)));
        Assert.Equal("A2", Ids(controller.GetAlarmsForIncidentDataRequest(["I1", "I2"], false, false, 2, 2)));
        // Here the page arguments come before the flags.
        Assert.Equal("A2", Ids(controller.GetAlarmsForAlarmDefinitionDataRequest("D1", 1, 2, false, false)));
    }

    [Fact]
    public void AlarmDefinitionsAreSortedRecentFirstAndFoundById()
    {
        AlarmDefinitionDataController definitions = Controller<AlarmDefinitionDataController>("operator");

        // Definitions come most recent first; a single id at 903 gives one object, not a list.
        Assert.Equal("D2,D1,D3", Ids(definitions.GetAlarmDefinitionsDataRequest(new AlarmDefinitionFilter())));
        Assert.Equal("Feeder trip", (string)Json(definitions.GetAlarmDefinitionsDataRequest("D2"))["Name"]);
    }

    [Fact]
    public void StatusCountsCoverTheSourcesTheUserMaySee()
    {
        // Total, unacknowledged and disabled: "north" sees two alarms and none disabled, so the
        // counts cover only the user's sources.
        Assert.Equal("4,3,1", Counts("operator"));
        Assert.Equal("2,2,0", Counts("north"));
    }

    [Fact]
    public void UnknownIdsAreNotFound()
    {
        // Each lookup of an unknown id gives 404, including the lists at 918 and 922 whose only id
        // is unknown.
        Assert.Equal(404, Status(controller.GetAlarmByIdDataRequest("ZZ", false, false)));
        Assert.Equal(404, Status(controller.GetAlarmByEventId("ZZ", false, false)));
        Assert.Equal(404, Status(controller.GetAlarmsForIncidentDataRequest(["ZZ"], false, false, 0, 1)));
        Assert.Equal(404, Status(controller.GetAlarmsForAlarmDefinitionDataRequest("ZZ", 0, 1, false, false)));
        Assert.Equal(404, Status(Controller<AlarmDefinitionDataController>("operator").GetAlarmDefinitionsDataRequest("ZZ")));
        Assert.Equal(404, Status(Controller<IncidentDataController>("operator").GetIncidentByIdDataRequest("ZZ")));
        Assert.Equal(404, Status(Controller<PQEventDataController>("operator").GetPQEventsById(["ZZ"])));
    }

    private static string Counts(string user)
    {
        JToken counts = Json(Controller<AlarmStatusDataController>(user).GetAlarmStatusCounts());
        // The order Total, Unacknowledged, Disabled matches the strings at 909 and 910.
        return $"{counts["Total"]},{counts["Unacknowledged"]},{counts["Disabled"]}";
    }
}
