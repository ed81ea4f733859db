// Stands in for System.Web.HttpUtility under Mono: there, the first use of System.Web switches the
// process's configuration to the web's, and the App.config settings (the connection strings) are
// gone for the rest of the run. The decoding hands on to System.Net.WebUtility, which has no such
// side effect. Compiled into the library, so it wins over System.Web's type (warning CS0436).
namespace System.Web
{
    internal static class HttpUtility
    {
        public static string HtmlDecode(string s)
        {
            return System.Net.WebUtility.HtmlDecode(s);
        }
    }
}
