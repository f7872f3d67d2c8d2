using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.AlarmStatus;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// AlarmStatusData service.
    /// </summary>
    [RoutePrefix("AlarmStatus")]
    public class AlarmStatusDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for AlarmStatusCounts service with route.
        /// </summary>
        private const string AlarmStatusCountsUriPath = "counts";

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmStatusDataController"/> class.
        /// </summary>
        public AlarmStatusDataController()
            : base("Alarm Status Data Service")
        {
        }

        /// <summary>
        /// HTTP GET action that handles retrieval of alarm status counts data based on the
        /// preset security level.
        /// </summary>
        /// <returns>Json object containing the alarm status counts data.</returns>
        [HttpGet]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AlarmStatusCountsUriPath)]
        public ActionResult GetAlarmStatusCounts()
        {
            // Counts are worked out for CurrentUser, so two users can see different totals for the
            // same data.
            IAlarmStatusDisplay statusCountsResult = AlarmStatusSupport.AlarmStatusDataProvider.GetAlarmCounts(CurrentUser);

            // A null result is reported as an invalid request.
            return statusCountsResult != null ? GetResult(statusCountsResult) : GetInvalidRequestResponse("Payload is null");
        }
    }
}
