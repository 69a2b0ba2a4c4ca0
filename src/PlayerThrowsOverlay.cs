/*
 * Each GUI pass draws a white label at the top-left: the player name plus the throw count in
 * normal mode, or, in classic mode, only the count once at least one throw exists.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerThrowsOverlay : MonoBehaviour
{
	public virtual void OnGUI()
	{
		GUIStyle style = new GUIStyle();
		if (!Game.classicMode)
		{
			// The converted size is cast to int, dropping any fraction.
			style.fontSize = (int)Game.PixelFromDp(20);
			style.normal.textColor = Color.white;
			string text = Game.GetPlayerName();
			if (Game.numberOfThrows > 0)
			{
				// The "%s" placeholder takes the count, so with zero throws the name shows alone.
				text += ": " + Game.throwsCountText.Replace("%s", "" + Game.numberOfThrows);
			}
			GUI.Label(new Rect(Game.PixelFromDp(5f), Game.PixelFromDp(5f), Game.PixelFromDp(50f), Game.PixelFromDp(50f)), text, style);
		}
		else if (Game.classicMode && Game.numberOfThrows > 0)
		{
			style.fontSize = (int)Game.PixelFromDp(20);
			style.normal.textColor = Color.white;
			GUI.Label(new Rect(Game.PixelFromDp(5f), Game.PixelFromDp(5f), Game.PixelFromDp(50f), Game.PixelFromDp(50f)), Game.throwsCountText.Replace("%s", "" + Game.numberOfThrows), style);
		}
	}
}
