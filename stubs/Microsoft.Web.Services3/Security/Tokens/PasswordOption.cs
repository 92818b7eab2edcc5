// Stand-in for the web services enhancements' PasswordOption (no registry serves that library).
namespace Microsoft.Web.Services3.Security.Tokens
{
    public enum PasswordOption
    {
        SendPlainText
    }
}
