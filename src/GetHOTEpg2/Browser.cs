/*
 * Sends one HTTP request built from a list of name/value parameters and returns the reply body as
 * text. Get joins the parameters into a form-style string. It then writes that string as a POST
 * body or appends it to the URL as a GET query, and reads the whole reply with the caller's named
 * encoding. Any exception is logged through LogManager at ERROR and DEBUG and becomes a null
 * return, so callers must test for null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;

namespace GetHOTEpg2
{
    public class Browser
    {
        public Browser()
        {

        }

        /// <summary>
        /// Returns the decoded body, or null on any exception; POST sends the parameters as a body,
        /// and every other method value sends them in the query string.
        /// </summary>
        public string Get(string url, List<Parameter> parameters, HttpMethod method, string encoding)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
 
            string postData;
            byte[] data;
            Stream stream;

            Stream responseStream;
            StreamReader reader;
            string responseData;

            try
            {
                //1. fill post data
                postData = "";
                // Builds name=value pairs, each followed by '&'; a null value still gives 'name=',
                // and a parameter with both name and value null is skipped. Example: (a,'1'),
                // (b,null) gives 'a=1&b=&', trimmed below to 'a=1&b='.
                foreach (Parameter parameter in parameters)
                {
                    if (parameter.Value != null)
                    {
                        postData += parameter.Name + "=" + parameter.Value + "&";
                    }
                    else
                    {
                        if (parameter.Name != null)
                        {
                            postData += parameter.Name + "=" + "&";
                        }
                    }
                }
                // Drops the trailing '&'; an empty list leaves an empty string.
                if (postData.Length > 0)
                    postData = postData.Substring(0, postData.Length - 1);
                postData = postData.Replace(" ", "%20");
                //2. binary data
                switch (method)
                {
                    case HttpMethod.POST:
                        request = (HttpWebRequest)HttpWebRequest.Create(url);
                    	request.Method = "POST";
	                    request.ContentType = "application/x-www-form-urlencoded";
                        request.CookieContainer = new CookieContainer();
                        request.AllowWriteStreamBuffering = true;
                        request.AllowAutoRedirect = true;
                        // The body bytes use the system default encoding, and ContentLength is set
                        // from them before the request stream is opened.
                        data = Encoding.Default.GetBytes(postData);
                        request.ContentLength = data.Length;
                        stream = request.GetRequestStream();
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                        break;
                    default:
                        // With no parameters the URL still gains a bare '?'.
                        url += "?" + postData;
                        request = (HttpWebRequest)HttpWebRequest.Create(url);
                        request.Method = "GET";
                        break;
                }

                response = (HttpWebResponse)request.GetResponse();
                responseStream = response.GetResponseStream();
                reader = new StreamReader(responseStream, Encoding.GetEncoding(encoding));
                responseData = reader.ReadToEnd();
                response.Close();
                return responseData;

            }
            catch (Exception e)
            {
                // Each cleanup step has its own try, so a failure in Abort or Close cannot stop
                // the error from being logged.
                try
                {
                    if (request != null)
                        request.Abort();
                }
                catch (Exception)
                {
                }
                try
                {
                    if (response != null)
                        response.Close();
                }
                catch (Exception)
                {
                }
                LogManager.Instance.Log(LogLevel.ERROR, e.Message);
                LogManager.Instance.Log(LogLevel.DEBUG, e.StackTrace);
                return null;
            }

        }
        
    }
}
