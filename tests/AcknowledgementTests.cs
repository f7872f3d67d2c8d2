/*
 * Exercises acknowledgements: history filtered by the alarm's source, acknowledging by alarm,
 * incident and definition, disabling and enabling alarms, and how unknown ids and unreadable dates
 * fail. Results are read back through other controllers, so each assertion checks the change as
 * other actions see it.
 */
using System;
using System.Linq;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.Acknowledgements;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class AcknowledgementTests : ControllerTests
{
    private readonly AcknowledgementDataController controller = Controller<AcknowledgementDataController>("operator");

    [Fact]
    public void HistoryIsFilteredBySourceOfTheAlarm()
    {
        // The filter works on the source of the acknowledged alarm: South has one entry, with
        // comment "Breaker checked", and North none.
        Assert.Equal("Breaker checked", (string)Json(controller.GetAcknowledgementsFiltered(new AcknowledgementFilter { Sources = ["South"] })).Single()["Comment"]);
        Assert.Empty(Json(controller.GetAcknowledgementsFiltered(new AcknowledgementFilter { Sources = ["North"] })));
    }

    [Fact]
    public void AlarmsAreAcknowledgedByAlarmIncidentAndDefinition()
    {
        // The three calls each acknowledge by a different kind of id; each must report Success.
        Assert.True((bool)Json(controller.AcknowledgeAlarms(["A1"], "seen"))["Success"]);
        Assert.True((bool)Json(controller.AcknowledgeIncidents(["I3"], "seen"))["Success"]);
        Assert.True((bool)Json(controller.AcknowledgeAlarmDefinitions(["D1"], "seen"))["Success"]);

        JToken history = Json(controller.GetAcknowledgementsFiltered(new AcknowledgementFilter()));
        // The joined ids fix both order and count; A1 appears twice, so the history holds an entry
        // per acknowledgement, not one per alarm.
        Assert.Equal("A3,A1,A4,A1,A2", string.Join(",", history.Select(a => (string)a["AlarmId"])));
        // The newest entry carries the acting user's id.
        Assert.Equal("operator", (string)history.Last()["UserId"]);
        // After the three calls no alarm this user may see stays unacknowledged.
        Assert.Equal(0, (int)Json(Controller<AlarmStatusDataController>("operator").GetAlarmStatusCounts())["Unacknowledged"]);
    }

    [Fact]
    public void AlarmsAreDisabledAndEnabled()
    {
        AlarmDataController alarms = Controller<AlarmDataController>("operator");

        // Disabling takes the time as text in ISO 8601 UTC form; enabling at 823 passes no time.
        Assert.True((bool)Json(controller.DisableAlarmsById(["A1"], true, "2026-01-07T08:00:00Z"))["Success"]);
        Assert.True((bool)Json(controller.DisableAlarmsById(["A4"], false, null))["Success"]);

        JToken disabled = Json(alarms.GetAlarmByIdDataRequest("A1", false, false));
        Assert.True((bool)disabled["IsDisabled"]);
        // The disabled time comes back as the same instant that was sent as text.
        Assert.Equal(new DateTime(2026, 1, 7, 8, 0, 0), (DateTime)disabled["DisabledTimeUtc"]);
        JToken enabled = Json(alarms.GetAlarmByIdDataRequest("A4", false, false));
        Assert.False((bool)enabled["IsDisabled"]);
        // Enabling clears the disabled time to JSON null.
        Assert.Equal(JTokenType.Null, enabled["DisabledTimeUtc"].Type);
    }

    [Fact]
    public void UnknownIdsAndUnreadableDatesFail()
    {
        // One unknown id makes the call report failure, and its message names that id.
        JToken status = Json(controller.AcknowledgeAlarms(["ZZ", "A1"], "seen"));
        Assert.False((bool)status["Success"]);
        Assert.Contains("ZZ", (string)status["Message"]);
        // Two stay unacknowledged, one fewer than the three the status count test expects for this
        // user, so the known A1 is still acknowledged though the call fails.
        Assert.Equal(2, (int)Json(Controller<AlarmStatusDataController>("operator").GetAlarmStatusCounts())["Unacknowledged"]);

        // The unreadable time "soon" fails the call, and the alarm stays enabled.
        Assert.False((bool)Json(controller.DisableAlarmsById(["A1"], true, "soon"))["Success"]);
        Assert.False((bool)Json(Controller<AlarmDataController>("operator").GetAlarmByIdDataRequest("A1", false, false))["IsDisabled"]);
    }
}
