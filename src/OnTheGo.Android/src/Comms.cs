/*
 * Fetches remote data in two forms: an HTML page parsed by HtmlAgilityPack, or a JSON document
 * from the web API. The constructor resolves a device id once, and getWebApiData appends it to
 * each request. Both fetch methods catch and log failures, so callers get an empty document or
 * null instead of an exception.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Net;
using System.Json;
using HtmlAgilityPack;
using Android.App;
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Provider;
using System.Net.Http;
using Android.Content.Res;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Xamarin.Android.Net;
using Android.Media;
using Android.Net;
using Uri = Android.Net.Uri;

namespace GOTrain
{
    public  class Comms
    {
        // Analytics
        SupportFunctions gSupport;
        String gUid;
        /// <summary>
        /// If GetUniqueId gives null, requests are sent without a uid parameter.
        /// </summary>
        public  Comms(Context c)
        {
            // Analytics
            gSupport = new SupportFunctions();
            gUid = gSupport.GetUniqueId(c);

        }

        public async Task<HtmlDocument> GetWebpageHTML(string url)
        {
            // Starts as an empty document so a failed load still returns a usable HtmlDocument,
            // not null.
            HtmlDocument doc = new HtmlDocument();
            
            HtmlWeb web = new HtmlWeb();
            try
            {
                doc = await web.LoadFromWebAsync(url);
            }
            catch (System.Exception ex) {
                Android.Util.Log.Info(Constants.DebugTag,ex.Message);
            }

            
            return doc;
        }

        public async Task<JsonValue> getWebApiData(string url, string accessToken)
        {
            // The uid is joined with '&', so url must already hold a query string;
            // "...?routetype=2" becomes "...?routetype=2&uid=" followed by the encoded id.
            url =  url + (gUid!=null? "&uid=" + Uri.Encode(gUid): "" ) ;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new System.Uri(url));

            if (accessToken != null)
            {
                // Sent only when a token is passed; GTFSReader always passes null.
                request.Headers.Add("Authorization", string.Format("Bearer {0}", accessToken));
            }
            request.ContentType = "application/json";
            request.Method = "GET";
            try
            {
                using (WebResponse response = await request.GetResponseAsync())
                {
                    try
                    {
                        using (System.IO.Stream stream = response.GetResponseStream())
                        {
                            // Parsing runs on a pool thread; awaiting it inside the using block
                            // keeps the stream open until JsonObject.Load finishes.
                            JsonValue jsonDoc = await Task.Run(() => JsonObject.Load(stream));
                            
                            return jsonDoc;
                        }

                    }
                    catch (Exception ex)
                    {
                        if (ex.Message != null)
                        {
                            Console.WriteLine(ex.Message);
                        }
                        else
                        {
                            Console.WriteLine("Error in comms");
                        }
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Request failures log the inner exception's full text when there is one, else the
                // message; like a parse failure, they return null.
                if (ex.InnerException != null)
                {
                    Console.WriteLine(ex.InnerException.ToString());
                }
                else if (ex.Message != null)
                {
                    Console.WriteLine(ex.Message);
                }
                else
                {
                    Console.WriteLine("Error in comms");
                }
                return null;
            }

            
        }
        

    }
}
