using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Xunit;

public class FgWebTests
{
    class RequestWithReferer : SimpleWorkerRequest
    {
        readonly string referer;

        public RequestWithReferer(string referer) : base("/", Path.GetTempPath(), "Default.aspx", "", TextWriter.Null)
        {
            this.referer = referer;
        }

        public override string GetKnownRequestHeader(int index)
        {
            return index == HeaderReferer ? referer : base.GetKnownRequestHeader(index);
        }
    }

    // Under Mono an HttpContext made outside a host hands ConfigurationManager to System.Web for
    // its whole AppDomain, which hides the test config's appSettings from fgPop; so the request
    // is made in an AppDomain of its own.
    public class Checker : MarshalByRefObject
    {
        public bool[] IsUrlHacking(string referer)
        {
            HttpRequest request = new HttpContext(new RequestWithReferer(referer)).Request;
            return new[] { Nsfg_helpers.fgWeb.IsUrlHacking(request), fgWeb.IsUrlHacking(request) };
        }
    }

    [Theory]
    [InlineData(null, true)]
    [InlineData("http://127.0.0.1/app/Default.aspx", false)]
    public void IsUrlHackingFlagsARequestWithNoReferrer(string referer, bool hacking)
    {
        AppDomain domain = AppDomain.CreateDomain("fgWeb", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            Checker checker = (Checker)domain.CreateInstanceAndUnwrap(typeof(Checker).Assembly.FullName, typeof(Checker).FullName);
            Assert.Equal(new[] { hacking, hacking }, checker.IsUrlHacking(referer));
        }
        finally
        {
            AppDomain.Unload(domain);
        }
    }
}
