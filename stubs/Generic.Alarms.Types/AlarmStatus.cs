// Stand-in for the alarm library's alarm status counts over the AlarmStore.
using System.Linq;
using Framework.Web.Types.Authorization;
using Generic.Alarms.Types.Alarms;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.AlarmStatus;

/// <summary>
/// Alarm status counts as the viewer shows them.
/// </summary>
public interface IAlarmStatusDisplay
{
}

/// <summary>
/// How many alarms there are, unacknowledged and disabled.
/// </summary>
public class AlarmStatusCounts : IAlarmStatusDisplay
{
    public int Total { get; set; }

    public int Unacknowledged { get; set; }

    public int Disabled { get; set; }
}

/// <summary>
/// Gives the alarm status data provider.
/// </summary>
public static class AlarmStatusSupport
{
    /// <summary>
    /// Gets the alarm status data provider.
    /// </summary>
    public static AlarmStatusDataProvider AlarmStatusDataProvider { get; } = new AlarmStatusDataProvider();
}

/// <summary>
/// Counts alarms in the alarm store.
/// </summary>
public class AlarmStatusDataProvider
{
    /// <summary>
    /// Counts the alarms of the sources that the user may see; an alarm is acknowledged once an acknowledgement names it.
    /// </summary>
    public IAlarmStatusDisplay GetAlarmCounts(WebUser user)
    {
        AlarmStore store = AlarmStore.Current;
        FilterBase visible = new FilterBase { Sources = user.Sources };
        Alarm[] alarms = store.Alarms.Where(a => visible.Matches(a.SourceName, a.StartTimeUtc)).ToArray();
        return new AlarmStatusCounts
        {
            Total = alarms.Length,
            Unacknowledged = alarms.Count(a => !store.Acknowledgements.Any(ack => ack.AlarmId == a.Id)),
            Disabled = alarms.Count(a => a.IsDisabled),
        };
    }
}
