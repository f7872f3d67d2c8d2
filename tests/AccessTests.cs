/*
 * Checks which users the controllers let through, that a null alarm filter throws, and what a
 * filter naming only hidden sources gives: an empty JSON list from the list actions, a 400 from
 * the burst and waveform actions. StatusOf turns every result into a status code so both allowed
 * and refused calls compare as numbers.
 */
using System;
using System.Web.Mvc;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.Filters;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class AccessTests : ControllerTests
{
    [Fact]
    public void CategoriesAndWaveformsNeedEitherApplication()
    {
        // Each pair gives a user and the status every call in the loop must give: 200 for
        // "webreach", 403 for "guest".
        foreach ((string user, int status) in new[] { ("webreach", 200), ("guest", 403) })
        {
            Assert.Equal(status, StatusOf(Controller<AlarmDataController>(user).GetAlarmCategories()));
            Assert.Equal(status, StatusOf(Controller<AlarmDataController>(user).GetAlarmPowerQualityCategories()));
            Assert.Equal(status, StatusOf(Controller<IncidentDataController>(user).GetIncidentCategories()));
            Assert.Equal(status, StatusOf(Controller<IncidentDataController>(user).GetIncidentPowerQualityCategories()));
            // An empty WaveformFilter leaves sources and times open, so only the user decides the
            // status.
            Assert.Equal(status, StatusOf(Controller<WaveformDataController>(user).GetWaveformData(new WaveformFilter())));
        }
    }

    [Fact]
    public void NullFilterIsRefused()
    {
        // A null filter must raise ArgumentNullException, not return an empty or error result.
        Assert.Throws<ArgumentNullException>(() => Controller<AlarmDataController>("operator").GetAlarmsDataRequest(null));
    }

    [Fact]
    public void FilterOfSourcesTheUserMayNotSeeGivesNothing()
    {
        // Sanitizing intersects the asked sources with the user's and gives null when none are
        // left; the list actions then answer with an empty array.
        Assert.Empty(Json(Controller<AlarmDataController>("north").GetAlarmsDataRequest(new AlarmFilter { Sources = ["South"] })));
        Assert.Empty(Json(Controller<EventDataController>("north").GetEventsDataRequest(new EventFilter { Sources = ["South"] })));
        Assert.Empty(Json(Controller<AlarmDefinitionDataController>("north").GetAlarmDefinitionsDataRequest(new AlarmDefinitionFilter { Sources = ["South"] })));
        // The burst and waveform actions answer the same empty intersection with 400, not an empty
        // list.
        Assert.Equal(400, Status(Controller<BurstDataController>("north").GetBursts(new BurstFilter { Sources = ["South"] })));
        Assert.Equal(400, Status(Controller<WaveformDataController>("north").GetWaveformData(new WaveformFilter { Sources = ["South"] })));
    }

    private static int StatusOf(ActionResult result)
    {
        // A ContentResult stands for success; any other result is read through Status.
        return result is ContentResult ? 200 : Status(result);
    }
}
