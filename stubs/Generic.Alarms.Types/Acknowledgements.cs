// Stand-in for the alarm library's acknowledgements and alarm disabling over the AlarmStore.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Framework.Web.Types.Authorization;
using Generic.Alarms.Types.Alarms;
using Generic.Alarms.Types.Filters;

namespace Generic.Alarms.Types.Acknowledgements;

/// <summary>
/// An acknowledgement as the viewer shows it.
/// </summary>
public interface IAcknowledgementDisplay
{
}

/// <summary>
/// A user's acknowledgement of an alarm.
/// </summary>
public class Acknowledgement : IAcknowledgementDisplay
{
    public string AlarmId { get; set; }

    public string UserId { get; set; }

    public string Comment { get; set; }

    public DateTime TimestampUtc { get; set; }
}

/// <summary>
/// Filter of acknowledgements, by their alarms' sources and their time.
/// </summary>
public class AcknowledgementFilter : FilterBase
{
}

/// <summary>
/// How an operation went.
/// </summary>
public class OperationStatus
{
    public bool Success { get; set; }

    public string Message { get; set; }
}

/// <summary>
/// Gives the acknowledgement data provider.
/// </summary>
public static class AcknowledgementSupport
{
    /// <summary>
    /// Gets the acknowledgement data provider.
    /// </summary>
    public static AcknowledgementDataProvider AcknowledgementDataProvider { get; } = new AcknowledgementDataProvider();
}

/// <summary>
/// Reads and records acknowledgements, and disables alarms, in the alarm store.
/// </summary>
public class AcknowledgementDataProvider
{
    /// <summary>
    /// Gives the acknowledgements that pass the filter.
    /// </summary>
    public IReadOnlyCollection<IAcknowledgementDisplay> GetAcknowledgements(AcknowledgementFilter filter)
    {
        AlarmStore store = AlarmStore.Current;
        return store.Acknowledgements
            .Where(ack => filter.Matches(store.Alarms.FirstOrDefault(a => a.Id == ack.AlarmId)?.SourceName, ack.TimestampUtc))
            .ToList();
    }

    /// <summary>
    /// Acknowledges the alarms.
    /// </summary>
    public OperationStatus AcknowledgeAlarmsByAlarmId(string[] ids, WebUser user, string comment)
    {
        return ForEachAlarm(ids, (alarm, id) => alarm.Id == id, alarm => Acknowledge(alarm, user, comment));
    }

    /// <summary>
    /// Acknowledges the alarms of the incidents.
    /// </summary>
    public OperationStatus AcknowledgeAlarmsByIncidentId(string[] ids, WebUser user, string comment)
    {
        return ForEachAlarm(ids, (alarm, id) => alarm.IncidentId == id, alarm => Acknowledge(alarm, user, comment));
    }

    /// <summary>
    /// Acknowledges the alarms of the alarm definitions.
    /// </summary>
    public OperationStatus AcknowledgeAlarmsByAlarmDefinitionId(string[] ids, WebUser user, string comment)
    {
        return ForEachAlarm(ids, (alarm, id) => alarm.AlarmDefinitionId == id, alarm => Acknowledge(alarm, user, comment));
    }

    /// <summary>
    /// Disables the alarms from the date and time given, or enables them; an unreadable date and time changes nothing.
    /// </summary>
    public OperationStatus DisableAlarm(string[] ids, WebUser user, bool isDisable, string dateTime)
    {
        DateTime disabledTimeUtc = default;
        if (isDisable && !DateTime.TryParse(dateTime, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out disabledTimeUtc))
        {
            return new OperationStatus { Message = "Unreadable date and time: " + dateTime };
        }

        return ForEachAlarm(ids, (alarm, id) => alarm.Id == id, alarm =>
        {
            alarm.IsDisabled = isDisable;
            alarm.DisabledTimeUtc = isDisable ? disabledTimeUtc : null;
        });
    }

    private static void Acknowledge(Alarm alarm, WebUser user, string comment)
    {
        AlarmStore.Current.Acknowledgements.Add(new Acknowledgement { AlarmId = alarm.Id, UserId = user.Id, Comment = comment, TimestampUtc = DateTime.UtcNow });
    }

    private static OperationStatus ForEachAlarm(string[] ids, Func<Alarm, string, bool> names, Action<Alarm> action)
    {
        List<string> unmatched = [];
        foreach (string id in ids)
        {
            List<Alarm> alarms = AlarmStore.Current.Alarms.Where(alarm => names(alarm, id)).ToList();
            alarms.ForEach(action);
            if (alarms.Count == 0)
            {
                unmatched.Add(id);
            }
        }

        return new OperationStatus { Success = unmatched.Count == 0, Message = unmatched.Count == 0 ? null : "No alarm found for " + string.Join(",", unmatched) };
    }
}
