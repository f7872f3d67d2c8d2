using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.Bursts;
using Generic.Alarms.Types.Filters;

namespace Applications.Web.AlarmViewer.Controllers
{
    /// <summary>
    /// Service for BurstData.
    /// </summary>
    [RoutePrefix("BurstData")]
    public class BurstDataController : WebControllerBase
    {
        /// <summary>
        /// string constant for bursts with filtering services with route parameter.
        /// </summary>
        private const string BurstsFilteredPath = "bursts";

        /// <summary>
        /// Initializes a new instance of the <see cref="BurstDataController"/> class.
        /// </summary>
        public BurstDataController()
            : base("Burst Data Service")
        {
        }

        /// <summary>
        /// HTTP POST action that handles retrieval of burst information.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Json object containing the burst data.</returns>
        [HttpPost]
        [WebAuthorize("AlarmViewer.AccessApplication")]
        [CompressFilter]
        [Route(BurstsFilteredPath)]
        public ActionResult GetBursts(BurstFilter filter)
        {
            // A missing or unbound filter body is rejected before sanitising.
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }

            // Unlike the other filtered routes, a null sanitised filter is passed on to the
            // provider instead of giving an empty list.
            filter = FilterSupport.FilterSanitizerProvider.SanitizeBurstFilter(filter, CurrentUser);
            
            // The provider's collection is returned unsorted, in whatever order it produced.
            IReadOnlyCollection<IBurstDisplay> burstRecords = BurstSupport.BurstDataProvider.GetBursts(filter);

            return burstRecords != null ? GetResult(burstRecords) : GetInvalidRequestResponse("Payload is null");
        }
    }
}
