using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.Acknowledgements;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// Acknowledgement data services.
    /// </summary>
    [RoutePrefix("Acknowledgement")]
    public class AcknowledgementDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for acknowledge services with route parameter alarmids.
        /// </summary>
        private const string AcknowledgeAlarmsByAlarmIdsPath = "alarmids";

        /// <summary>
        /// string constant for acknowledge services with route parameter incidentids.
        /// </summary>
        private const string AcknowledgeAlarmsByIncidentIdsPath = "incidentids";

        /// <summary>
        /// string constant for acknowledge services with route parameter alarmdefinitionids.
        /// </summary>
        private const string AcknowledgeAlarmsByAlarmDefinitionIdsPath = "alarmdefinitionids";

        /// <summary>
        /// string constant for disable alarms services with route parameter disablealarmId.
        /// </summary>
        private const string DisableAlarmsByAlarmId = "disablealarmId";

        /// <summary>
        /// string constant for filtered acknowledgement services with route parameter.
        /// </summary>
        private const string AcknowledgementsFilteredPath = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="AcknowledgementDataController"/> class.
        /// </summary>
        public AcknowledgementDataController()
            : base("Acknowledgement Data Service")
        {
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of acknowledgement information based on
        /// the passed filter.
        /// </summary>
        /// <param name="filter">The filter parameters.</param>
        /// <returns>Json object containing the acknowledgement data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(AcknowledgementsFilteredPath)]
        public ActionResult GetAcknowledgementsFiltered(AcknowledgementFilter filter)
        {
            // A missing body or one that does not bind to an AcknowledgementFilter arrives as
            // null; it is rejected before the provider is asked for records.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // The provider may return null rather than an empty collection, so the result is
            // checked before serialising.
            IReadOnlyCollection<IAcknowledgementDisplay>
                acknowledgementRecords = AcknowledgementSupport.AcknowledgementDataProvider.GetAcknowledgements(filter);

            // A null result is reported as an invalid request, not as not found, so the caller
            // sees it as a bad filter.
            return acknowledgementRecords != null ? GetResult(acknowledgementRecords) : GetInvalidRequestResponse("Payload is null");
        }

        /// <summary>
        /// Http post action that handles acknowledging a collection of alarms using alarm ids.
        /// </summary>
        /// <param name="ids">The selected alarm ids.</param>
        /// <param name="comment">The comment associated with the acknowledgement.</param>
        /// <returns>Json object containing the status of the operation.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AcknowledgeAlarm")]
        [Route(AcknowledgeAlarmsByAlarmIdsPath)]
        public ActionResult AcknowledgeAlarms(string[] ids, string comment)
        {
            // The ids array is null when the request carries no ids field at all; an empty array
            // still passes and goes to the provider.
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // The acknowledgement is recorded against CurrentUser, so the acting user comes from
            // the session and never from the request body.
            OperationStatus
                operationStatus = AcknowledgementSupport.AcknowledgementDataProvider.AcknowledgeAlarmsByAlarmId(ids, CurrentUser, comment);
            // The OperationStatus is returned as is, without a null check, unlike the read
            // actions.
            return GetResult(operationStatus);
        }

        /// <summary>
        /// Http post action that handles acknowledging a collection alarms using incident ids.
        /// </summary>
        /// <param name="ids">The selected incident ids.</param>
        /// <param name="comment">The comment associated with the acknowledgement.</param>
        /// <returns>Json object containing the status of the operation.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AcknowledgeAlarm")]
        [Route(AcknowledgeAlarmsByIncidentIdsPath)]
        public ActionResult AcknowledgeIncidents(string[] ids, string comment)
        {
            // Same rule as the alarm id route: only a missing ids field is rejected here, an empty
            // list is passed through.
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // Incident ids are handed over for the provider to resolve into their alarms,
            // acknowledged under CurrentUser.
            OperationStatus
                operationStatus = AcknowledgementSupport.AcknowledgementDataProvider.AcknowledgeAlarmsByIncidentId(ids, CurrentUser, comment);
            return GetResult(operationStatus);
        }

        /// <summary>
        /// Http post action that handles acknowledging a collection of alarm definitions using alarm definition ids.
        /// </summary>
        /// <param name="ids">The selected alarm definition ids.</param>
        /// <param name="comment">The comment associated with the acknowledgement.</param>
        /// <returns>Json object containing the status of the operation.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AcknowledgeAlarm")]
        [Route(AcknowledgeAlarmsByAlarmDefinitionIdsPath)]
        public ActionResult AcknowledgeAlarmDefinitions(string[] ids, string comment)
        {
            // Null ids are rejected; duplicates and empty entries are left to the provider.
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // Acknowledges the alarms that belong to each listed alarm definition, under
            // CurrentUser.
            OperationStatus
                operationStatus = AcknowledgementSupport.AcknowledgementDataProvider.AcknowledgeAlarmsByAlarmDefinitionId(ids, CurrentUser, comment);
            return GetResult(operationStatus);
        }

        /// <summary>
        /// Http post action that handles disable/enable a collection alarms using alarm ids.
        /// </summary>
        /// <param name="ids">The selected alarm ids.</param>
        /// <param name="isDisable">Whether the alarms shall be disabled or enabled.</param>
        /// <param name="dateTime">The date and time associated with the operation.</param>
        /// <returns>Json object containing the status of the operation.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AcknowledgeAlarm")]
        [CompressFilter]
        [Route(DisableAlarmsByAlarmId)]
        public ActionResult DisableAlarmsById(string[] ids, bool isDisable, string dateTime)
        {
            // Disabling and enabling share one route and the AcknowledgeAlarm privilege; isDisable
            // picks the direction.
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // dateTime is passed on as an unparsed string, so its format is whatever the provider
            // accepts.
            OperationStatus
                operationStatus = AcknowledgementSupport.AcknowledgementDataProvider.DisableAlarm(ids, CurrentUser, isDisable, dateTime);
            return GetResult(operationStatus);
        }
    }
}
