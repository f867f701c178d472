/*
 * Sends HTTP requests and returns the response body as a string, turning every exception into an
 * empty string after writing a line through BaseProcess.DebugLog. PostBytesData, PostAppData and
 * PostFile always POST. The short Request overloads fill in defaults and pass to the
 * eleven-argument form, which picks the verb, adds cookies, referer, headers and user agent, and
 * decodes the body through GetResponseBody. Each https call sets the certificate callback
 * CheckValidationResult on ServicePointManager, and PostAppData and Request also set its TLS
 * protocol set, so these settings stay in force for later requests anywhere in the process. A
 * non-200 status yields an empty string unless Request is told to ignore the status.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace GalveVio
{
    /// <summary>
    /// web request
    /// </summary>
    public class HttpWebRequestUtils
    {
        /// <summary>
        /// Posts raw bytes as a form-encoded body. The body of a 200 response is read without a
        /// named encoding, so StreamReader's UTF-8 default applies; any other status or any
        /// exception gives an empty string.
        /// </summary>
        public static string PostBytesData(string Url, byte[] data)
        {
            try
            {
                HttpWebResponse httpWebResponse = null;
                HttpWebRequest httpWebRequest;

                if (Url.StartsWith("https"))
                {
                    // The callback is stored process-wide on ServicePointManager, so it also
                    // judges certificates for every later request, not only this one.
                    ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                    httpWebRequest = WebRequest.Create(Url) as HttpWebRequest;
                    // Requests to https addresses in this method go out as HTTP/1.0; plain http
                    // keeps the default version.
                    httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                }

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                // ContentLength must equal the bytes written to the request stream below, and it
                // has to be set before GetRequestStream is called.
                httpWebRequest.ContentLength = data.Length;

                Stream stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                try
                {
                    // GetResponse throws WebException for error statuses such as 404 or 500.
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                catch (WebException we)
                {
                    // An error status still carries the server's reply on the exception, so its
                    // status can be checked below. When there is no reply, such as after a timeout
                    // or a DNS failure, Response is null, the status check throws, and the outer
                    // catch returns an empty string.
                    httpWebResponse = (HttpWebResponse)we.Response;
                }

                // Only 200 returns the body; 201, 204 and the like are treated the same as errors
                // and give an empty string.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                    string strResult = streamReader.ReadToEnd();
                    streamReader.Close();
                    streamReader.Dispose();
                    return strResult;
                }

                httpWebResponse.Close();
                return "";
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 数据一行解决,不做分包处理;
        /// </summary>
        /// <param name="Url">访问路径</param>
        /// <param name="postData">提交数据,对提交的数据进行才值后发送</param>
        public static string PostAppData(string Url, string postData)
        {
            try
            {
                // The text is sent as UTF-8 bytes, and the reply is read back as UTF-8 too.
                byte[] data = Encoding.UTF8.GetBytes(postData);

                HttpWebResponse httpWebResponse = null;
                HttpWebRequest httpWebRequest;

                if (Url.StartsWith("https"))
                {
                    // Allows TLS 1.0, 1.1 and 1.2 for all later connections in the process. Unlike
                    // PostBytesData, the HTTP version is left at its default.
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                             | SecurityProtocolType.Tls11
                                             | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                    httpWebRequest = WebRequest.Create(Url) as HttpWebRequest;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                }

                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                httpWebRequest.ContentLength = data.Length;

                Stream PostDataToServer = httpWebRequest.GetRequestStream();
                PostDataToServer.Write(data, 0, data.Length);
                PostDataToServer.Close();

                try
                {
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                catch (WebException we)
                {
                    httpWebResponse = (HttpWebResponse)we.Response;
                }

                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(),Encoding.UTF8);
                    string strResult = streamReader.ReadToEnd();
                    streamReader.Close();
                    streamReader.Dispose();
                    return strResult;
                }

                httpWebResponse.Close();
                return "";
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 数据一行解决,不做分包处理;
        /// </summary>
        /// <param name="Url">访问路径</param>
        public static string Request(string Url, string Method,string DataToSend,Encoding encoding)
        {
            // Sends no cookies and no referer.
            return Request(Url, Method, DataToSend, encoding, null, null);
        }


        /// <summary>
        /// 数据一行解决,不做分包处理;
        /// </summary>
        /// <param name="Url">访问路径</param>
        public static string Request(string Url, string Method, string DataToSend, Encoding encoding, CookieContainer cc, string referer)
        {
            // Defaults: a form-encoded content type, no extra headers, only status 200 counts, and
            // no user agent.
            return Request(Url, Method, DataToSend, encoding, cc, referer, "application/x-www-form-urlencoded", "", false, "", null);
        }

        /// <summary>
        /// 数据一行解决,不做分包处理;
        /// </summary>
        public static string Request(string Url, string Method, string DataToSend, Encoding encoding, CookieContainer cc, string referer,string ContentType,string HeaderString,bool IgnoreHttpStatus,string UserAgent, string[] HeaderArr)
        {
            try
            {
                // Any verb other than GET, PUT or DELETE becomes POST. For example, "patch" or
                // "head" is sent as POST.
                Method = Method.ToUpper();
                if (Method != "GET" && Method != "PUT" && Method != "DELETE")
                {
                    Method = "POST";
                }
                
                // The text is encoded even for verbs that send no body, so a null DataToSend
                // throws here and the call returns an empty string.
                byte[] data = encoding.GetBytes(DataToSend);

                HttpWebResponse httpWebResponse = null;
                HttpWebRequest httpWebRequest;

                if (Url.StartsWith("https") )
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls
                                             | SecurityProtocolType.Tls11
                                             | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                    httpWebRequest = WebRequest.Create(Url) as HttpWebRequest;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                }
                
                httpWebRequest.Method = Method;

                // Sixty seconds, in milliseconds, for getting the response.
                httpWebRequest.Timeout = 60000;
                // The server may answer with gzip. GetResponseBody decodes it by checking
                // ContentEncoding, because automatic decompression is not enabled on this request.
                httpWebRequest.Headers.Add("Accept-Encoding", "gzip");

                if (cc != null)
                {
                    httpWebRequest.CookieContainer = cc;
                }

                if (referer != null && referer != "")
                {
                    httpWebRequest.Referer = referer;
                }

                if (HeaderString != null && HeaderString != "")
                {
                    // A single header given as "Name:Value". A value that holds its own colon,
                    // such as "Host:a:8080", splits into three parts and is skipped.
                    string[] headerParts = HeaderString.Split(':');
                    if (headerParts.Length == 2 && headerParts[0] != "" && headerParts[1] != "")
                    {
                        httpWebRequest.Headers.Add(headerParts[0], headerParts[1]);
                    }
                }

                if (HeaderArr != null && HeaderArr.Length > 0)
                {
                    for (int i = 0; i < HeaderArr.Length; i++)
                    {
                        string row = HeaderArr[i];

                        if (row.Trim() != "")
                        {
                            // Each row is split at its first colon only. "X-Key: a:b" gives the
                            // name "X-Key" and the value " a:b". A row with no colon, or one that
                            // starts with a colon, adds no header.
                            int colon = row.IndexOf(':');
                            if (colon > 0 && colon < row.Length)
                            {
                                string name = row.Substring(0, colon);
                                string value = row.Substring(colon + 1, row.Length - colon - 1);
                                httpWebRequest.Headers.Add(name, value);
                            }
                        }
                    }
                }


                if (UserAgent != null && UserAgent != "")
                {
                    httpWebRequest.UserAgent = UserAgent;
                }

                // Only POST sets the content type and length and writes a body; GET, PUT and
                // DELETE go out with no body.
                if (Method == "POST")
                {
                    httpWebRequest.ContentType = ContentType;
                    httpWebRequest.ContentLength = data.Length;
                    Stream PostDataToServer = httpWebRequest.GetRequestStream();
                    PostDataToServer.Write(data, 0, data.Length);
                    PostDataToServer.Close();
                }

                try
                {
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                catch (WebException we)
                {
                    // The failure is logged to httperror.log with the URL. The reply attached to
                    // the exception, if any, is then used as the response.
                    BaseProcess.DebugLog("Error: " + we.Message + "; Source: " + we.Source + "; Detail: " + we.StackTrace + "; Url:" + Url, "httperror.log");
                    httpWebResponse = (HttpWebResponse)we.Response;
                }

                // With IgnoreHttpStatus set, the body of an error reply, such as a 404 page, is
                // returned as well.
                if (IgnoreHttpStatus || httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    return GetResponseBody(httpWebResponse);
                }

                httpWebResponse.Close();
                return "";
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace + "; Url:" + Url, "httperror.log");
                return "";
            }
        }

        /// <summary>
        /// Chooses the decoder from the Content-Encoding header, matched as a lower-cased substring
        /// with gzip tested first. Every branch reads the whole stream and disposes it; only the
        /// gzip branch leaves the text encoding to StreamReader's UTF-8 default.
        /// </summary>
        private static string GetResponseBody(HttpWebResponse response)
        {
            string ret = string.Empty;
            if (response.ContentEncoding.ToLower().Contains("gzip"))
            {
                using (System.IO.Compression.GZipStream stream = new System.IO.Compression.GZipStream(response.GetResponseStream(), System.IO.Compression.CompressionMode.Decompress))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        ret = sr.ReadToEnd();
                    }

                }
            }
            else if (response.ContentEncoding.ToLower().Contains("deflate"))
            {
                using (System.IO.Compression.DeflateStream stream = new System.IO.Compression.DeflateStream(response.GetResponseStream(), System.IO.Compression.CompressionMode.Decompress))
                {
                    using (StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8))
                    {
                        ret = sr.ReadToEnd();
                    }
                }

            }
            else
            {
                using (Stream ReceiveStream = response.GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(ReceiveStream, System.Text.Encoding.UTF8))
                    {
                        ret = streamReader.ReadToEnd();
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// 文件流传输
        /// </summary>
        /// <param name="Url">地址</param>
        /// <param name="FilePath">发送文件路径</param>
        /// <param name="CommFileName">发送文件名</param>
        public static string PostFile(string Url, string FilePath, string CommFileName)
        {
            // Declared outside the try so that the finally block can release the file when an
            // exception occurs before the explicit close.
            FileStream fileStream = null;
            try
            {
                HttpWebResponse httpWebResponse = null;
                HttpWebRequest httpWebRequest;

                if (Url.StartsWith("https"))
                {
                    ServicePointManager.ServerCertificateValidationCallback = CheckValidationResult;
                    httpWebRequest = WebRequest.Create(Url) as HttpWebRequest;
                    httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                }
                else
                {
                    httpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
                }

                httpWebRequest.Method = "POST";
                // With write buffering off, bytes go straight to the connection. ContentLength
                // therefore has to be exact and set before GetRequestStream.
                httpWebRequest.AllowWriteStreamBuffering = false;

                fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fileStream);

                // The boundary is built from the current tick count in hex, so it changes on every
                // call.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                // Holds only the closing boundary. The leading CRLF ends the file part, and the
                // trailing "--" ends the whole multipart body.
                byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");

                StringBuilder sb = new StringBuilder();
                sb.Append("--");
                sb.Append(boundary);
                sb.Append("\r\n");
                // The part header names the form field "file" and gives the file's byte length and
                // the supplied file name.
                sb.Append("Content-Disposition: form-data; name=\"file\";" + "filelength=\"" + fileStream.Length + "\"; " + "filename=\"" + CommFileName + "\"\r\n");
                sb.Append("Content-Type: application/octet-stream\r\n\r\n");

                byte[] postHeaderBytes = Encoding.UTF8.GetBytes(sb.ToString());

                // Body = header + file + closing boundary. For example, a 15-digit hex tick count
                // gives a 25-character boundary and a 33-byte trailer, so a 10000-byte file with a
                // 150-byte header totals 10183.
                httpWebRequest.ContentLength = fileStream.Length + postHeaderBytes.Length + boundarybytes.Length;
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                httpWebRequest.AllowWriteStreamBuffering = false;

                int bufferLength = 4096;

                byte[] buffer = new Byte[bufferLength];

                // The first 4096-byte chunk is read before the request stream is opened. The loop
                // below writes each chunk and reads the next one until Read returns 0.
                int size = reader.Read(buffer, 0, bufferLength);

                Stream postStream = httpWebRequest.GetRequestStream();

                postStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                while (size > 0)
                {
                    postStream.Write(buffer, 0, size);
                    size = reader.Read(buffer, 0, bufferLength);
                }

                // The file is closed before the trailer is written; the finally block calls
                // Dispose on it again.
                reader.Close();
                fileStream.Close();
                fileStream.Dispose();

                // The closing boundary has to come after the last file byte for the ContentLength
                // total to match.
                postStream.Write(boundarybytes, 0, boundarybytes.Length);
                postStream.Close();

                try
                {
                    httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                }
                catch (WebException we)
                {
                    BaseProcess.DebugLog("Error: " + we.Message + "; Source: " + we.Source + "; Detail: " + we.StackTrace);
                    httpWebResponse = (HttpWebResponse)we.Response;
                }

                // Only status 200 returns the server's reply, read with StreamReader's default
                // UTF-8.
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream());
                    string strResult = streamReader.ReadToEnd();
                    streamReader.Close();
                    streamReader.Dispose();
                    return strResult;
                }

                httpWebResponse.Close();
                return "";
            }
            catch (Exception ex)
            {
                BaseProcess.DebugLog("Error: " + ex.Message + "; Source: " + ex.Source + "; Detail: " + ex.StackTrace);
                return "";
            }
            finally
            {
                // The file is released however the upload ends.
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reports no SSL policy errors. An
        /// untrusted, expired or mismatched certificate fails the connection, and the calling
        /// method then returns an empty string.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors errors)
        {
            return errors == System.Net.Security.SslPolicyErrors.None;
        }
    }
}
