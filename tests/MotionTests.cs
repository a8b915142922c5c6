/*
 * Tests tweening through DoAnimate and the smooth animation on plain transforms, and the drag
 * scroll that MakeScroll builds. Drag presses the mouse, moves it once a frame and releases it.
 */
using PRIDALIN;
using PRIDALIN.Animation;
using PRIDALIN.Scroll;
using UnityEngine;
using Xunit;

/// <summary>Tweening and smooth animation (job 23) and the drag scroll (job 24).</summary>
public class MotionTests
{
	static Transform Moved(Vector3 start)
	{
		Transform t = new GameObject("Moved").transform;
		t.localPosition = start;
		return t;
	}

	[Fact]
	public void DoAnimateMovesEveryModeAlongItsCurve()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// The eased curve runs 0.2 at the start, 0.8 halfway and 1 at 0.9, so halfway through a
		// one-second move to x 10 the position is about 8.
		PRIDALINAnimationCurve eased = new PRIDALINAnimationCurve(new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(0.5f, 0.8f), new Keyframe(0.9f, 1)));
		Transform position = Moved(Vector3.zero), scale = Moved(Vector3.zero), angles = Moved(Vector3.zero), local = Moved(Vector3.zero);
		local.parent = position;
		position.DoAnimate(new Vector3(10, 0, 0), Animation2D.AnimationMode.Position, false, 0, eased, 1, Vector3.one);
		scale.DoAnimate(new Vector3(3, 3, 3), Animation2D.AnimationMode.LocalScale, false, 0, new PRIDALINAnimationCurve(), 1, Vector3.one);
		// This move waits 0.5 seconds first, so its angle has not changed yet at the check.
		angles.DoAnimate(new Vector3(0, 0, 90), Animation2D.AnimationMode.EulerAngles, false, 0.5f, new PRIDALINAnimationCurve(), 1, Vector3.one);
		local.DoAnimate(new Vector3(0, 4, 0), Animation2D.AnimationMode.LocalEulerAngles, false, 0, new PRIDALINAnimationCurve(), 1, Vector3.one);
		World.Run("wait 0.5");
		Assert.InRange(position.position.x, 7.5f, 8.1f);
		Assert.InRange(scale.localScale.x, 1.9f, 2.1f);
		Assert.Equal(0, angles.eulerAngles.z);
		World.Run("wait 1.1");
		Assert.Equal(new Vector3(10, 0, 0), position.position);
		Assert.Equal(new Vector3(0, 0, 90), angles.eulerAngles);
		Assert.Equal(new Vector3(0, 4, 0), local.localEulerAngles);
	}

	[Fact]
	public void RepeatGoesBackAndForthUntilStoppedAndControllersComeFromThePool()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// With two controllers cached, the animations below run without a third TweenController
		// object being made.
		Animation2D.CacheAnimation2D(2);
		Transform t = Moved(Vector3.zero);
		t.DoAnimate(new Vector3(0, 2, 0), Animation2D.AnimationMode.LocalPosition, true, 0, new PRIDALINAnimationCurve(), 1, Vector3.one);
		// A one-second repeating move to y 2 is on its way back at 1.5 seconds, near y 1.
		World.Run("wait 1.5");
		Assert.InRange(t.localPosition.y, 0.9f, 1.1f);
		Animation2D.StopAndRemoveAllAnimations(t);
		Vector3 stopped = t.localPosition;
		World.Run("wait 0.5");
		Assert.Equal(stopped, t.localPosition);
		t.DoAnimate(Vector3.zero, Animation2D.AnimationMode.LocalPosition, false, 0, new PRIDALINAnimationCurve(), 0.5f, Vector3.one);
		World.Run("wait 0.6");
		Assert.Equal(Vector3.zero, t.localPosition);
		Assert.Null(GameObject.Find("TweenController_3"));
	}

	[Fact]
	public void SmoothAnimationSlidesFromStartToEndAfterItsWait()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Transform t = Moved(Vector3.zero);
		// The transform holds the start position through the 0.5-second wait and reaches the end
		// within the next second.
		PRIDALINSmoothAnimation.Instance.Animate(t, new Vector3(0, 5, 0), Vector3.zero, Speed: 10, Wait: 0.5f);
		World.Run("wait 0.4");
		Assert.Equal(new Vector3(0, 5, 0), t.localPosition);
		World.Run("wait 1");
		Assert.Equal(Vector3.zero, t.localPosition);
	}

	static Scroll MakeScroll(Scroll.TYPE type)
	{
		GameObject go = new GameObject("Scroll");
		// The object stays inactive until its fields are set, including the range -5 to 0, and
		// then one frame runs so the scroll has started.
		go.SetActive(false);
		Scroll scroll = go.AddComponent<Scroll>();
		scroll.scrollType = type;
		scroll.parent = new GameObject("Content").transform;
		scroll.cam = new GameObject("Camera").AddComponent<Camera>();
		scroll.quadForScreenRect = new GameObject("Area").transform;
		scroll.quadForScreenRect.localScale = new Vector3(17.8f, 10, 1);
		scroll.Min = -5;
		scroll.Max = 0;
		scroll.EdgeAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		go.SetActive(true);
		World.Run("wait 0.1");
		return scroll;
	}

	static void Drag(float dx, float dy, int frames)
	{
		Vector3 point = new Vector3(640, 360);
		Engine.Mouse(point, true);
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			point += new Vector3(dx, dy);
			Engine.Mouse(point, true);
		}
		Engine.Frame();
		Engine.Mouse(point, false);
		Engine.Frame();
	}

	[Fact]
	public void ScrollFlingsWithinRangeAndSpringsBackPastAnEdgeOnBothAxes()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Scroll horizontal = MakeScroll(Scroll.TYPE.HORIZONTAL);
		Assert.Equal(0, horizontal.parent.localPosition.x);
		// Ten frames of -20 pixels drag 200 pixels; with the default orthographicSize of 5 on a
		// 720-pixel-high screen that is 200 × 10 / 720 ≈ 2.78 world units, and the fling then
		// carries it further.
		Drag(-20, 0, 10);
		float released = horizontal.parent.localPosition.x;
		Assert.InRange(released, -3.2f, -2.5f);
		World.Run("wait 2");
		Assert.True(horizontal.parent.localPosition.x < released - 0.1f);
		Assert.InRange(horizontal.parent.localPosition.x, -5, 0);
		// Dragging right past 0 overshoots the edge, and the edge curve brings it back near 0
		// within 0.6 seconds.
		Drag(40, 0, 20);
		Assert.True(horizontal.parent.localPosition.x > 0);
		World.Run("wait 0.6");
		Assert.Equal(0, horizontal.parent.localPosition.x, 0.15);

		Object.Destroy(horizontal.gameObject);
		Scroll vertical = MakeScroll(Scroll.TYPE.VERTICLE);
		// The vertical scroll overshoots its -5 end the same way and springs back to it.
		Drag(0, -60, 10);
		Assert.True(vertical.parent.localPosition.y < -5);
		World.Run("wait 0.6");
		Assert.Equal(-5, vertical.parent.localPosition.y, 0.15);
	}
}
