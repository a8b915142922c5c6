using System.Collections;
using UnityEngine;

namespace PRIDALIN
{
	/// <summary>
	/// One request to a URL through WWW: a GET, or a POST once SendData gave it a body. The callback
	/// gets the finished request and whether it came back without an error.
	/// </summary>
	public class PRIDALINHttpClient
	{
		public delegate void OnResponseResponse(WWW www, bool success);

		string url;
		byte[] postData;

		public PRIDALINHttpClient(string url)
		{
			this.url = url;
		}

		public void SendData(byte[] data)
		{
			postData = data;
		}

		public void GetResponse(OnResponseResponse onResponse)
		{
			CallBackDelay.Instance.StartCoroutine(Request(onResponse));
		}

		IEnumerator Request(OnResponseResponse onResponse)
		{
			WWW www = postData == null ? new WWW(url) : new WWW(url, postData);
			yield return www;
			onResponse(www, string.IsNullOrEmpty(www.error));
		}
	}
}
