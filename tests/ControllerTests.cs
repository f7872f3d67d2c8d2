/*
 * Provides the shared setup for the controller tests: each test reloads the alarm store from
 * alarm-store.json in the output folder, and controllers are built with a fake HTTP context. The
 * user name travels as the X-User request header, the subtype as a route value, and uploads as
 * posted files. The helpers then read results back as parsed JSON or HTTP status codes.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Generic.Alarms.Types;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Applications.Web.AlarmViewer.Tests;

/// <summary>
/// Base of the tests: a fresh copy of the shipped alarm store for each test, and controllers called as MVC calls
/// them, for a user of the shipped users file.
/// </summary>
public abstract class ControllerTests
{
    /// <summary>
    /// xUnit runs this constructor before every test, and AlarmStore is static, so each test begins
    /// from the shipped data. This is also why the assembly disables test parallelization.
    /// </summary>
    protected ControllerTests()
    {
        AlarmStore.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "alarm-store.json"));
    }

    /// <summary>
    /// The controller's context is set directly, so actions can be called as plain methods without
    /// routing. A null subtype is still stored as a route value.
    /// </summary>
    protected static T Controller<T>(string user, string subtype = null, params HttpPostedFileBase[] files)
        where T : Controller, new()
    {
        T controller = new T();
        RouteData routeData = new RouteData();
        routeData.Values["subtype"] = subtype;
        controller.ControllerContext = new ControllerContext(new FakeContext(new FakeRequest(user, new FakeFiles(files))), routeData, controller);
        return controller;
    }

    /// <summary>
    /// The result must be a ContentResult holding JSON text; any other result type throws
    /// InvalidCastException here.
    /// </summary>
    protected static JToken Json(ActionResult result)
    {
        return JToken.Parse(((ContentResult)result).Content);
    }

    protected static string Ids(ActionResult result)
    {
        return string.Join(",", Json(result).Select(item => (string)item["Id"]));
    }

    /// <summary>
    /// Success results are also expected to be HttpStatusCodeResult, with 200 as well as error
    /// codes read from them.
    /// </summary>
    protected static int Status(ActionResult result)
    {
        return ((HttpStatusCodeResult)result).StatusCode;
    }

    /// <summary>
    /// Only Request is overridden; other HttpContextBase members keep the base behaviour, which
    /// throws NotImplementedException.
    /// </summary>
    private sealed class FakeContext(HttpRequestBase request) : HttpContextBase
    {
        public override HttpRequestBase Request => request;
    }

    private sealed class FakeRequest(string user, HttpFileCollectionBase files) : HttpRequestBase
    {
        public override NameValueCollection Headers { get; } = new() { { "X-User", user } };

        public override HttpFileCollectionBase Files => files;
    }

    /// <summary>
    /// Only Count and the integer indexer are supplied, so a controller has to walk uploads by
    /// position.
    /// </summary>
    private sealed class FakeFiles(HttpPostedFileBase[] files) : HttpFileCollectionBase
    {
        public override int Count => files.Length;

        public override HttpPostedFileBase this[int index] => files[index];
    }
}

/// <summary>
/// A posted file.
/// </summary>
public sealed class FakeFile(string name, byte[] content) : HttpPostedFileBase
{
    public override string FileName => name;

    public override int ContentLength => content.Length;

    /// <summary>
    /// The stream is created once per FakeFile, so after a read its position stays at the end.
    /// </summary>
    public override Stream InputStream { get; } = new MemoryStream(content);
}
