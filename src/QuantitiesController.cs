/*
 * Lists the available quantity sets for callers with AlarmViewer.AccessApplication, taken from
 * QuantitySetSupport.QuantitySetProvider. The primary constructor passes the LOCATION name to the
 * base controller.
 */
#define CODE_ANALYSIS

using Framework.Web.Base;
using Framework.Web.Types;
using Framework.Web.Filters;
using System.Diagnostics.CodeAnalysis;
using Generic.Alarms.Types.QuantitySets;
using System.Web.Mvc;
using Generic.Alarms.Types;

namespace Applications.Web.AlarmViewer.Controllers;

[RoutePrefix("Quantities")]
public class QuantitiesController() : 
    WebControllerBase(LOCATION)
{
    #region [ Methods ]

    [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    [HttpGet]
    [WebAuthorize("AlarmViewer.AccessApplication")]
    [CompressFilter]
    [Route("quantitysets")]
    public ActionResult GetQuantitySets()
    {
        // The provider's result is returned as is, with no filtering or null check.
        return GetResult(QuantitySetSupport.QuantitySetProvider.GetQuantitySets());
    }

    #endregion

    #region [ Members ]

    // Constants

    private const string LOCATION = "Quantities Controller";

    #endregion
}
