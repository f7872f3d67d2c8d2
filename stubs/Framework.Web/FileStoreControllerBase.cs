// Stand-in for the web framework's file store controller: files kept on disk under the FileStoreRoot setting.
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Framework.Web.Types;
using Framework.Web.Types.FileStore.Validation;

namespace Framework.Web.Base;

/// <summary>
/// Lists, serves, takes and deletes the files of one store, in the folder
/// &lt;FileStoreRoot&gt;/&lt;store name&gt;/&lt;route value subtype&gt;.
/// </summary>
public abstract class FileStoreControllerBase : WebControllerBase
{
    private readonly string storeName;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileStoreControllerBase"/> class.
    /// </summary>
    /// <param name="storeName">The name of the store, and of its folder.</param>
    protected FileStoreControllerBase(string storeName)
        : base(storeName)
    {
        this.storeName = storeName;
    }

    /// <summary>
    /// Gets the size above which an upload is refused.
    /// </summary>
    protected virtual int MaximumFileSizeMegabytes => 10;

    /// <summary>
    /// Answers with the names of the stored files.
    /// </summary>
    public virtual ActionResult ListFiles()
    {
        string folder = GetFolder();
        return GetResult(Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name).ToArray() : []);
    }

    /// <summary>
    /// Answers with the file, or 404.
    /// </summary>
    public virtual ActionResult GetFile(string name)
    {
        string path = GetPath(name);
        return System.IO.File.Exists(path) ? File(path, MimeMapping.GetMimeMapping(path)) : GetNotFoundResponse(name);
    }

    /// <summary>
    /// Saves the posted files, or none when one of them is too large or not accepted by the validator.
    /// </summary>
    public virtual ActionResult UploadFile()
    {
        HttpPostedFileBase[] files = Enumerable.Range(0, Request.Files.Count).Select(i => Request.Files[i]).ToArray();
        if (files.Length == 0)
        {
            return GetInvalidRequestResponse("No file was posted");
        }

        IFileValidator validator = GetFileValidator();
        foreach (HttpPostedFileBase file in files)
        {
            if (file.ContentLength > MaximumFileSizeMegabytes * 1024 * 1024)
            {
                return GetInvalidRequestResponse(file.FileName + " is larger than " + MaximumFileSizeMegabytes + " MB");
            }

            if (!validator.IsValid(file.InputStream))
            {
                return GetInvalidRequestResponse(file.FileName + " is not an accepted kind of file");
            }
        }

        Directory.CreateDirectory(GetFolder());
        foreach (HttpPostedFileBase file in files)
        {
            using FileStream target = System.IO.File.Create(GetPath(file.FileName));
            file.InputStream.CopyTo(target);
        }

        return GetOkResponse();
    }

    /// <summary>
    /// Deletes the file, or answers 404.
    /// </summary>
    public virtual ActionResult Delete(string name)
    {
        string path = GetPath(name);
        if (!System.IO.File.Exists(path))
        {
            return GetNotFoundResponse(name);
        }

        System.IO.File.Delete(path);
        return GetOkResponse();
    }

    /// <summary>
    /// Gets the validator that decides which files the store takes.
    /// </summary>
    protected abstract IFileValidator GetFileValidator();

    private string GetFolder()
    {
        return Path.Combine(SitePath.FromSetting("FileStoreRoot"), storeName, (string)RouteData.Values["subtype"]);
    }

    private string GetPath(string name)
    {
        return Path.Combine(GetFolder(), Path.GetFileName(name));
    }
}
