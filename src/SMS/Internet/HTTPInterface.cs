using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;

namespace Valmebex.Logger.SMS.Internet
{
    // Define the HTTPInterface class containing the HTTP request logic
    public class HTTPInterface
    {
        private CookieContainer m_objCookieContainer = new CookieContainer();
        /// <summary>
        /// StringDictionary lowers its keys, so custom header and post variable names come out
        /// lower-cased when enumerated.
        /// </summary>
        private StringDictionary m_CustomHeaders = new StringDictionary();
        private StringDictionary m_DefaultUserAgents = new StringDictionary();
        private StringDictionary m_PostVariables = new StringDictionary();
        private bool FollowRedirects = true;
        private bool m_UseKeepAliveConnection = true;
        private bool m_UseHTTP10;
        private bool m_Range;
        private string m_UserAgent = "PrimeWorks Web Interface";        
        private string Referer = "";
        private string Accept = "";
        private string m_RangeFrom = "";
        private string m_RangeTo = "";
        private string m_RawPost = "";
        private string m_ProxyUserName = "";
        private string m_ProxyPassword = "";
        private string m_ProxyAddress = "";
        private bool m_blnByPassProxy = false;
        private bool m_blnClosedProxy = false;
        private bool m_blnUseAuthentication = false;

        /// <summary>
        /// Create a new instance of the HTTPInterface class, and register 
        /// some common user agents for later
        /// </summary>
        public HTTPInterface()
        {            
            // These entries are only registered here. Requests use UserAgent, which starts with
            // its own default string.
            m_DefaultUserAgents.Add("Internet Explorer 6", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)");
            m_DefaultUserAgents.Add("Firefox 1.0", "Mozilla/5.0 (Windows; U; Windows NT 5.1; en-US; rv:1.7.5) Gecko/20041107 Firefox/1.0");
            m_DefaultUserAgents.Add("Nokia 6230", "Nokia6230/2.0 (03.14) Profile/MIDP-2.0 Configurlation/CLDC-1.1");
        }

        ~HTTPInterface()
        {
        }

        protected bool UseKeepAliveConnection
        {
            set {m_UseKeepAliveConnection = value;}
            get {return m_UseKeepAliveConnection;}
        }

        protected string ProxyAddress
        {
            set { m_ProxyAddress = value; }
            get { return m_ProxyAddress; }
        }

        protected string ProxyUserName
        {
            set { m_ProxyUserName = value; }
            get { return m_ProxyUserName; }
        }

        protected string ProxyPassword
        {
            set { m_ProxyPassword = value; }
            get { return m_ProxyPassword; }
        }

        protected bool ByPassProxy
        {
            set { m_blnByPassProxy = value; }
            get { return m_blnByPassProxy; }
        }

        protected bool ClosedProxy
        {
            set { m_blnClosedProxy = value; }
            get { return m_blnClosedProxy; }
        }

        protected bool UseAuthentication
        {
            set { m_blnUseAuthentication = value; }
            get { return m_blnUseAuthentication; }
        }

        protected string UserAgent
        {
            set {m_UserAgent = value;}
            get {return m_UserAgent;}
        }

        /// <summary>
        /// Convert a byte array to a text string
        /// </summary>
        /// <param name="bytes">byte[] to convert</param>
        /// <returns>string containing converted bytes, read as UTF-8</returns>
        protected string ConvertToString(byte[] bytes)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            return encoding.GetString(bytes);
        }

        /// <summary>
        /// Setup the request object with the supplied options
        /// </summary>
        /// <param name="objRequest">HttpWebRequest to setup</param>
        private void SetupRequest(ref HttpWebRequest objRequest) 
        {
            //Check to see if we should use HTTP 1.0 instead of HTTP 1.1
            if (m_UseHTTP10)
                objRequest.ProtocolVersion = HttpVersion.Version10;

            //Setup other options which are sent in the header
            objRequest.AllowAutoRedirect = FollowRedirects;                        
            objRequest.UserAgent = UserAgent;
            // The one container is shared by every request from this instance, so cookies set by
            // one reply are sent with later requests.
            objRequest.CookieContainer = m_objCookieContainer;            
            
            if (Referer.Length > 0)
                objRequest.Referer = Referer;
            
            if (Accept.Length > 0)
                objRequest.Accept = Accept;
            
            //Setup Range Headers
            if (m_Range && (m_RangeFrom.Length + m_RangeTo.Length > 0))
            {
                // With only an end value, the negated number makes AddRange ask for the last N
                // bytes ("bytes=-N"). With only a start it asks from there to the end, and with
                // both it asks for the inclusive span. Non-numeric text makes Convert.ToInt32
                // throw FormatException.
                if (m_RangeFrom.Length == 0)
                    objRequest.AddRange((Convert.ToInt32(m_RangeTo) * -1));
                else if (m_RangeTo.Length == 0)
                    objRequest.AddRange(Convert.ToInt32(m_RangeFrom));
                else
                    objRequest.AddRange(Convert.ToInt32(m_RangeFrom), Convert.ToInt32(m_RangeTo));
            }

            // Proxy credentials are used only when one of these two flags is set. Otherwise the
            // request keeps the proxy it was created with.
            if (this.m_blnClosedProxy == true || this.m_blnUseAuthentication == true )
            {
                objRequest.Proxy = WebRequest.DefaultWebProxy;
                //Add Credential if have
                if (m_ProxyUserName.Length > 0 || m_ProxyPassword.Length > 0)
                {
                    // Credentials are attached only when a user name or a password is given.
                    objRequest.Proxy.Credentials = new NetworkCredential(m_ProxyUserName, m_ProxyPassword);
                }
            }

        }

        /// <summary>
        /// Setup any custom headers
        /// </summary>        
        /// <param name="objRequest">HttpWebRequest to setup</param>
        private void SetupCustomHeaders(ref HttpWebRequest objRequest)
        {
            foreach(DictionaryEntry objEntry in m_CustomHeaders)
            {
                try
                {
                    // Headers the framework reserves for properties, such as User-Agent or
                    // Content-Type, throw ArgumentException here. That header is reported and
                    // skipped, and the rest are still added.
                    objRequest.Headers.Add(objEntry.Key.ToString(), objEntry.Value.ToString());
                }
                catch (System.ArgumentException)
                {
                    MessageBox.Show("ERROR: The header '" + objEntry.Key.ToString() + "' has to be set explicitly using one of the properties.");
                }
            }
        }

        /// <summary>
        /// Setup any post variables and write them to the request.
        /// </summary>
        /// <param name="objRequest">HttpWebRequest to Setup</param>
        private void SetupPostVariables(ref HttpWebRequest objRequest)
        {
            byte[] arPostBytes = null;

            // Form variables take precedence, and a raw post is sent only when no variables are
            // set.
            if (m_PostVariables.Count > 0)
            {
                //Set the appropriate options to tell the web 
                //server we're going to be POSTing
                objRequest.Method = "POST";
                objRequest.ContentType = "application/x-www-form-urlencoded";
                
                //Build the POST variables.
                StringBuilder sbPostVariables = new StringBuilder();
                // StringDictionary keeps its keys in lower case, so variable names go out
                // lower-cased. Values are form-encoded, joined by '&'.
                foreach(DictionaryEntry objEntry in m_PostVariables)
                {
                    sbPostVariables.AppendFormat("{0}={1}&", 
                                       System.Web.HttpUtility.UrlEncode(objEntry.Key.ToString()), 
                                       System.Web.HttpUtility.UrlEncode(objEntry.Value.ToString()));
                }

                //Remove the trailing ampersand
                sbPostVariables.Remove(sbPostVariables.Length - 1, 1);
                
                //Convert the string to byte array
                arPostBytes = Encoding.UTF8.GetBytes(sbPostVariables.ToString());
            }
            else if (m_RawPost.Length > 0)
            {
                //Set the appropriate options to tell the web 
                //server we're going to be POSTing
                objRequest.Method = "POST";
                // The raw post is sent trimmed, as UTF-8 text labelled as XML.
                objRequest.ContentType = "text/xml; charset=utf-8";
                
                //Convert the string to byte array
                arPostBytes = Encoding.UTF8.GetBytes(m_RawPost.Trim());
            }


            if (arPostBytes != null)
            {
                //Set the content-length of the post variables
                objRequest.ContentLength = arPostBytes.Length;

                //Get the stream to write the POST variables
                Stream objPostStream = objRequest.GetRequestStream();
                // ContentLength was set to the exact byte count before the stream was opened, so
                // exactly that many bytes must be written.
                objPostStream.Write(arPostBytes, 0, arPostBytes.Length);
                objPostStream.Close();
            }
        }

        /// <summary>
        /// Read the supplied response into a byte array.
        /// </summary>
        /// <param name="objResponse">HttpWebResponse gotten from the web server</param>
        /// <returns>byte[] response of the server to the supplied HttpWebResponse object</returns>
        private byte[] ProcessResponse(HttpWebResponse objResponse)
        {
            //Get the stream associated with the response.
            Stream objResponseStream = objResponse.GetResponseStream();

            int iBytesRead;

            //Build the response byte-by-byte because we don't know the content-length
            byte[] arBytes = new byte[256];
            ArrayList objResponseBytes = new ArrayList();
            do
            {
                // Read returns 0 only at the end of the stream, and each chunk holds up to 256
                // bytes.
                iBytesRead = objResponseStream.Read(arBytes, 0, arBytes.Length);
                if (iBytesRead > 0)
                {
                    for(int i=0;i<iBytesRead;i++)
                        objResponseBytes.Add(arBytes[i]);                
                }
            }
            while (iBytesRead > 0);

            // Closing the response also releases its connection for reuse.
            objResponse.Close();
            objResponseStream.Close();

            // An empty body gives null rather than an empty array, so ResolveURL returns null for
            // it too.
            if (objResponseBytes.Count > 0)
                return (byte[])objResponseBytes.ToArray(typeof(byte));
            else
                return null;
        }

        /// <summary>
        /// This holds the reply parts. GetHTTPResponse fills all fields except the response URI,
        /// which ResolveURL sets afterwards.
        /// </summary>
        protected class HTTPResponseEx
        {
            public string m_strStatusCode;
            public string m_strStatusDescription;
            public string m_strHeaders;
            public string m_strContent;
            public string m_strStatusResults;
            public string m_strResponseURI;
            public byte[] m_arRawBytes;

            public HTTPResponseEx()
            {

            }
        }


        protected HTTPResponseEx GetHTTPResponse(byte[] response,
             HttpWebResponse objResponse, DateTime dtRequestStart)
        {
            string strResponse;
            long lngDataLength = response.Length;

            // Any content type not starting with "text/" throws, so callers get text only.
            if (objResponse.ContentType.StartsWith("text/"))
            {
                strResponse = ConvertToString(response);            
            }
            else
            {
                throw new System.Exception("Non-text response received. Right-click and choose 'Save' to save the response content.");
            }

            HTTPResponseEx objResult = new HTTPResponseEx();
                        
            // The enum is cast to its number, so an OK reply gives "200".
            objResult.m_strStatusCode = ((int)objResponse.StatusCode).ToString();
            objResult.m_strStatusDescription = objResponse.StatusDescription;
            objResult.m_strHeaders = objResponse.Headers.ToString().Trim();
            objResult.m_strContent = strResponse.Trim();
            objResult.m_arRawBytes = response;
            
            //Create a friendly response header, e.g. "123,456 bytes downloaded 
            //in .25 seconds (avg. 23.5 KB/s)"
            TimeSpan span = DateTime.Now - dtRequestStart;
            double rate = -1;
            // A zero elapsed time leaves the rate at -1. Example: 123,456 bytes in 0.25 s gives
            // 123456 / 1024 / 0.25 = 482.25 KB/s.
            if (span.TotalSeconds > 0)
                rate = Math.Round((lngDataLength/1024d)/span.TotalSeconds,2);

            // The byte count is shown with thousands separators, such as "123,456".
            objResult.m_strStatusResults = string.Format(" {0} bytes downloaded in {1:0.00} seconds (avg. {2:0.00} KB/s)",
                                    lngDataLength.ToString("#,###,###"),
                                    span.TotalSeconds, rate);

            return objResult;
        }

        /// <summary>
        /// Reformat the supplied URL to make sure it's valid
        /// </summary>
        /// <param name="url">URL to rebuild</param>
        /// <returns>URL with minor changes</returns>
        private string FormatURL(string url)
        {
            string lowerUrl = url.ToLower();
            if (!lowerUrl.StartsWith("http://") && !lowerUrl.StartsWith("https://"))
                url = "http://" + url;
            return url;
        }

        /// <summary>
        /// Resolve the supplied URL using the options chosen
        /// </summary>
        /// <param name="strURL">URL which should be made into the request</param>
        /// <returns>HTTPResponseEx object containing the response</returns>
        protected HTTPResponseEx ResolveURL(string strURL) 
        {
            // Calls to ResolveURL on one instance run one at a time, so the shared settings and
            // cookie container are not used by two requests at once.
            lock (this)
            {
                bool blnContinue = true;
                HttpWebResponse objResponse = null;

                strURL = FormatURL(strURL);
                DateTime dtRequestStart = DateTime.Now;
                HttpWebRequest objRequest = null;
                try
                {
                    // FormatURL guarantees an http or https scheme, so the cast yields an
                    // HttpWebRequest.
                    objRequest = WebRequest.Create(strURL) as HttpWebRequest;
                }
                catch (System.Exception ex)
                {
                    throw ex;
                }
               
                if (blnContinue == true)
                {
                    //Setup the HTTP Request, adding any headers, POST variables, etc.
                    SetupRequest(ref objRequest);
                    SetupCustomHeaders(ref objRequest);
                    // Post setup must come last: GetRequestStream sends the request line and
                    // headers, so headers, method and ContentLength cannot change after it.
                    SetupPostVariables(ref objRequest);

                    //Do the request and get the WebResponse

                    try
                    {
                        // GetResponse throws WebException for 4xx and 5xx statuses, so only
                        // successful or redirect replies reach the code below.
                        objResponse = objRequest.GetResponse() as HttpWebResponse;
                    }
                    catch (WebException ex)
                    {
                        throw ex;
                    }
                    catch (ThreadAbortException)
                    {
                        blnContinue = false;
                        return null;
                    }
                    catch (System.Exception ex)
                    {
                        blnContinue = false;
                        throw ex;
                    }

                    if (blnContinue == true)
                    {
                        //Get the HTTP Response Bytes


                        byte[] response = ProcessResponse(objResponse);

                        if (response != null)
                        {
                            //Build an HTTPResponse object to return
                            HTTPResponseEx objResult = this.GetHTTPResponse(response, objResponse, dtRequestStart);
                            // After followed redirects this is the final address, not the one
                            // requested.
                            objResult.m_strResponseURI = objResponse.ResponseUri.ToString();
                            return objResult;
                        }
                    }
                }



                return null;
            }

        }
        
    }
}
