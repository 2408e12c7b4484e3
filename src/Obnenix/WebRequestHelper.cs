/*
 * Sends a form-encoded POST with a UTF-8 body and returns the outcome as a WebRequestHelper
 * instead of throwing. Result is true only for an OK status, and then Response holds the trimmed
 * body. Otherwise Response holds the status name followed by " error", or the exception text.
 */
using System;
using System.IO;
using System.Text;
using System.Net;

public class WebRequestHelper
{
    private bool result;

    private string response = string.Empty;

	public WebRequestHelper()
	{
	}

	public bool Result
	{
		get { return result; }
		set { result = value; }
	}

	public string Response
	{
		get { return response; }
		set { response = value; }
	}

    public static WebRequestHelper RequestPost(string url, string param)
    {
        StreamReader reader = null;
        WebRequestHelper webRequestHelper = new WebRequestHelper();
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] bytes = Encoding.UTF8.GetBytes(param);
            // The length is the byte count, not the character count, so a two-byte UTF-8 character
            // such as "é" counts as 2.
            request.ContentLength = (long)bytes.Length;
			
			Stream stream = request.GetRequestStream();
			stream.Write(bytes, 0, bytes.Length);
			
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            if (response.StatusCode.ToString().Equals("OK"))
            {
                webRequestHelper.Result = true;
                webRequestHelper.Response = reader.ReadToEnd().Trim();
            }
            else
            {
                webRequestHelper.Response = response.StatusCode.ToString() + " error";
            }
        }
        catch (Exception exception)
        {
            webRequestHelper.Response = exception.ToString();
        }
        finally
        {
            // reader stays null when the failure happened before the response stream was opened,
            // so only a reader that was opened is closed.
            if (reader != null)
            {
                reader.Close();
            }
        }
        return webRequestHelper;
    }
}
