/*
 * Serves saved alarm views over HTTP, with all storage going through
 * AlarmViewSupport.AlarmViewProvider. It can list all views or only the system views, fetch one
 * view by id, delete a comma-separated batch of views, and save a view. Every action needs
 * AlarmViewer.AccessApplication. Deleting and saving also check the view's owner, its system flag
 * and the DeleteAny, Own and EditAny privileges before the provider is called.
 */
#define CODE_ANALYSIS

using Framework.Web.Base;
using Framework.Web.Filters;
using System.Linq;
using System.Collections.Generic;
using Framework.Web.Types.Authorization;
using System.Diagnostics.CodeAnalysis;
using Generic.Alarms.Types.AlarmViews;
using System;
using Framework.Web.Types;
using System.Web.Mvc;
using Generic.Alarms.Types;

namespace Applications.Web.AlarmViewer.Controllers;

[RoutePrefix("AlarmViews")]
public class AlarmViewsController : WebControllerBase
{
    #region [ Constructors ]

    public AlarmViewsController() : 
        base(LOCATION)
    {
    }

    #endregion

    #region [ Methods ]

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("all")]
    public ActionResult GetAllViewItems()
    {
        IEnumerable<AlarmViewState> alarmViews = AlarmViewSupport.AlarmViewProvider.GetAllAlarmViews();
        // Each view becomes a pair: key is the id in invariant culture, and value is the whole
        // state serialized to a JSON string, so the client gets the state as a nested string.
        return GetResult(alarmViews.Select(i => new
        {
            key = i.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
            value = JsonSerializer.Serialize(i)
        }));
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("system")]
    public ActionResult GetSystemViewItems()
    {
        IEnumerable<AlarmViewState> alarmViews = AlarmViewSupport.AlarmViewProvider.GetSystemAlarmViews();
        return GetResult(alarmViews.Select(i => new
        {
            key = i.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
            value = JsonSerializer.Serialize(i)
        }));
    }

    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("view/{id}")]
    public ActionResult GetViewItem(string id)
    {
        // An empty id throws instead of returning a not-found response.
        if (string.IsNullOrEmpty(id)) 
            throw new ArgumentNullException(nameof(id), "The id parameter was null or empty.");

        AlarmViewState alarmView = AlarmViewSupport.AlarmViewProvider.GetAlarmView(id);

        // A missing view gives a not-found response that names the requested id.
        return alarmView == null ? GetNotFoundResponse("No such entity: " + id) : GetResult(alarmView);
    }

    [HttpDelete]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("view/delete")]
    public ActionResult DeleteViewItem(string ids)
    {
        if (string.IsNullOrEmpty(ids))
            throw new ArgumentNullException(nameof(ids), "The ids parameter was null or empty.");

        // Go through the list of IDs checking that they can be deleted by this user.
        string[] splits = ids.Split([','], StringSplitOptions.RemoveEmptyEntries);
        List<string> deleteables = [];

        foreach (string split in splits)
        {
            AlarmViewState delState = AlarmViewSupport.AlarmViewProvider.GetAlarmView(split);

            // Ids with no stored view are skipped without error.
            if (delState == null)
                continue;

            // No one can delete a system view. Otherwise the caller must own the view or hold
            // DeleteAny. One failing id stops the whole request before anything is deleted.
            if (delState.IsSystem || !(CurrentUser.IsCurrentUser(delState.OwnerId) || CurrentUserHasPrivilege("AlarmViewer.DeleteAny")))
                return GetAuthorizationFailedResponse("Alarm View State", split);

            deleteables.Add(split);
        }

        // Once the authorization checks out, go through and delete them all.
        foreach (string delete in deleteables)
        {
            AlarmViewSupport.AlarmViewProvider.DeleteAlarmView(delete);
        }

        // This returns OK even when none of the ids matched a stored view.
        return GetOkResponse();
    }

    [HttpPost]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("view/save")]
    public ActionResult SaveViewItem(AlarmViewState viewState)
    {
        if (viewState == null) 
            throw new ArgumentNullException(nameof(viewState));

        // Whether a view with the submitted id already exists decides between the create rule and
        // the update rule below.
        AlarmViewState existingState = AlarmViewSupport.AlarmViewProvider.GetAlarmView(viewState.Id);

        bool allow;

        // A new view may only be created for the caller themselves, only with AlarmViewer.Own, and
        // never as a system view.
        if (existingState == null)
            allow = CurrentUser.IsCurrentUser(viewState.OwnerId) && CurrentUserHasPrivilege("AlarmViewer.Own") && !viewState.IsSystem;
        else
            allow = (CurrentUser.IsCurrentUser(existingState.OwnerId) && CurrentUserHasPrivilege("AlarmViewer.Own") || CurrentUserHasPrivilege("AlarmViewer.EditAny"));

        if (!allow)
            return GetAuthorizationFailedResponse("Alarm View State", viewState.Id);

        // An existing view keeps its owner and system status; the rest of the submitted state is saved.
        if (existingState != null)
        {
            viewState.OwnerId = existingState.OwnerId;
            viewState.IsSystem = existingState.IsSystem;
        }

        // The submitted state is saved under its own id, and this same call both creates and
        // updates.
        AlarmViewSupport.AlarmViewProvider.SaveAlarmView(viewState);

        return GetOkResponse();
    }

    #endregion

    #region [ Members ]

    // Constants
    private const string LOCATION = "Alarm Views Service";

    #endregion
}
