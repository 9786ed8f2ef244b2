using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Web;

namespace LibHelper
{
    /// <summary>
    /// Members absent from the JSON stay null, or 0 for Timestamp.
    /// </summary>
    [DataContract()]
    class LibReponse
    {
        [DataMember(Name = "activated")]
        public string Activated { get; set; }

        [DataMember(Name = "instance")]
        public string Instance { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "timestamp")]
        public int Timestamp { get; set; }

        [DataMember(Name = "sig")]
        public string Sig { get; set; }

        [DataMember(Name = "code")]
        public string ErrorCode { get; set; }

        [DataMember(Name = "error")]
        public string ErrorMessage { get; set; }

        [DataMember(Name = "success")]
        public string Success { get; set; }
    }
    public class LibHelper
    {
        public static string ActivationErrorMsg { get; set; }
        /// <summary>
        /// Sends one GET to the license API and returns whether it accepted the request;
        /// ActivationErrorMsg is set only on the paths that return false and is left unchanged
        /// otherwise.
        /// </summary>
        public static bool Reg(string licenseKye, string licenseEmail, string requestType, string productID, string requestURL, string productType)
        {
            string baseUrl = requestURL;

            string queryParams = "api_key";
            string wc_api = "am-software-api"; 

            // Software products use a different key parameter name and endpoint.
            if (productType == "software")
            {
                queryParams = "license_key";
                wc_api = "software-api";
            }
            //Add action parameters
            UriBuilder uri = new UriBuilder(baseUrl);
            // A port of -1 makes UriBuilder leave the port out of the URL, so the scheme's default
            // port is used.
            uri.Port = -1;
            //Add query parameters
            string licenseKey = licenseKye; //The license key passed in through the method (account of license key)
            string productId = productID; //Ue XXX ID as the product id in API Manager
            string emailURL = licenseEmail; //The email address tied to the license - the user's email
            // Four characters from 62 symbols give 62^4 = 14,776,336 possible instance ids, new on
            // every call.
            string generateRandomString = getRandom(4); //No user input
            string rType = requestType; //Tells the API what type of request you're making, such as: activation, deactivation, or check for license validation. Request type = request


            // Any query already present in requestURL is kept; the keys set below overwrite ones
            // with the same name, and ToString URL-encodes the values.
            var query = HttpUtility.ParseQueryString(uri.Query);
            query["wc-api"] = wc_api;
            query["email"] = emailURL;
            query[queryParams] = licenseKey;
            query["request"] = rType;
            query["product_id"] = productId;
            query["instance"] = generateRandomString;
            query["software_version"] = "2.0.0";//need same version as in database

            uri.Query = query.ToString();

            string finalUrl = uri.ToString();

            // The logged URL is built from a separate copy of the query with the key masked as
            // "***", so the key sent in finalUrl is never printed.
            var logQuery = HttpUtility.ParseQueryString(query.ToString());
            logQuery[queryParams] = "***";
            UriBuilder logUri = new UriBuilder(uri.Uri);
            logUri.Query = logQuery.ToString();
            try
            {
                Console.WriteLine("activation request:");
                Console.WriteLine(logUri.ToString());
                //Request data from the API server via the specified URL
                var service = new WebClient();
                string response = service.DownloadString(finalUrl);

                //Setup JSON deserializer
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(LibReponse));
                MemoryStream responseStream = new MemoryStream(Encoding.ASCII.GetBytes(response));

                //Deserialize the JSON into a object
                LibReponse activationResponse = (LibReponse)deserializer.ReadObject(responseStream);

                //Print returned value to the screen for demonstration
                Console.WriteLine("CheckSuccess: " + activationResponse.Success);
                Console.WriteLine("Activation: " + activationResponse.Activated);
                Console.WriteLine("ErrorCode:" + activationResponse.ErrorCode);
                Console.WriteLine("ErrorMessage:" + activationResponse.ErrorMessage);
                Console.WriteLine("Message:" + activationResponse.Message);
                Console.WriteLine("Sig:" + activationResponse.Sig);

                //Check Activation
                if (requestType == "check")
                {
                    // Success is compared as a string, so only the exact, case-sensitive "true"
                    // counts.
                    if (activationResponse.Success == "true")
                    {
                        return true;
                    }
                    else
                    {
                        ActivationErrorMsg = activationResponse.ErrorMessage;
                        return false;
                    }
                }
                else
                {
                    // For non-check requests, failure needs both an error message and an error
                    // code; either one alone still returns true.
                    if (!string.IsNullOrEmpty(activationResponse.ErrorMessage) && !string.IsNullOrEmpty(activationResponse.ErrorCode))
                    {
                        ActivationErrorMsg = activationResponse.ErrorMessage;
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns num characters drawn from the 62 letters and digits; num 0 gives an empty
        /// string.
        /// </summary>
        protected static string getRandom(int num)
        {
            string result = "";
            string str = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            Random rad = new Random(unchecked((int)DateTime.Now.Ticks));// random number, or will reduce the random repetition   

            for (int i = 0; i < num; i++)
            {
                result += str[rad.Next(str.Length)].ToString();
            }
            return result;

        }
    }
}
