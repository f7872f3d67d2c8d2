/*
 * Checks listing, reading, saving and deleting alarm views against the shipped store, along with
 * the ownership and privilege rules on changes. Each controller acts as the named user, and all of
 * them share the store that the base class reloads before each test. In the shipped data V1 is the
 * only system view, and operator can save and delete V2 but not V3.
 */
using System.Linq;
using Applications.Web.AlarmViewer.Controllers;
using Generic.Alarms.Types.AlarmViews;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class AlarmViewsTests : ControllerTests
{
    [Fact]
    public void ViewsAreListedReadSavedAndDeleted()
    {
        AlarmViewsController controller = Controller<AlarmViewsController>("operator");

        Assert.Equal("V1,V2,V3", Keys(controller.GetAllViewItems()));
        Assert.Equal("V1", Keys(controller.GetSystemViewItems()));
        // Each list entry is a key/value pair whose value is itself a JSON string, so the view is
        // parsed a second time to read its Name.
        Assert.Equal("All alarms", (string)JToken.Parse((string)Json(controller.GetAllViewItems())[0]["value"])["Name"]);
        Assert.Equal("My alarms", (string)Json(controller.GetViewItem("V2"))["Name"]);

        // Saving serves both to create a view with a new id (V9) and to overwrite an existing one
        // (V2).
        Assert.Equal(200, Status(controller.SaveViewItem(new AlarmViewState { Id = "V9", Name = "Mine", OwnerId = "operator" })));
        Assert.Equal(200, Status(controller.SaveViewItem(new AlarmViewState { Id = "V2", Name = "Renamed", OwnerId = "operator" })));
        Assert.Equal("Renamed", (string)Json(controller.GetViewItem("V2"))["Name"]);

        // Delete takes comma-separated ids. The unknown id "gone" does not fail the request, and
        // V9 and V2 are removed.
        Assert.Equal(200, Status(controller.DeleteViewItem("V9,V2,gone")));
        Assert.Equal("V1,V3", Keys(controller.GetAllViewItems()));
        Assert.Equal(404, Status(controller.GetViewItem("V2")));
    }

    [Fact]
    public void ChangesNeedOwnershipOrPrivilege()
    {
        AlarmViewsController operatorViews = Controller<AlarmViewsController>("operator");
        AlarmViewsController adminViews = Controller<AlarmViewsController>("admin");

        // Admin may delete V3 but not the system view V1.
        Assert.Equal(403, Status(adminViews.DeleteViewItem("V1")));
        // Operator owns V2 but not V3, and the whole request is refused: the next line shows V2 is
        // still listed.
        Assert.Equal(403, Status(operatorViews.DeleteViewItem("V2,V3")));
        Assert.Equal("V1,V2,V3", Keys(operatorViews.GetAllViewItems()));
        Assert.Equal(200, Status(adminViews.DeleteViewItem("V3")));

        // A user cannot save a view for another owner, a guest cannot save even one it owns, and
        // north cannot overwrite operator's V2. Admin can save on operator's behalf.
        Assert.Equal(403, Status(operatorViews.SaveViewItem(new AlarmViewState { Id = "V8", OwnerId = "north" })));
        Assert.Equal(403, Status(Controller<AlarmViewsController>("guest").SaveViewItem(new AlarmViewState { Id = "V8", OwnerId = "guest" })));
        Assert.Equal(403, Status(Controller<AlarmViewsController>("north").SaveViewItem(new AlarmViewState { Id = "V2", OwnerId = "north" })));
        Assert.Equal(200, Status(adminViews.SaveViewItem(new AlarmViewState { Id = "V2", OwnerId = "operator" })));

        // Creating a system view is refused for operator.
        Assert.Equal(403, Status(operatorViews.SaveViewItem(new AlarmViewState { Id = "V7", OwnerId = "operator", IsSystem = true })));
        // Updating a view operator owns succeeds, but the OwnerId and IsSystem sent are not taken:
        // the view keeps its owner and does not join the system list.
        Assert.Equal(200, Status(operatorViews.SaveViewItem(new AlarmViewState { Id = "V2", OwnerId = "north", IsSystem = true })));
        Assert.Equal("operator", (string)Json(operatorViews.GetViewItem("V2"))["OwnerId"]);
        Assert.Equal("V1", Keys(operatorViews.GetSystemViewItems()));
    }

    /// <summary>
    /// Joins the "key" of each entry in a list result, which gives view ids in listed order.
    /// </summary>
    private static string Keys(System.Web.Mvc.ActionResult result)
    {
        return string.Join(",", Json(result).Select(view => (string)view["key"]));
    }
}
