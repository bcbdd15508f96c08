/*
 * Draws a minimap in every GUI pass: a titled box, the map texture and a 3-pixel dot at the
 * player's position.
 */
using UnityEngine;

using System;
[Serializable]
public class GUIScript : MonoBehaviour
{

	public Texture2D map;
	public Texture2D dot;
	private Vector3 p;
	
	public virtual void Start()
	{
	}
	
	public virtual void OnGUI()
	{
		p = GameObject.FindWithTag("Player").transform.position;
		GUI.Box(new Rect(0, 0, 110, 130), "Unknown City");
		GUI.DrawTexture(new Rect(10, 30, 90, 90), map, ScaleMode.ScaleToFit, true, 0);
		// World x and z from -300 to 300 map onto 0 to 90 pixels, so x=0 gives 45. The y value is
		// subtracted from 120 because GUI y grows downward.
		float xPosition = (p.x + 300) / 600 * 90;
		float yPosition = (p.z + 300) / 600 * 90;
		GUI.DrawTexture(new Rect(xPosition + 10, 120 - yPosition, 3, 3), dot, ScaleMode.ScaleToFit, true, 0);
	}
}
