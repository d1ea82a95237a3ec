/*
 * A click hides windowToHide, then shows windowToShow; either may be left unset and is then
 * skipped.
 */
using UnityEngine;

public class UIButtonNavigate : MonoBehaviour {

    [SerializeField]
    private UIAnimatedWindow windowToShow;

    [SerializeField]
    private UIAnimatedWindow windowToHide;

    protected virtual void OnClick() {
        if(windowToHide)
            windowToHide.Hide();
        if(windowToShow)
            windowToShow.Show();
    }
}
