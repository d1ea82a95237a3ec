using UnityEngine;

/// <summary>
/// Forwards the OnInputChanged message of a UIInput to a target GameObject
/// </summary>
[RequireComponent(typeof(UIInput))]
public class NGUIInputChangeProxy : MonoBehaviour
{
    #region Private

    [SerializeField] private GameObject target;

    #endregion

    #region Methods

    /// <summary>
    /// Invoked when Input's value is Changed
    /// </summary>
    private void OnInputChanged(UIInput input)
    {
        // Without a target set there is nothing to forward: the input's own object, which holds
        // this proxy, has the message already.
        if (!target)
            return;

        target.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
    }

    #endregion
}
