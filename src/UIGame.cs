/*
 * Draws the game's lives as sprites and shows or hides its play button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGame : MonoBehaviour {

	[SerializeField]
	private List<UISprite> sprites;

	[SerializeField]
	private GameObject playButton;

	public void HideLives() {
		sprites.ForEach(s => s.gameObject.SetActive(false));
	}

	/// <summary>
	/// Colours the first lives sprites green and the rest red: with 3 sprites and lives 1 the
	/// result is green, red, red.
	/// </summary>
	public void SetLives(int lives) {

		for(int i = 0; i < sprites.Count; i++) {
			sprites[i].color = i < lives ? Color.green : Color.red;
		}
	}

	public void ShowPlayButton() {
		playButton.SetActive(true);
	}

	public void HidePlayButton() {
		playButton.SetActive(false);
	}
}
