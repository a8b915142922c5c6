/*
 * Tests the framework's input switch, XML request body, HTTP client, singleton lookup and root
 * object by driving frames, keys and the mouse through Engine and then checking state, the log and
 * the scene.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using PRIDALIN;
using PRIDALIN.Animation;
using UnityEngine;
using Xunit;

/// <summary>The framework's own classes the build wrote: input switch, request, HTTP client, singleton, root.</summary>
public class FrameworkTests
{
	[Fact]
	public void InputXHidesKeyReleasesAndPressesWhileDisabled()
	{
		if (World.Fresh(this)) return;
		// Escape is held for one frame and then released, with a mouse press added, so a key-up
		// and a mouse-down are waiting while InputX is disabled.
		Engine.Key(KeyCode.Escape, true);
		Engine.Frame();
		Engine.Key(KeyCode.Escape, false);
		Engine.Mouse(new Vector3(10, 20), true);
		InputX.enabled = false;
		Assert.False(InputX.GetKeyUp(KeyCode.Escape));
		Assert.False(InputX.GetMouseButtonDown(0));
		// The pointer position still reads through while disabled; only presses and releases are
		// hidden, and they return once it is enabled.
		Assert.Equal(20, InputX.mousePosition.y);
		InputX.enabled = true;
		Assert.True(InputX.GetKeyUp(KeyCode.Escape));
		Assert.True(InputX.GetMouseButtonDown(0));
	}

	[Fact]
	public void RequestBodyNamesTheMethodAndEscapesValues()
	{
		if (World.Fresh(this)) return;
		PRIDALINRequestBuilder request = new PRIDALINRequestBuilder(PRIDALINRequestBuilder.Format.XML, "GetList");
		request.AddData("PackageID", "a<b&c");
		request.AddData("DeviceType", "0");
		// The method name becomes the root element, and each value is escaped, so < and & arrive
		// as &lt; and &amp;.
		Assert.Equal("<GetList><PackageID>a&lt;b&amp;c</PackageID><DeviceType>0</DeviceType></GetList>", Encoding.UTF8.GetString(request.EncodeToBytes()));
	}

	[Fact]
	public void HttpClientPostsTheBodyAndReportsFailure()
	{
		if (World.Fresh(this)) return;
		// Starting a listener on port 0 lets the system choose a free port, which is read and
		// released for the HttpListener to take.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.Start();
			server.BeginGetContext(result =>
			{
				HttpListenerContext context = server.EndGetContext(result);
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + body);
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}, null);

			PRIDALINHttpClient client = new PRIDALINHttpClient("http://127.0.0.1:" + port + "/service");
			client.SendData(Encoding.UTF8.GetBytes("<Ping/>"));
			string text = null;
			bool? success = null;
			client.GetResponse((www, ok) => { text = www.text; success = ok; });
			// Frames are stepped until the callback fires, capped at ten seconds so a silent
			// server fails the assert instead of hanging.
			for (Stopwatch clock = Stopwatch.StartNew(); success == null && clock.ElapsedMilliseconds < 10000;) Engine.Frame();
			Assert.True(success);
			Assert.Equal("POST <Ping/>", text);
		}

		bool? missing = null;
		// A file URI to a file that does not exist makes the request fail, which must reach the
		// callback as false.
		new PRIDALINHttpClient(new Uri(Path.Combine(Path.GetTempPath(), "no-such-file.png")).AbsoluteUri).GetResponse((www, ok) => missing = ok);
		Engine.Run(0.1f);
		Assert.False(missing);
	}

	[Fact]
	public void SingletonFindsTheOneInTheSceneElseMakesOne()
	{
		if (World.Fresh(this)) return;
		// A component already in the scene is returned as is; for a type with none, one is made on
		// a GameObject named after the type and reused.
		CallBackDelay placed = new GameObject("Placed").AddComponent<CallBackDelay>();
		Assert.Same(placed, CallBackDelay.Instance);
		PRIDALINSmoothAnimation made = PRIDALINSmoothAnimation.Instance;
		Assert.Equal("PRIDALINSmoothAnimation", made.gameObject.name);
		Assert.Same(made, PRIDALINSmoothAnimation.Instance);
	}

	[Fact]
	public void FrameworkObjectsStayUnderOneRootAcrossTheLevelLoad()
	{
		if (World.Fresh(this)) return;
		World.Start();
		// Two seconds after start, level 1 has loaded, both promotion objects hang under the one
		// PRIDALIN root and the loading screen is gone.
		World.Run("wait 2");
		Assert.True(World.Printed("[level] 1"));
		Transform root = GameObject.Find("PRIDALIN").transform;
		Assert.Same(root, PRIDALIN.Promotion.PRIDALINPromotion.Instance.transform.parent);
		Assert.Same(root, PRIDALIN.Promotion.PRIDALINMorePopUp.Instance.transform.parent);
		Assert.Null(GameObject.Find("LoadingScreen"));
	}
}
