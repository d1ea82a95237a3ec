/*
 * After the scroll view centers on a child, fades the left arrow in unless the first child is
 * centered and the right arrow in unless the last one is, over a quarter second.
 */
using Holoville.HOTween;
using UnityEngine;

[RequireComponent(typeof(UICenterOnChild))]
public class UIScrollArrows : MonoBehaviour {
	private UICenterOnChild centerOnChild;

	[SerializeField]
	private UISprite leftArrow;

	[SerializeField] 
	private UISprite rightArrow;

	void Awake() {
		centerOnChild = GetComponent<UICenterOnChild>();
		centerOnChild.onFinished = OnCentered;
	}

	void OnCentered() {
		int count = transform.childCount;
		int  currentIndex = 0;
		// With no match the index stays 0; with 4 children and the last one centered, the left
		// arrow fades to 1 and the right to 0.
		for(int i = 0; i < centerOnChild.transform.childCount; i++) {
			if(centerOnChild.transform.GetChild(i).gameObject == centerOnChild.centeredObject) {
				currentIndex = i;
				break;
			}
		}
		HOTween.To(leftArrow, 0.25f, new TweenParms().Prop("alpha", currentIndex > 0 ? 1 : 0));
		HOTween.To(rightArrow, 0.25f, new TweenParms().Prop("alpha", currentIndex < count - 1 ? 1 : 0));
	}
}
