// Stand-in for the alarm library's filters, their cleaning and their sanitising against the user's sources.
using System;
using System.Linq;
using System.Web;
using Framework.Web.Types.Authorization;

namespace Generic.Alarms.Types.Filters;

/// <summary>
/// Limits records to some sources and a time span.
/// </summary>
public class FilterBase
{
    /// <summary>
    /// Gets or sets the sources asked for; none means any.
    /// </summary>
    public string[] Sources { get; set; }

    /// <summary>
    /// Gets or sets the start of the time span (UTC); null leaves it open.
    /// </summary>
    public DateTime? StartTimeUtc { get; set; }

    /// <summary>
    /// Gets or sets the end of the time span (UTC); null leaves it open.
    /// </summary>
    public DateTime? EndTimeUtc { get; set; }

    /// <summary>
    /// Tells whether a record of the source at that time passes the filter.
    /// </summary>
    public bool Matches(string source, DateTime timeUtc)
    {
        return (Sources == null || Sources.Length == 0 || Sources.Contains(source))
            && (StartTimeUtc == null || timeUtc >= StartTimeUtc)
            && (EndTimeUtc == null || timeUtc <= EndTimeUtc);
    }
}

/// <summary>
/// Limits records to some power quality categories.
/// </summary>
public class PQFilter
{
    /// <summary>
    /// Gets or sets the categories asked for; none means any.
    /// </summary>
    public string[] Categories { get; set; }
}

/// <summary>
/// Limits records to some load loss categories.
/// </summary>
public class LoadLossFilter
{
    /// <summary>
    /// Gets or sets the categories asked for; none means any.
    /// </summary>
    public string[] Categories { get; set; }
}

/// <summary>
/// Filter of alarms.
/// </summary>
public class AlarmFilter : FilterBase
{
    /// <summary>
    /// Gets or sets the power quality categories asked for.
    /// </summary>
    public PQFilter PQFilter { get; set; }

    /// <summary>
    /// Gets or sets the load loss categories asked for.
    /// </summary>
    public LoadLossFilter LoadChangeFilter { get; set; }

    /// <summary>
    /// Gets or sets the number of alarms a page; 0 or less gives all.
    /// </summary>
    public int PageSize { get; set; }
}

/// <summary>
/// Filter of incidents.
/// </summary>
public class IncidentFilter : FilterBase
{
    /// <summary>
    /// Gets or sets the power quality categories asked for.
    /// </summary>
    public PQFilter PQFilter { get; set; }

    /// <summary>
    /// Gets or sets the load loss categories asked for.
    /// </summary>
    public LoadLossFilter LoadChangeFilter { get; set; }

    /// <summary>
    /// Gets or sets the number of incidents a page; 0 or less gives all.
    /// </summary>
    public int PageSize { get; set; }
}

/// <summary>
/// Filter of alarm definitions.
/// </summary>
public class AlarmDefinitionFilter : FilterBase
{
}

/// <summary>
/// Filter of bursts.
/// </summary>
public class BurstFilter : FilterBase
{
}

/// <summary>
/// Filter of raw events.
/// </summary>
public class EventFilter : FilterBase
{
}

/// <summary>
/// Filter of waveform bundles.
/// </summary>
public class WaveformFilter : FilterBase
{
}

/// <summary>
/// Cleans filters as a request sends them and gives their sanitizer.
/// </summary>
public static class FilterSupport
{
    /// <summary>
    /// Gets the sanitizer of filters.
    /// </summary>
    public static FilterSanitizer FilterSanitizerProvider { get; } = new FilterSanitizer();

    /// <summary>
    /// Drops blank categories and splits comma-joined ones.
    /// </summary>
    public static void CleanPQFilterParameter(PQFilter filter, HttpRequestBase request)
    {
        if (filter != null)
        {
            filter.Categories = CleanCategories(filter.Categories);
        }
    }

    /// <summary>
    /// Drops blank categories and splits comma-joined ones.
    /// </summary>
    public static void CleanLoadLossFilterParameter(LoadLossFilter filter, HttpRequestBase request)
    {
        if (filter != null)
        {
            filter.Categories = CleanCategories(filter.Categories);
        }
    }

    /// <summary>
    /// Tells whether the category is among those asked for; none asked for means any.
    /// </summary>
    internal static bool InCategories(string[] categories, string category)
    {
        return categories == null || categories.Length == 0 || categories.Contains(category);
    }

    private static string[] CleanCategories(string[] categories)
    {
        return categories?.Where(category => category != null)
            .SelectMany(category => category.Split(','))
            .Select(category => category.Trim())
            .Where(category => category.Length > 0)
            .ToArray();
    }
}

/// <summary>
/// Limits filters to the sources that the user may see.
/// </summary>
public class FilterSanitizer
{
    /// <summary>
    /// Sanitizes an alarm filter; null when the user may see none of its sources.
    /// </summary>
    public AlarmFilter SanitizeAlarmFilter(AlarmFilter filter, WebUser user) => Sanitize(filter, user);

    /// <summary>
    /// Sanitizes an alarm definition filter; null when the user may see none of its sources.
    /// </summary>
    public AlarmDefinitionFilter SanitizeAlarmDefinitionFilter(AlarmDefinitionFilter filter, WebUser user) => Sanitize(filter, user);

    /// <summary>
    /// Sanitizes a burst filter; null when the user may see none of its sources.
    /// </summary>
    public BurstFilter SanitizeBurstFilter(BurstFilter filter, WebUser user) => Sanitize(filter, user);

    /// <summary>
    /// Sanitizes an event filter; null when the user may see none of its sources.
    /// </summary>
    public EventFilter SanitizeEventsFilter(EventFilter filter, WebUser user) => Sanitize(filter, user);

    /// <summary>
    /// Sanitizes an incident filter; null when the user may see none of its sources.
    /// </summary>
    public IncidentFilter SanitizeIncidentFilter(IncidentFilter filter, WebUser user) => Sanitize(filter, user);

    /// <summary>
    /// Sanitizes a waveform filter; null when the user may see none of its sources.
    /// </summary>
    public WaveformFilter SanitizeWaveformFilter(WaveformFilter filter, WebUser user) => Sanitize(filter, user);

    private static T Sanitize<T>(T filter, WebUser user)
        where T : FilterBase
    {
        if (user.Sources == null || user.Sources.Length == 0)
        {
            return filter;
        }

        string[] sources = filter.Sources == null || filter.Sources.Length == 0 ? user.Sources : filter.Sources.Intersect(user.Sources).ToArray();
        if (sources.Length == 0)
        {
            return null;
        }

        filter.Sources = sources;
        return filter;
    }
}
