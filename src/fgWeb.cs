using System;
using System.Web;
using System.Web.Mail;

	public class fgWeb{
	// provides some check against url hacking: a request without a usable referrer is treated as suspicious
        public static Boolean IsUrlHacking(HttpRequest request)
        {
            // Stays empty without a referrer, so such requests count as hacking.
            string pagenameReferrer="";
            if (request.UrlReferrer != null)
            {
                // Last segment of "/a/b.aspx" is "b.aspx"; a trailing slash yields "a/", so not
                // empty.
                pagenameReferrer = request.UrlReferrer.Segments[request.UrlReferrer.Segments.Length - 1];
            };

            if (string.IsNullOrEmpty(pagenameReferrer))
            {
                return true;
            };

            return false;


        }

	}
