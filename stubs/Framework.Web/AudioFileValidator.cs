// Stand-in for the web framework's audio file validator.
using System.IO;
using System.Text;
using Framework.Web.Types.FileStore.Validation;

namespace Framework.Web.FileStore.Validation;

/// <summary>
/// Takes WAV, MP3 and Ogg files, known by their first bytes.
/// </summary>
public class AudioFileValidator : IFileValidator
{
    /// <summary>
    /// Tells whether the content starts as WAV, MP3 or Ogg; the stream is rewound afterwards.
    /// </summary>
    public bool IsValid(Stream content)
    {
        byte[] head = new byte[12];
        int length = content.Read(head, 0, head.Length);
        content.Position = 0;
        string text = Encoding.ASCII.GetString(head, 0, length);

        return (text.StartsWith("RIFF") && length == head.Length && text.Substring(8) == "WAVE")
            || text.StartsWith("ID3")
            || (length >= 2 && head[0] == 0xFF && (head[1] & 0xE0) == 0xE0)
            || text.StartsWith("OggS");
    }
}
