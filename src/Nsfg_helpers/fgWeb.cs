using System;
using System.Web;

namespace Nsfg_helpers
{
    public class fgWeb
    {
        public static bool IsUrlHacking(HttpRequest urlReferrer)
        {
            string pagenameReferrer = "";

            if (urlReferrer.UrlReferrer != null)
            {
                pagenameReferrer = urlReferrer.UrlReferrer.Segments[urlReferrer.UrlReferrer.Segments.Length - 1];
            }
            
            if (String.IsNullOrEmpty(pagenameReferrer))
            {
                return true;
            }
            else
                return false;

        }

    }
}
