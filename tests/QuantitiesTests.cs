using Applications.Web.AlarmViewer.Controllers;
using System.Linq;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class QuantitiesTests : ControllerTests
{
    [Fact]
    public void QuantitySetsAreListed()
    {
        var sets = Json(Controller<QuantitiesController>("operator").GetQuantitySets());

        Assert.Equal(new[] { "Voltage", "Current" }, sets.Select(s => (string)s["Name"]));
        Assert.Equal("Vc", (string)sets[0]["Quantities"][2]);
    }
}
