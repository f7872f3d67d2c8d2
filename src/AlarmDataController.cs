using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Framework.Web.Types.General;
using Generic.Alarms.Types.Alarms;
using Generic.Alarms.Types.Filters;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// AlarmData web services.
    /// </summary>
    [RoutePrefix("AlarmData")]
    public class AlarmDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for alarmsAssociatedToIncident services with route parameter.
        /// </summary>
        private const string AlarmsByIncidentIdUriPath = "incidentid";

        /// <summary>
        /// string constant for alarmsAssociatedToAlarmDefinition services with route parameter.
        /// </summary>
        private const string AlarmsByAlarmDefinitionIdUriPath = "alarmdefinitionid";

        /// <summary>
        /// string constant for alarms with filtering services with route parameter.
        /// </summary>
        private const string AlarmsFilteredDataUriPath = "";

        /// <summary>
        /// string constant for alarmById services with route parameter id.
        /// </summary>
        private const string AlarmByIdDataUriPath = "alarmId";

        /// <summary>
        /// string constant for alarmByEventId services with route parameter eventId.
        /// </summary>
        private const string AlarmByEventIdUriPath = "eventId";

        /// <summary>
        /// string constant for alarm category services with route parameter.
        /// </summary>
        private const string AlarmCategoriesPath = "alarmCategories";

        /// <summary>
        /// string constant for alarm power quality category services with route parameter.
        /// </summary>
        private const string AlarmPowerQualityCategoriesPath = "alarmPQCategories";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDataController"/> class.
        /// </summary>
        public AlarmDataController()
            : base("Alarm Data Service")
        {
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of alarm classification data.
        /// </summary>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpGet]
        [WebAuthorize]
        [CompressFilter]
        [Route(AlarmCategoriesPath)]
        public ActionResult GetAlarmCategories()
        {
            // These category routes only need an authenticated user at the attribute level; access
            // is then granted to either the AlarmViewer or the WebReach privilege, which a single
            // WebAuthorize privilege could not express.
            if (!CurrentUserHasPrivilege("AlarmViewer.AccessApplication") && !CurrentUserHasPrivilege("WebReach.AccessApplication"))
            {
                // The failed check returns a response instead of throwing, naming the action for
                // the caller.
                return GetAuthorizationFailedResponse(nameof(GetAlarmCategories), string.Empty);
            }

            // Classification data is the same for every user, so no user is passed to the
            // provider.
            IReadOnlyCollection<ItemGroup> classificationData = AlarmSupport.AlarmDataProvider.GetAlarmClassificationData();

            return classificationData != null ? GetResult(classificationData) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of alarm power quality classification data.
        /// </summary>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpGet]
        [WebAuthorize]
        [CompressFilter]
        [Route(AlarmPowerQualityCategoriesPath)]
        public ActionResult GetAlarmPowerQualityCategories()
        {
            // Same either-privilege rule as the alarm categories route, so WebReach users can read
            // these lists too.
            if (!CurrentUserHasPrivilege("AlarmViewer.AccessApplication") && !CurrentUserHasPrivilege("WebReach.AccessApplication"))
            {
                return GetAuthorizationFailedResponse(nameof(GetAlarmPowerQualityCategories), string.Empty);
            }

            // A null list is reported as an invalid request rather than as an empty list.
            IReadOnlyCollection<string> pqClassificationData = AlarmSupport.AlarmDataProvider.GetAlarmPowerQualityClassifications();

            return pqClassificationData != null ? GetResult(pqClassificationData) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm information for the supplied incident id(s).
        /// </summary>
        /// <param name="incidentIds">The incident ids list.</param>
        /// <param name="includeEvents">Indicates that the original events shall be included into the Alarm object.</param>
        /// <param name="includePQEvents">Indicates that the power quality event(s) shall be included into the Alarm object.</param>
        /// <param name="pageSize">The number of results per page.</param>
        /// <param name="pageNumber">The page number to return.</param>
        /// <returns>Json object containing the incident data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmsByIncidentIdUriPath)]
        public ActionResult GetAlarmsForIncidentDataRequest(string[] incidentIds, bool includeEvents, bool includePQEvents, int pageSize, int pageNumber)
        {
            // incidentIds and the paging values go to the provider unchecked; a null array is not
            // rejected here.
            IReadOnlyCollection<IAlarmDisplay>
                alarms = AlarmSupport.AlarmDataProvider.GetAlarmsForIncidentData(incidentIds, pageSize, pageNumber, includeEvents, includePQEvents);

            // The not found message joins the ids with commas, for example two ids become "a,b";
            // string.Join throws when incidentIds is null.
            return alarms != null ? GetResult(alarms) : GetNotFoundResponse(string.Join(",", incidentIds));
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm data request for the supplied alarm id.
        /// </summary>
        /// <param name="alarmId">The Alarm id.</param>
        /// <param name="includeEvents">Indicates that the original events shall be included into the Alarm object.</param>
        /// <param name="includePQEvents">Indicates that the power quality event(s) shall be included into the Alarm object.</param>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmByIdDataUriPath)]
        public ActionResult GetAlarmByIdDataRequest(string alarmId, bool includeEvents, bool includePQEvents)
        {
            // alarmId is not checked here; a null or unknown id is expected to come back as a null
            // alarm.
            IAlarmDisplay alarm = AlarmSupport.AlarmDataProvider.GetAlarmById(alarmId, includeEvents, includePQEvents);

            // A null alarm becomes a not found response naming the requested id.
            return alarm != null ? GetResult(alarm) : GetNotFoundResponse(alarmId);
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm data request for the supplied event id.
        /// </summary>
        /// <param name="eventId">The Event id.</param>
        /// <param name="includeEvents">Determines if includes events in the return data.</param>
        /// <param name="includePQEvents">Determines if includes additional PQ events.</param>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmByEventIdUriPath)]
        public ActionResult GetAlarmByEventId(string eventId, bool includeEvents, bool includePQEvents)
        {
            // Looks up the alarm that the given event belongs to; no alarm gives a not found
            // response naming the event id.
            IAlarmDisplay alarm = AlarmSupport.AlarmDataProvider.GetAlarmByEventId(eventId, includeEvents, includePQEvents);

            return alarm != null ? GetResult(alarm) : GetNotFoundResponse(eventId);
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm information for the supplied alarm definition id.
        /// </summary>
        /// <param name="alarmDefinitionId">The alarm definition id.</param>
        /// <param name="pageSize">The number of results per page.</param>
        /// <param name="pageNumber">The page number to return.</param>
        /// <param name="includeEvents">Indicates that the original events shall be included into the Alarm object.</param>
        /// <param name="includePQEvents">Indicates that the power quality event(s) shall be included into the Alarm object.</param>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmsByAlarmDefinitionIdUriPath)]
        public ActionResult GetAlarmsForAlarmDefinitionDataRequest(string alarmDefinitionId, int pageSize, int pageNumber, bool includeEvents, bool includePQEvents)
        {
            // Paging values are passed through unchanged; the provider decides their range and
            // base.
            IReadOnlyCollection<IAlarmDisplay>
                alarms = AlarmSupport.AlarmDataProvider.GetAlarmsForAlarmDefinitionData(alarmDefinitionId, pageSize, pageNumber, includeEvents, includePQEvents);

            // A null result is reported as not found for the definition id, not as an invalid
            // request.
            return alarms != null ? GetResult(alarms) : GetNotFoundResponse(alarmDefinitionId);
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm information.
        /// </summary>
        /// <param name="filter">An object that contains applicable search parameters.</param>
        /// <returns>Json object containing the alarm data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmsFilteredDataUriPath)]
        public ActionResult GetAlarmsDataRequest(AlarmFilter filter)
        {
            // A missing or unbound filter body is rejected before any cleaning or sanitising.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // The power quality and load change sub-filters are cleaned against the raw Request
            // before sanitising, so sanitising sees the cleaned values.
            FilterSupport.CleanPQFilterParameter(filter.PQFilter, Request);
            FilterSupport.CleanLoadLossFilterParameter(filter.LoadChangeFilter, Request);
            // Sanitising may return null, which is taken as a request that yields no alarms rather
            // than as an error.
            filter = FilterSupport.FilterSanitizerProvider.SanitizeAlarmFilter(filter, CurrentUser);

            // Starts empty so that a null sanitised filter still returns an empty list.
            List<IAlarmDisplay> alarms = new List<IAlarmDisplay>();
            if (filter != null)
            {
                // The provider's result is copied into a List so it can be sorted in place.
                alarms = AlarmSupport.AlarmDataProvider.GetAlarms(filter, 1).ToList();
                // The response is ordered oldest first regardless of the order the provider
                // returns.
                alarms.Sort(AlarmSupport.SortOldestFirst);
            }

            // alarms is never null at this point, so the invalid request branch is not reached.
            return alarms != null ? GetResult(alarms) : GetInvalidRequestResponse("Payload is null");
        }
    }
}
