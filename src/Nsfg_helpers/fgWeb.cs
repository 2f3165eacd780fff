/*
 * Flags a request as URL hacking when no referrer page name can be read from it.
 */
using System;
using System.Web;

namespace Nsfg_helpers
{
    public class fgWeb
    {
        public static bool IsUrlHacking(HttpRequest request)
        {
            string pagenameReferrer = "";

            if (request.UrlReferrer != null)
            {
                pagenameReferrer = request.UrlReferrer.Segments[request.UrlReferrer.Segments.Length - 1];
            }
            
            // A missing referrer leaves the empty default, so that case returns true.
            if (String.IsNullOrEmpty(pagenameReferrer))
            {
                return true;
            }
            else
                return false;

        }

    }
}
