using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.AlarmDefinitions;
using Generic.Alarms.Types.Filters;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// AlarmDefinitionData service.
    /// </summary>
    [RoutePrefix("AlarmDefinitionData")]
    public class AlarmDefinitionDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for AlarmDefinitionById services with route parameter.
        /// </summary>
        private const string AlarmDefinitionByIdDataUriPath = "alarmDefinitionId/{alarmDefinitionId}";

        /// <summary>
        /// string constant for AlarmDefinition services with filter with route parameter.
        /// </summary>
        private const string AlarmDefinitionsFilteredDataUriPath = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDefinitionDataController"/> class.
        /// </summary>
        public AlarmDefinitionDataController()
            : base("Alarm Definition Data Service")
        {
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of alarm definition data based on the
        /// supplied filter parameters.
        /// </summary>
        /// <param name="filter">Object that contains filter parameters.</param>
        /// <returns>Json object containing the alarm definition data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmDefinitionsFilteredDataUriPath)]
        public ActionResult GetAlarmDefinitionsDataRequest(AlarmDefinitionFilter filter)
        {
            // A missing or unbound filter body is rejected before sanitising.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Starts empty so that a null sanitised filter returns an empty list rather than an
            // error.
            List<IAlarmDefinitionDisplay>
                alarmDefinitionRecords = new List<IAlarmDefinitionDisplay>();

            // The filter is sanitised per user; a null result means no definitions are fetched.
            filter = FilterSupport.FilterSanitizerProvider.SanitizeAlarmDefinitionFilter(filter, CurrentUser);
            if (filter != null)
            {
                alarmDefinitionRecords = AlarmDefinitionSupport.AlarmDefinitionProvider.GetAlarmDefinitions(filter).ToList();
                // Definitions are returned most recent first, unlike alarms, events and incidents,
                // which are sorted oldest first.
                alarmDefinitionRecords.Sort(AlarmDefinitionSupport.SortRecentFirst);
            }

            return alarmDefinitionRecords != null ? GetResult(alarmDefinitionRecords) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of alarm definition data based on the alarm definition id.
        /// </summary>
        /// <param name="alarmDefinitionId">Id of the alarm definition.</param>
        /// <returns>JSON object of AlarmDefinitionDisplay.</returns>
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmDefinitionByIdDataUriPath)]
        public ActionResult GetAlarmDefinitionsDataRequest(string alarmDefinitionId)
        {
            // The id comes from the route segment; an unknown id gives a null definition and a not
            // found response.
            IAlarmDefinitionDisplay definition = AlarmDefinitionSupport.AlarmDefinitionProvider.GetAlarmDefinition(alarmDefinitionId);

            return definition != null ? GetResult(definition) : GetNotFoundResponse(alarmDefinitionId);
        }
    }
}
