/*
 * Gives read-only access to PQ event data through PQEventSupport.PQEventDataProvider, with every
 * action needing AlarmViewer.AccessApplication. It can return one event by id, the representative
 * event or all events for an incident, several events for a posted list of ids, and high-speed
 * transient info for a trigger time and source system. The route templates come from the constants
 * at the end of the class.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Framework.Web.Base;
using Framework.Web.Filters;
using Framework.Web.Types;
using System.Web.Mvc;
using Framework.Web.Types.Authorization;
using Generic.Alarms.Types;
using Generic.Alarms.Types.Filters;
using Generic.Alarms.Types.PQEvents;

namespace Applications.Web.AlarmViewer.Controllers;

[RoutePrefix("PQEventData")]
public class PQEventDataController : WebControllerBase
{
    #region [ Constructors ]

    public PQEventDataController() : base("PQ Event Data Service")
    {
    }

    #endregion

    #region [ Methods ]

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "pq")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route(PQEventByIdDataUriPath)]
    public ActionResult GetPQEventDataRequest(string pqEventId)
    {
        IPQEventDisplay pqEventDisplay = PQEventSupport.PQEventDataProvider.GetPQEventDisplays(pqEventId);
        // A null result turns into a not-found response whose message is just the requested id.
        return (pqEventDisplay != null) ? GetResult(pqEventDisplay) : GetNotFoundResponse(pqEventId);
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route(PQEventRepresentativeByIncidentIdDataUriPath)]
    public ActionResult GetPQEventRepresentativeByIncidentId(string incidentId)
    {
        // This action has no not-found branch, so the provider's result is passed to GetResult
        // unchanged.
        return GetResult(PQEventSupport.PQEventDataProvider.GetRepresentativePQEvent(incidentId));
    }

    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route(PQEventsByIncidentIdDataUriPath)]
    public ActionResult GetPQEventsByIncidentId(string incidentId)
    {
        var events = PQEventSupport.PQEventDataProvider.GetPQEventsByIncidentId(incidentId);
        // A null list gives not-found, but an empty non-null list is returned as a normal result.
        return (events != null) ? GetResult(events) : GetNotFoundResponse(incidentId);
    }

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "pq")]
    [HttpPost]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route(PQEventsByIdDataUriPath)]
    public ActionResult GetPQEventsById(string[] pqEventIds)
    {
        var events = PQEventSupport.PQEventDataProvider.GetPQEvents(pqEventIds.ToList());
        // The not-found message joins the ids with commas, so ["a","b"] gives "a,b".
        return (events != null) ? GetResult(events) : GetNotFoundResponse(string.Join(",", pqEventIds));
    }

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route(HSTInfoDataPath)]
    public ActionResult GetHighSpeedTransientInfo(DateTime triggerTimestampUtc, string sourceSystemName)
    {
        // Both arguments are bound from route segments, so the timestamp must be written in a form
        // the model binder can parse as a DateTime.
        return GetResult(PQEventSupport.PQEventDataProvider.GetHighSpeedTransientInfo(triggerTimestampUtc, sourceSystemName));
    }
    #endregion

    #region [ Members ]

    private const string PQEventRepresentativeByIncidentIdDataUriPath = "representativeIncidentId/{incidentId}";
    private const string PQEventByIdDataUriPath = "pqEventId/{pqEventId}";
    /// <summary>
    /// This is the same path as the single-event route without its segment: a POST here takes the
    /// id list from the request, while a GET to pqEventId/{pqEventId} fetches one event.
    /// </summary>
    private const string PQEventsByIdDataUriPath = "pqEventId";
    private const string PQEventsByIncidentIdDataUriPath = "incidentId/{incidentId}";
    private const string HSTInfoDataPath = "hstinfo/{triggerTimestampUtc}/{sourceSystemName}";

    #endregion
}
