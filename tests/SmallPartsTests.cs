using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Screenshots and the iOS natives (job 26), and the small parts (job 27).</summary>
public class SmallPartsTests
{
	[Fact]
	public void ScreenshotGoesToTheGalleryThroughTheIosNatives()
	{
		if (World.Fresh(this)) return;
		World.Start();
		Camera camera = new GameObject("Shot").AddComponent<Camera>();
		Texture2D shot = AISIOS.TakeScreenShot(camera);
		Assert.Equal(1280, shot.width);
		AISIOS.SavePhotoToGallery(shot);
		Texture2D saved = new Texture2D(1, 1);
		Assert.True(saved.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png")));
		Assert.Equal(720, saved.height);
		Assert.Equal(1136f, AISIOS.GetHeightFromNative());
		Assert.Equal(1136f, AISIOS.NativeHeightDPI);
	}
}
