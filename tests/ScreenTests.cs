/*
 * Checks the screen-side scripts by matching the lines that the stub's GUI prints: the minimap's
 * box, map and player dot, the click-to-play box, cursor locking, and MouseLook's camera turning.
 */
using UnityEngine;
using Xunit;

public class ScreenTests
{
	[Fact]
	public void MinimapDrawsTheCityAndThePlayersDot()
	{
		// The dot moves with the bike's x and z: (0, 0) gives (55, 75), (-300, 300) gives (10, 30)
		// and (150, -150) gives (77.5, 97.5).
		Assert.Contains("GUI.Box (0, 0, 110, 130) Unknown City\nGUI.DrawTexture (10, 30, 90, 90) map\nGUI.DrawTexture (55, 75, 3, 3) dot", Scene.Run(""));
		Scene.Bike.transform.position = new Vector3(-300, 1, 300);
		Assert.Contains("GUI.DrawTexture (10, 30, 3, 3) dot", Scene.Frame(""));
		Scene.Bike.transform.position = new Vector3(150, 1, -150);
		Assert.Contains("GUI.DrawTexture (77.5, 97.5, 3, 3) dot", Scene.Frame(""));
	}

	[Fact]
	public void ClickLocksAndEscapeUnlocksTheCursorOnce()
	{
		Assert.Contains("GUI.Box (0, 0, 800, 600) Click to play.", Scene.Run(""));
		GUITexture texture = (GUITexture)GameObject.scene.Find(g => g.name == "Cursor").GetComponent(typeof(GUITexture));
		// Two frames are joined, so the lock message is checked to appear once across the click
		// and the frame after it.
		string locked = Scene.Frame("click") + Scene.Frame("");
		Assert.True(locked.IndexOf("Locking cursor") == locked.LastIndexOf("Locking cursor") && !locked.Contains("Click to play.") && !texture.enabled);
		string unlocked = Scene.Frame("escape") + Scene.Frame("");
		Assert.True(unlocked.IndexOf("Unlocking cursor") == unlocked.LastIndexOf("Unlocking cursor") && unlocked.Contains("Click to play.") && texture.enabled);
	}

	[Fact]
	public void MouseTurnsTheCameraOnlyWhileLockedWithPitchClamped()
	{
		// Mouse movement before any click is expected to leave the camera unturned.
		Scene.Run("", "mouse:5,0");
		Transform camera = Scene.Part<Transform>("Main Camera");
		Assert.Equal(Quaternion.identity, camera.localRotation);
		Scene.Frame("click");
		Scene.Frame("mouse:5,0");
		Scene.AssertAngles(new Vector3(0, 25, 0), camera.localEulerAngles);
		Scene.Frame("mouse:0,100");
		Scene.AssertAngles(new Vector3(-60, 25, 0), camera.localEulerAngles);
		Assert.Equal(-10, ((MouseLook)camera.GetComponent(typeof(MouseLook))).ClampAngle(-370, -360, 360));
	}
}
