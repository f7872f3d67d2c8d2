using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.LoadLoss;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// LoadLoss web services.
    /// </summary>
    [RoutePrefix("LoadLossData")]
    public class LoadLossDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for loadloss alarm categories services with route parameter.
        /// </summary>
        private const string LoadLossAlarmCategoriesUriPath = "alarmcategories";

        /// <summary>
        /// string constant for loadloss incident categories services with route parameter.
        /// </summary>
        private const string LoadLossIncidentCategoriesUriPath = "incidentcategories";

        /// <summary>
        /// string constant for loadloss with filtering services with route parameter.
        /// </summary>
        private const string LoadLossFilteredUriPath = "";

        /// <summary>
        /// string constant for loadloss filtering by incident id services with route parameter.
        /// </summary>
        private const string LoadLossByIncidentIdUriPath = "incidentid";

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadLossDataController"/> class.
        /// </summary>
        public LoadLossDataController()
            : base("Load Loss Data Service")
        {
        }

        /// <summary>
        /// HTTP GET action that gets all unique load loss categories for Alarms.
        /// </summary>
        /// <returns>Json object containing a list of load loss categories for Alarms.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(LoadLossAlarmCategoriesUriPath)]
        public ActionResult GetAlarmLoadLossCategories()
        {
            // Starts as an empty list so the route still returns a result if the provider throws.
            IReadOnlyCollection<string> loadLossCategories = new List<string>();
            // Any provider failure is swallowed and the caller gets an empty list instead of an
            // error.
            try
            {
                loadLossCategories = LoadLossSupport.LoadLossDataProvider.GetLoadLossAlarmCategories();
            }
            catch (Exception)
            {
            }

            // A null returned by the provider, as opposed to an exception, is passed to GetResult
            // unchanged.
            return GetResult(loadLossCategories);
        }

        /// <summary>
        /// HTTP GET action that gets all unique load loss categories for Incidents.
        /// </summary>
        /// <returns>Json object containing a list of load loss categories for Incidents.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(LoadLossIncidentCategoriesUriPath)]
        public ActionResult GetIncidentLoadLossCategories()
        {
            // Starts as an empty list so the route still returns a result if the provider throws.
            IReadOnlyCollection<string> loadLossCategories = new List<string>();
            // Any provider failure is swallowed and the caller gets an empty list instead of an
            // error.
            try
            {
                loadLossCategories = LoadLossSupport.LoadLossDataProvider.GetLoadLossIncidentCategories();
            }
            catch (Exception)
            {
            }

            return GetResult(loadLossCategories);
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of LoadLoss information for the supplied source system and start time.
        /// </summary>
        /// <param name="sourceSystemName">Name of the system that sourced LoadLoss data.</param>
        /// <param name="startTimeUtc">Starting time period (UTC) to increment load loss calculation.</param>
        /// <returns>Json object containing load loss data information.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(LoadLossFilteredUriPath)]
        public ActionResult GetLoadLossDataRequest(string sourceSystemName, DateTime startTimeUtc)
        {
            // An empty name is rejected as well as a null one, both through ArgumentNullException.
            if (string.IsNullOrEmpty(sourceSystemName))
            {
                throw new ArgumentNullException(nameof(sourceSystemName));
            }

            // The provider result is returned without a null check.
            return GetResult(LoadLossSupport.LoadLossDataProvider.GetLoadLoss(sourceSystemName, startTimeUtc));
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of LoadLoss information based on the incident id.
        /// </summary>
        /// <param name="incidentId">Id of the incident row.</param>
        /// <returns>Json object containing the load loss data.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(LoadLossByIncidentIdUriPath)]
        public ActionResult GetLoadLossDataRequest(string incidentId)
        {
            // Both null and empty incident ids are rejected before the provider is called.
            if (string.IsNullOrEmpty(incidentId))
            {
                throw new ArgumentNullException(nameof(incidentId));
            }

            // Returns the load loss records linked to the one incident.
            IReadOnlyCollection<ILoadLossDisplay> loadLossRecord = LoadLossSupport.LoadLossDataProvider.GetLoadLossForIncident(incidentId);

            return loadLossRecord != null ? GetResult(loadLossRecord) : GetInvalidRequestResponse("Payload is null");
        }
    }
}
