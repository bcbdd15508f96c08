/*
 * Locks the cursor when the object is clicked and unlocks it on Escape. wasLocked keeps the last
 * seen state, so each change fires its callback once: the GUI texture is hidden while locked and
 * shown again, along with a full-screen prompt, while unlocked.
 */
using UnityEngine;

using System;
[Serializable]
public class MouseCursor : MonoBehaviour
{

	private bool wasLocked;
	
	public virtual void DidLockCursor()
	{
		Debug.Log(("Locking cursor"));
		guiTexture.enabled = false;
	}
	
	public virtual void DidUnlockCursor()
	{
		Debug.Log(("Unlocking cursor"));
		guiTexture.enabled = true;
	}
	
	public virtual void OnMouseDown()
	{
		Screen.lockCursor = true;
	} // OnMouseDown
	
	public virtual void Update()
	{
		if(Input.GetKeyDown("escape"))
		{
			Screen.lockCursor = false;
		}
		if(!Screen.lockCursor && wasLocked)
		{
			wasLocked = false;
			DidUnlockCursor();
		}
		else
		{
			if(Screen.lockCursor && !wasLocked)
			{
				wasLocked = true;
				DidLockCursor();
			}
		}
	} // Update
	
	public virtual void OnGUI()
	{
		if(!Screen.lockCursor)
		{
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "Click to play.");
		}
	} // OnGUI
}
