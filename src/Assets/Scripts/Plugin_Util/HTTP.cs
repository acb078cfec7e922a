/*
 * Sends simple HTTP GET and form POST requests with HttpWebRequest and returns the response body
 * as a string. Get and Post await the response, GetSync and PostSync block the calling thread, and
 * PostSyncRq writes the body synchronously but awaits the response. Each request is built from
 * scratch with a 5 second timeout. Failures, including a non-success status, surface as exceptions
 * from the response call.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class HTTP {
    public static async Task<string> Get(string url) {
        var rq = WebRequest.Create(url) as HttpWebRequest;
        rq.Method = "GET";
        rq.Timeout = 5000;
        rq.ContentType = "text/html;charset=UTF-8";

        // Gzip or deflate bodies are decompressed before reading. The reader decodes as UTF-8
        // unless a byte order mark names another encoding.
        rq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

        using(var rd = new StreamReader(((await rq.GetResponseAsync()) as HttpWebResponse).GetResponseStream(), Encoding.GetEncoding("UTF-8"), true)) {
            return rd.ReadToEnd();
        }
    }

    public static async Task<string> Post(string url, string postData) {
        var rq = WebRequest.Create(url) as HttpWebRequest;

        rq.KeepAlive = false;
        rq.Timeout = 5000;
        rq.Method = "POST";
        rq.ContentType = "application/x-www-form-urlencoded";

        var data = Encoding.UTF8.GetBytes(postData);
        // The length is set from the UTF-8 byte count rather than the string length, before the
        // body stream is opened.
        rq.ContentLength = data.Length;
        using(var stream = await rq.GetRequestStreamAsync()) {
            stream.Write(data, 0, data.Length);
            stream.Close();
        }

        var response = (await rq.GetResponseAsync() as HttpWebResponse);
        var contentEncoding = response.ContentEncoding;
        // The response's Content-Encoding header chooses the decoder, falling back to UTF-8 when
        // it is empty; a name that Encoding.GetEncoding doesn't recognise throws.
        if(contentEncoding == null || contentEncoding.Length < 1) {
            contentEncoding = "UTF-8";
        }

        using(var rd = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(contentEncoding))) {
            return rd.ReadToEnd();
        }
    }

    public static string GetSync(string url) {
        var request = WebRequest.Create(url) as HttpWebRequest;
        request.Method = "GET";
        request.Timeout = 5000;
        request.ContentType = "text/html;charset=UTF-8";

        // Decodes the same way as Get, but GetResponse blocks until the reply arrives or the
        // timeout passes.
        request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

        string retString;
        using(var myStreamReader = new StreamReader((request.GetResponse() as HttpWebResponse).GetResponseStream(), Encoding.GetEncoding("UTF-8"), true)) {
            retString = myStreamReader.ReadToEnd();
        }
        return retString;
    }

    public static string PostSync(string url, string postData) {

        var request = WebRequest.Create(url) as HttpWebRequest;
        request.KeepAlive = false;
        request.Timeout = 5000;
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";

        var data = Encoding.UTF8.GetBytes(postData);

        request.ContentLength = data.Length;
        using(var stream = request.GetRequestStream()) {
            stream.Write(data, 0, data.Length);
            stream.Close();
        }

        var response = (request.GetResponse() as HttpWebResponse);
        var contentEncoding = response.ContentEncoding;
        if(contentEncoding == null || contentEncoding.Length < 1) {
            contentEncoding = "UTF-8";
        }

        string retString;
        using(var myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(contentEncoding))) {
            retString = myStreamReader.ReadToEnd();
        }

        return retString;
    }

    public static async Task<string> PostSyncRq(string url, string postData) {

        var request = WebRequest.Create(url) as HttpWebRequest;
        request.KeepAlive = false;
        request.Timeout = 5000;
        request.Method = "POST";
        request.ContentType = "application/x-www-form-urlencoded";

        var data = Encoding.UTF8.GetBytes(postData);

        request.ContentLength = data.Length;
        // Only the response is awaited; opening and writing the request stream block the caller.
        using(var stream = request.GetRequestStream()) {
            stream.Write(data, 0, data.Length);
            stream.Close();
        }

        var response = (await request.GetResponseAsync() as HttpWebResponse);
        var contentEncoding = response.ContentEncoding;
        if(contentEncoding == null || contentEncoding.Length < 1) {
            contentEncoding = "UTF-8";
        }

        string retString;
        using(var rd = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(contentEncoding))) {
            retString = rd.ReadToEnd();
        }

        return retString;
    }
}
