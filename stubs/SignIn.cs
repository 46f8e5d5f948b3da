// A stand-in for the larger system's sign-in, which is not rebuilt here. It checks no password and knows no users:
// SignIn.axd?UserId=3&UserRole=Office%20Staff&ReturnUrl=ChemicalTestReport.aspx%3FItemID%3D1 sets Session["UserId"]
// and Session["UserRole"] from what it is given, as the sign-in would, and goes on to ReturnUrl.
using System.Web;
using System.Web.SessionState;

public class SignIn : IHttpHandler, IRequiresSessionState
{
    public bool IsReusable
    {
        get { return true; }
    }

    public void ProcessRequest(HttpContext context)
    {
        context.Session["UserId"] = context.Request.QueryString["UserId"];
        context.Session["UserRole"] = context.Request.QueryString["UserRole"];
        context.Response.Redirect(context.Request.QueryString["ReturnUrl"]);
    }
}
