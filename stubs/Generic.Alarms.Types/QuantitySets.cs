// Stand-in for the alarm library's measurement quantity sets over the AlarmStore.
using System.Collections.Generic;

namespace Generic.Alarms.Types.QuantitySets;

/// <summary>
/// A named set of measured quantities.
/// </summary>
public class QuantitySet
{
    public string Name { get; set; }

    public string[] Quantities { get; set; }
}

/// <summary>
/// Gives the quantity set provider.
/// </summary>
public static class QuantitySetSupport
{
    /// <summary>
    /// Gets the quantity set provider.
    /// </summary>
    public static QuantitySetProvider QuantitySetProvider { get; } = new QuantitySetProvider();
}

/// <summary>
/// Reads quantity sets from the alarm store.
/// </summary>
public class QuantitySetProvider
{
    /// <summary>
    /// Gives every quantity set.
    /// </summary>
    public IReadOnlyCollection<QuantitySet> GetQuantitySets()
    {
        return AlarmStore.Current.QuantitySets;
    }
}
