// Stand-in for the outside licence server that LibHelper.Reg calls. It listens on
// http://127.0.0.1:80/ (Reg drops the port) and refuses every request, for any key.
using System;
using System.Net;
using System.Text;
using System.Web;

namespace LicenceServer
{
    class Program
    {
        static void Main()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:80/");
            listener.Start();
            Console.WriteLine("Licence server stand-in on http://127.0.0.1:80/, refusing every request");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                var query = context.Request.QueryString;
                Console.WriteLine(query["wc-api"] + " " + query["request"] + " " + query["email"] + " " + query["product_id"]
                    + (query["license_key"] != null ? " license_key" : " api_key"));
                string error = "Refused " + query["request"] + " request for product " + query["product_id"];
                string json = "{\"success\":false,\"error\":" + HttpUtility.JavaScriptStringEncode(error, true)
                    + ",\"code\":\"100\",\"instance\":" + HttpUtility.JavaScriptStringEncode(query["instance"], true) + ",\"timestamp\":"
                    + (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + "}";
                byte[] body = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
