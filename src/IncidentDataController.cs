using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Framework.Web.Types.General;
using Generic.Alarms.Types.Filters;
using Generic.Alarms.Types.Incidents;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// IncidentData web services.
    /// </summary>
    [RoutePrefix("IncidentData")]
    public class IncidentDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for incidentById services with route parameter.
        /// </summary>
        private const string IncidentByIdDataUriPath = "incidentId/{incidentId}";

        /// <summary>
        /// string constant for incidents services with route parameter.
        /// </summary>
        private const string IncidentsFilteredDataUriPath = "";

        /// <summary>
        /// string constant for incident unique alarm definitions services with route parameter.
        /// </summary>
        private const string IncidentUniqueAlarmDefinitionsDataUriPath = "incidentalarmdefinitions/{incidentId}";

        /// <summary>
        /// string constant for incident category services with route parameter.
        /// </summary>
        private const string IncidentCategoriesPath = "incidentCategories";

        /// <summary>
        /// string constant for incident power quality category services with route parameter.
        /// </summary>
        private const string IncidentPowerQualityCategoriesPath = "incidentPQCategories";

        /// <summary>
        /// Initializes a new instance of the <see cref="IncidentDataController"/> class.
        /// </summary>
        public IncidentDataController()
            : base("Incident Data Service")
        {
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of incident classification data.
        /// </summary>
        /// <returns>Json object containing the incident classification data.</returns>
        [HttpGet]
        [WebAuthorize]
        [CompressFilter]
        [Route(IncidentCategoriesPath)]
        public ActionResult GetIncidentCategories()
        {
            // These category routes only need an authenticated user at the attribute level; access
            // is then granted to either the AlarmViewer or the WebReach privilege.
            if (!CurrentUserHasPrivilege("AlarmViewer.AccessApplication") && !CurrentUserHasPrivilege("WebReach.AccessApplication"))
            {
                return GetAuthorizationFailedResponse(nameof(GetIncidentCategories), string.Empty);
            }

            // Classification data is the same for every user, so no user is passed to the
            // provider.
            IReadOnlyCollection<ItemGroup> classificationData = IncidentSupport.IncidentDataProvider.GetIncidentClassificationData();

            return classificationData != null ? GetResult(classificationData) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of incident power quality classification data.
        /// </summary>
        /// <returns>Json object containing the incident power quality classification data.</returns>
        [HttpGet]
        [WebAuthorize]
        [CompressFilter]
        [Route(IncidentPowerQualityCategoriesPath)]
        public ActionResult GetIncidentPowerQualityCategories()
        {
            // Same either-privilege rule as the incident categories route.
            if (!CurrentUserHasPrivilege("AlarmViewer.AccessApplication") && !CurrentUserHasPrivilege("WebReach.AccessApplication"))
            {
                return GetAuthorizationFailedResponse(nameof(GetIncidentPowerQualityCategories), string.Empty);
            }

            IReadOnlyCollection<string> powerQualityClassificationData = IncidentSupport.IncidentDataProvider.GetIncidentPowerQualityClassifications();

            return powerQualityClassificationData != null ? GetResult(powerQualityClassificationData) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of alarm definition ids given
        /// an incident id.
        /// </summary>
        /// <param name="incidentId">The incident id.</param>
        /// <returns>Json object of alarm definition ids for an incident.</returns>
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(IncidentUniqueAlarmDefinitionsDataUriPath)]
        public ActionResult GetIncidentUniqueAlarmDefinitionIds(string incidentId)
        {
            // incidentId comes from the route segment and is not checked; a null result becomes
            // not found.
            IReadOnlyCollection<string> incidentUniqueAlarmDefinitions = IncidentSupport.IncidentDataProvider.GetIncidentUniqueAlarmDefinitionIds(incidentId);

            return incidentUniqueAlarmDefinitions != null ? GetResult(incidentUniqueAlarmDefinitions) : GetNotFoundResponse(incidentId);
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of incident data based on the
        /// supplied filter parameters.
        /// </summary>
        /// <param name="filter">Object containing the applicable search parameters.</param>
        /// <returns>Json object containing the incident data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(IncidentsFilteredDataUriPath)]
        public ActionResult GetIncidentDataRequest(IncidentFilter filter)
        {
            // A missing or unbound filter body is rejected before the privilege check.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            List<IIncidentDisplay>
                incidentRecords = new List<IIncidentDisplay>();

            // Without ViewIncidents the caller gets an empty list with a normal result, not an
            // authorization failure, so the client sees no incidents rather than an error.
            if (!CurrentUserHasPrivilege("AlarmViewer.ViewIncidents"))
            {
                // Caller doesn't have permission to view incidents
                return GetResult(incidentRecords);
            }

            // The power quality and load change sub-filters are cleaned against the raw Request
            // before sanitising.
            FilterSupport.CleanPQFilterParameter(filter.PQFilter, Request);
            FilterSupport.CleanLoadLossFilterParameter(filter.LoadChangeFilter, Request);
            // Sanitising may return null, which yields an empty list.
            filter = FilterSupport.FilterSanitizerProvider.SanitizeIncidentFilter(filter, CurrentUser);

            if (filter != null)
            {
                incidentRecords = IncidentSupport.IncidentDataProvider.GetIncidentDisplays(filter, 1).ToList();
                // Incidents are returned oldest first.
                incidentRecords.Sort(IncidentSupport.SortOldestFirst);
            }

            return incidentRecords != null ? GetResult(incidentRecords) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of incidents data based on the incident id.
        /// </summary>
        /// <param name="incidentId">Id of the incident.</param>
        /// <returns>Json object containing the incident information.</returns>
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(IncidentByIdDataUriPath)]
        public ActionResult GetIncidentByIdDataRequest(string incidentId)
        {
            // Without ViewIncidents the response is not found, so the caller cannot tell whether
            // the incident exists.
            if (!CurrentUserHasPrivilege("AlarmViewer.ViewIncidents"))
            {
                return GetNotFoundResponse("Invalid privilege");
            }

            // The provider is only called once the privilege check has passed.
            IIncidentDisplay incidentRecord = IncidentSupport.IncidentDataProvider.GetIncidentDisplay(incidentId);

            return incidentRecord != null ? GetResult(incidentRecord) : GetNotFoundResponse(incidentId);
        }
    }
}
