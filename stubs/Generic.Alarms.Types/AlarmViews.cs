// Stand-in for the alarm library's saved alarm views over the AlarmStore.
using System.Collections.Generic;
using System.Linq;

namespace Generic.Alarms.Types.AlarmViews;

/// <summary>
/// A saved alarm view: a user's own, or a system view.
/// </summary>
public class AlarmViewState
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string OwnerId { get; set; }

    public bool IsSystem { get; set; }
}

/// <summary>
/// Gives the alarm view provider.
/// </summary>
public static class AlarmViewSupport
{
    /// <summary>
    /// Gets the alarm view provider.
    /// </summary>
    public static AlarmViewProvider AlarmViewProvider { get; } = new AlarmViewProvider();
}

/// <summary>
/// Reads, saves and deletes alarm views in the alarm store.
/// </summary>
public class AlarmViewProvider
{
    /// <summary>
    /// Gives every alarm view.
    /// </summary>
    public IEnumerable<AlarmViewState> GetAllAlarmViews()
    {
        return AlarmStore.Current.AlarmViews.ToList();
    }

    /// <summary>
    /// Gives the system alarm views.
    /// </summary>
    public IEnumerable<AlarmViewState> GetSystemAlarmViews()
    {
        return AlarmStore.Current.AlarmViews.Where(v => v.IsSystem).ToList();
    }

    /// <summary>
    /// Gives the alarm view, or null.
    /// </summary>
    public AlarmViewState GetAlarmView(string id)
    {
        return AlarmStore.Current.AlarmViews.FirstOrDefault(v => v.Id == id);
    }

    /// <summary>
    /// Replaces the alarm view of the same id, or adds it.
    /// </summary>
    public void SaveAlarmView(AlarmViewState viewState)
    {
        DeleteAlarmView(viewState.Id);
        AlarmStore.Current.AlarmViews.Add(viewState);
    }

    /// <summary>
    /// Deletes the alarm view.
    /// </summary>
    public void DeleteAlarmView(string id)
    {
        AlarmStore.Current.AlarmViews.RemoveAll(v => v.Id == id);
    }
}
