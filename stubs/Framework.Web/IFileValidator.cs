// Stand-in for the web framework's file validator interface.
using System.IO;

namespace Framework.Web.Types.FileStore.Validation;

/// <summary>
/// Decides whether a file store takes a file.
/// </summary>
public interface IFileValidator
{
    /// <summary>
    /// Tells whether the content is of a kind that the store takes.
    /// </summary>
    bool IsValid(Stream content);
}
