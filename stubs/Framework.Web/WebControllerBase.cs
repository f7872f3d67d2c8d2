// Stand-in for the web framework's controller base: JSON results, status responses and the signed-in user.
using System.Net;
using System.Web.Mvc;
using Framework.Web.Types;
using Framework.Web.Types.Authorization;

namespace Framework.Web.Base;

/// <summary>
/// Base of the web services: answers with JSON or with a status code whose description names the service.
/// </summary>
public abstract class WebControllerBase : Controller
{
    private readonly string location;

    /// <summary>
    /// Initializes a new instance of the <see cref="WebControllerBase"/> class.
    /// </summary>
    /// <param name="location">The name of the service, given in its responses.</param>
    protected WebControllerBase(string location)
    {
        this.location = location;
    }

    /// <summary>
    /// Gets the signed-in user of this request, or null.
    /// </summary>
    protected WebUser CurrentUser => WebUser.FromRequest(Request);

    /// <summary>
    /// Tells whether the signed-in user holds the privilege.
    /// </summary>
    protected bool CurrentUserHasPrivilege(string privilege)
    {
        return CurrentUser?.HasPrivilege(privilege) == true;
    }

    /// <summary>
    /// Answers with the data as JSON.
    /// </summary>
    protected ActionResult GetResult(object data)
    {
        return Content(JsonSerializer.Serialize(data), "application/json");
    }

    /// <summary>
    /// Answers 200 with no data.
    /// </summary>
    protected ActionResult GetOkResponse()
    {
        return new HttpStatusCodeResult(HttpStatusCode.OK);
    }

    /// <summary>
    /// Answers 404.
    /// </summary>
    protected ActionResult GetNotFoundResponse(string message)
    {
        return GetStatusResponse(HttpStatusCode.NotFound, message);
    }

    /// <summary>
    /// Answers 400.
    /// </summary>
    protected ActionResult GetInvalidRequestResponse(string message)
    {
        return GetStatusResponse(HttpStatusCode.BadRequest, message);
    }

    /// <summary>
    /// Answers 403, naming the refused operation and the id it was asked for.
    /// </summary>
    protected ActionResult GetAuthorizationFailedResponse(string operation, string id)
    {
        return GetStatusResponse(HttpStatusCode.Forbidden, operation + " refused " + id);
    }

    private ActionResult GetStatusResponse(HttpStatusCode code, string message)
    {
        return new HttpStatusCodeResult(code, location + ": " + message);
    }
}
