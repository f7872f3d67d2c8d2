// Stand-in for the sign-in service: the users are read from the UsersFile setting and a request names its user in the X-User header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Newtonsoft.Json;

namespace Framework.Web.Types.Authorization;

/// <summary>
/// A user of the web services, with the privileges held and the sources whose data the user may see.
/// </summary>
public class WebUser
{
    private static readonly Lazy<List<WebUser>> Users =
        new(() => JsonConvert.DeserializeObject<List<WebUser>>(File.ReadAllText(SitePath.FromSetting("UsersFile"))));

    /// <summary>
    /// Gets or sets the user's id.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Gets or sets the privileges the user holds.
    /// </summary>
    public string[] Privileges { get; set; }

    /// <summary>
    /// Gets or sets the sources whose data the user may see; none means all.
    /// </summary>
    public string[] Sources { get; set; }

    /// <summary>
    /// Gets the user that the request names, or null when it names none or an unknown one.
    /// </summary>
    public static WebUser FromRequest(HttpRequestBase request)
    {
        string id = request.Headers["X-User"];
        return id == null ? null : Users.Value.FirstOrDefault(user => user.IsCurrentUser(id));
    }

    /// <summary>
    /// Tells whether the id is this user's.
    /// </summary>
    public bool IsCurrentUser(string userId)
    {
        return string.Equals(Id, userId, StringComparison.Ordinal);
    }

    /// <summary>
    /// Tells whether the user holds the privilege.
    /// </summary>
    public bool HasPrivilege(string privilege)
    {
        return Privileges != null && Privileges.Contains(privilege);
    }
}
