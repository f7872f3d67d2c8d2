// Stand-in for the web framework's response compression filter.
using System;
using System.IO.Compression;
using System.Web;
using System.Web.Mvc;

namespace Framework.Web.Filters;

/// <summary>
/// Compresses the response with gzip when the request accepts it.
/// </summary>
public class CompressFilterAttribute : ActionFilterAttribute
{
    /// <inheritdoc/>
    public override void OnActionExecuting(ActionExecutingContext filterContext)
    {
        string acceptEncoding = filterContext.HttpContext.Request.Headers["Accept-Encoding"];
        if (acceptEncoding == null || acceptEncoding.IndexOf("gzip", StringComparison.OrdinalIgnoreCase) < 0)
        {
            return;
        }

        HttpResponseBase response = filterContext.HttpContext.Response;
        response.Filter = new GZipStream(response.Filter, CompressionMode.Compress);
        response.AppendHeader("Content-Encoding", "gzip");
    }
}
