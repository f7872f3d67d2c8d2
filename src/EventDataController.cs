using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.Events;
using Generic.Alarms.Types.Filters;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// Event data services.
    /// </summary>
    [RoutePrefix("EventData")]
    public class EventDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for events filtered services with route parameter.
        /// </summary>
        private const string EventsFilteredDataUriPath = "events";

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDataController"/> class.
        /// </summary>
        public EventDataController()
            : base("Raw Event Data Service")
        {
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of event data information.
        /// </summary>
        /// <param name="filter">Object containing the applicable search parameters.</param>
        /// <returns>Json object containing the event data.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(EventsFilteredDataUriPath)]
        public ActionResult GetEventsDataRequest(EventFilter filter)
        {
            // A missing or unbound filter body is rejected before sanitising.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Starts empty so that a null sanitised filter returns an empty list.
            List<IEventDisplay> eventRecords = new List<IEventDisplay>();
            
            // The filter is sanitised per user; a null result means no events are fetched.
            filter = FilterSupport.FilterSanitizerProvider.SanitizeEventsFilter(filter, CurrentUser);
            if (filter != null)
            {
                eventRecords = EventsSupport.EventDataProvider.GetEventDisplays(filter).ToList();
            }

            if (eventRecords != null)
            {
                // Events are returned oldest first.
                eventRecords.Sort(EventsSupport.SortOldestFirst);
                return GetResult(eventRecords);
            }

            return GetInvalidRequestResponse("Payload is null");
        }
    }
}
