/*
 * Runs the alarm media controller through a full upload, list, fetch and delete cycle, and checks
 * which uploads it refuses. Each test instance gets its own GUID as the route subtype, so its
 * files live under their own folder beneath filestore/Alarm Media. Every call to Media builds a
 * fresh controller for the admin user on that subtype.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Applications.Web.AlarmViewer.Controllers;
using Xunit;

namespace Applications.Web.AlarmViewer.Tests;

public class AlarmMediaTests : ControllerTests
{
    /// <summary>
    /// The test treats this 16-byte sequence as a valid sound file; the large case below appends
    /// zeros to it.
    /// </summary>
    private static readonly byte[] Wave = Encoding.ASCII.GetBytes("RIFF\u0004\0\0\0WAVEdata");

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets a different subtype and its
    /// own storage folder.
    /// </summary>
    private readonly string subtype = Guid.NewGuid().ToString();

    [Fact]
    public void SoundFilesAreUploadedListedFetchedAndDeleted()
    {
        try
        {
            Assert.Equal(200, Status(Media(new FakeFile("alert.wav", Wave)).UploadFile()));
            Assert.Equal(new[] { "alert.wav" }, Json(Media().ListFiles()).Values<string>());

            FilePathResult file = (FilePathResult)Media().GetFile("alert.wav");
            Assert.Equal("audio/wav", file.ContentType);
            Assert.Equal(Wave, File.ReadAllBytes(file.FileName));

            Assert.Equal(200, Status(Media().Delete("alert.wav")));
            Assert.Equal(404, Status(Media().GetFile("alert.wav")));
            Assert.Empty(Json(Media().ListFiles()));
        }
        finally
        {
            // The delete is recursive and sits in finally, so the folder is removed even when an
            // assertion fails.
            Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "filestore", "Alarm Media", subtype), true);
        }
    }

    [Fact]
    public void UploadsThatAreNotAudioOrTooLargeAreRefused()
    {
        // 16 header bytes plus 2 × 1024 × 1024 = 2,097,152 zeros gives a ContentLength of
        // 2,097,168, which the test expects to be refused.
        byte[] large = Wave.Concat(new byte[2 * 1024 * 1024]).ToArray();

        // A batch with one good and one non-audio file is refused with 400. The empty listing at
        // the end shows that not even the valid file was stored.
        Assert.Equal(400, Status(Media(new FakeFile("alert.wav", Wave), new FakeFile("notes.txt", Encoding.ASCII.GetBytes("not a sound"))).UploadFile()));
        Assert.Equal(400, Status(Media(new FakeFile("long.wav", large)).UploadFile()));
        Assert.Empty(Json(Media().ListFiles()));
    }

    private AlarmMediaController Media(params FakeFile[] files)
    {
        return Controller<AlarmMediaController>("admin", subtype, files);
    }
}
