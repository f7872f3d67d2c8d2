/*
 * Keeps alarm media files in a file store under a route keyed by subtype, and hands listing,
 * fetching, uploading and deleting to FileStoreControllerBase. This controller only adds routes,
 * attributes and two settings: a 2 megabyte size limit and an audio file validator.
 */
#define CODE_ANALYSIS

using Framework.Web.Base;
using Framework.Web.Filters;
using Framework.Web.FileStore.Validation;
using Framework.Web.Types.FileStore.Validation;
using System.Web.Mvc;

namespace Applications.Web.AlarmViewer.Controllers;

[RoutePrefix("AlarmMedia/{subtype}")]
public class AlarmMediaController : FileStoreControllerBase
{
    #region [ Constructors ]

    public AlarmMediaController() : base("Alarm Media")
    { 
    }

    #endregion

    #region [ Properties ]

    /// <summary>
    /// Sets the size limit for this store to 2 megabytes.
    /// </summary>
    protected override int MaximumFileSizeMegabytes => 2;

    #endregion

    #region [ Methods ]

    [Route("")]
    [HttpGet]
    [WebAuthorize]
    [CompressFilter]
    public override ActionResult ListFiles()
    {
        return base.ListFiles();
    }

    [Route("{name}")]
    [HttpGet]
    [OutputCache(Duration = 0, Location = System.Web.UI.OutputCacheLocation.Client, VaryByParam = "type;name")]
    public override ActionResult GetFile(string name)
    {
        return base.GetFile(name);
    }

    [Route("")]
    [HttpPost]
    [WebAuthorize("Configuration.Alarms")]
    public override ActionResult UploadFile()
    {
        return base.UploadFile();
    }

    [Route("{name}")]
    [HttpDelete]
    [WebAuthorize("Configuration.Alarms")]
    public override ActionResult Delete(string name)
    {
        return base.Delete(name);
    }

    /// <summary>
    /// Gives the base class an AudioFileValidator as this store's validator.
    /// </summary>
    protected override IFileValidator GetFileValidator()
    {
        return new AudioFileValidator();
    }

    #endregion
}
