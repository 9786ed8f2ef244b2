using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class LibHelperTests
    {
        // Reg drops the port, so each case's own licence server listens on port 80.
        private static NameValueCollection Answer(string json, out bool result, string requestType = "activation", string productType = "software")
        {
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:80/");
                listener.Start();
                // Reg returns only after its request is answered, so the one request is served on
                // a worker thread; GetContext takes a single request, and served.Result then waits
                // for that thread and rethrows any failure it hit.
                Task<NameValueCollection> served = Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(json);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                    return context.Request.QueryString;
                });
                result = LibHelper.LibHelper.Reg("KEY-1", "a@b.c", requestType, "42", "http://127.0.0.1:8080/", productType);
                return served.Result;
            }
        }

        [Theory]
        [InlineData("software", "software-api", "license_key", "api_key")]
        [InlineData("plugin", "am-software-api", "api_key", "license_key")]
        public void SendsTheRequestForTheProductType(string productType, string wcApi, string keyName, string otherKeyName)
        {
            NameValueCollection query = Answer("{\"activated\":\"true\"}", out bool result, "activation", productType);

            Assert.True(result);
            Assert.Equal(wcApi, query["wc-api"]);
            // The key goes under license_key for software and under api_key for plugin, and the
            // other name must be absent.
            Assert.Equal("KEY-1", query[keyName]);
            Assert.Null(query[otherKeyName]);
            Assert.Equal("a@b.c", query["email"]);
            Assert.Equal("activation", query["request"]);
            Assert.Equal("42", query["product_id"]);
            // Only the length of instance is pinned here.
            Assert.Equal(4, query["instance"].Length);
            Assert.Equal("2.0.0", query["software_version"]);
        }

        [Fact]
        public void ActivationAnsweredWithErrorAndCodeFails()
        {
            // An answer with error and code but no activated field makes Reg return false and copy
            // the error text into ActivationErrorMsg.
            Answer("{\"success\":false,\"error\":\"Invalid key\",\"code\":\"101\"}", out bool result);

            Assert.False(result);
            Assert.Equal("Invalid key", LibHelper.LibHelper.ActivationErrorMsg);
        }

        [Theory]
        [InlineData("{\"success\":true}", true)]
        [InlineData("{\"success\":false,\"error\":\"Expired\"}", false)]
        public void CheckIsDecidedBySuccess(string json, bool expected)
        {
            // For a check request, the result follows the success field alone.
            Answer(json, out bool result, "check");

            Assert.Equal(expected, result);
        }
    }
}
