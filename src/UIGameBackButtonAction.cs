/*
 * Going back from the game also stops AR and ends the game, after the usual hide.
 */
using UnityEngine;

public class UIGameBackButtonAction : UIButtonBackAction {

	[SerializeField]
	private GameController controller;

	public override void DoHide ()
	{
		base.DoHide ();
		controller.StopAR();
		controller.EndGame();
	}
}
