/*
 * Sends a GET command to a camera's HTTP interface with Basic credentials and prints the status
 * code and body to the console; errors are printed rather than thrown.
 */
using System;
using System.Net;
using System.IO;

namespace NVRClient.Ptz
{
	public class HtmlCmd
	{
		public Camera camera { get; set; }

		public HtmlCmd()
		{
		}

		public void Send_Get(Camera camera, string cmd)
		{
			string url = "http://" + camera.Ip;
			// Port 80 is the HTTP default and is left out; port 8080 would give a URL ending in
			// ":8080".
			if ( camera.Port != 80 )
			{
				url += ":" + camera.Port.ToString();
			}

			// Both "ptz" and "/ptz" become "/ptz", so exactly one slash joins host and command.
			string subUrl = cmd[0] == '/' ? cmd : '/' + cmd;

			HttpWebResponse response = null;
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url + subUrl);
			request.Method = "GET";
			request.PreAuthenticate = true;

			// 보안이 필요하면...정석 방법
			CredentialCache cache = new CredentialCache();
			// The Basic credential is registered for this exact request URI only.
			cache.Add(new Uri(url + subUrl), "Basic", new NetworkCredential(camera.Id, camera.Pw, ""));
			request.Credentials = cache; 

			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException wEx)
			{
				Console.WriteLine(wEx.Message);
			}
			catch (UriFormatException uFEx)
			{
				Console.WriteLine(uFEx.Message);
			}

			// If GetResponse failed, response is still null here, and the resulting exception is
			// caught and printed.
			try
			{
				Stream stream = response.GetResponseStream();
				StreamReader reader = new StreamReader(stream);
				Console.WriteLine(response.StatusCode.ToString());
				Console.WriteLine(reader.ReadToEnd());
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
			}
			
			if ( response != null )  
			{ 
				response.Close(); 
				response = null; 
			} 
			
			if ( request != null ) 
			{ 
				request.Abort(); 
				request = null; 
			}
		}
	}
}
