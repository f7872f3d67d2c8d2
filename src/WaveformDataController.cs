/*
 * Returns waveform bundles for a posted filter. Access is checked in code, and either of two
 * application privileges is enough. The filter is then sanitized for the current user before the
 * waveform provider queries it.
 */
using Framework.Web.Base;
using Framework.Web.Filters;
using Generic.Alarms.Types.Filters;
using System;
using Generic.Alarms.Types.Waveforms;
using System.Web.Mvc;
using Generic.Alarms.Types;

namespace Applications.Web.AlarmViewer.Controllers;

[RoutePrefix("WaveformData")]
public class WaveformDataController() : WebControllerBase("Waveform Data Service")
{
    // Constants
    private const string WaveformsDataUriPath = "bundle";

    #region [ Methods ]

    [HttpPost]
    [WebAuthorize]
    [CompressFilter]
    [Route(WaveformsDataUriPath)]
    public ActionResult GetWaveformData(WaveformFilter filter)
    {
        // The attribute only requires a signed-in user, and this check runs before the null check,
        // so an unprivileged caller gets an authorization failure even with an empty body.
        if (!CurrentUserHasPrivilege("AlarmViewer.AccessApplication") && !CurrentUserHasPrivilege("WebReach.AccessApplication"))
            return GetAuthorizationFailedResponse(nameof(GetWaveformData), string.Empty);

        if (filter == null)
            throw new ArgumentNullException(nameof(filter));

        // The sanitized filter replaces the posted one, so the provider only ever sees the
        // sanitized version.
        filter = FilterSupport.FilterSanitizerProvider.SanitizeWaveformFilter(filter, CurrentUser);

        var waveformBundles = WaveformSupport.WaveformDataProvider.GetWaveformBundles(filter);

        // A null result becomes an invalid-request response rather than not-found.
        return waveformBundles != null ? GetResult(waveformBundles) : GetInvalidRequestResponse("Payload is null");
    }

    #endregion
}
