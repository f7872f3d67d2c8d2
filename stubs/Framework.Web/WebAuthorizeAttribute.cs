// Stand-in for the web framework's authorization filter, over the sign-in stand-in WebUser.
using System.Web;
using System.Web.Mvc;
using Framework.Web.Types.Authorization;

namespace Framework.Web.Filters;

/// <summary>
/// Lets through a signed-in user, or one holding the named privilege; others get 401.
/// </summary>
public class WebAuthorizeAttribute : AuthorizeAttribute
{
    private readonly string privilege;

    /// <summary>
    /// Initializes a new instance of the <see cref="WebAuthorizeAttribute"/> class for any signed-in user.
    /// </summary>
    public WebAuthorizeAttribute()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WebAuthorizeAttribute"/> class for users holding the privilege.
    /// </summary>
    public WebAuthorizeAttribute(string privilege)
    {
        this.privilege = privilege;
    }

    /// <inheritdoc/>
    protected override bool AuthorizeCore(HttpContextBase httpContext)
    {
        WebUser user = WebUser.FromRequest(httpContext.Request);
        return user != null && (privilege == null || user.HasPrivilege(privilege));
    }
}
