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
        // Without a target set, the message goes back to the input's own object. That object is
        // then kept as the target.
        if (!target)
            target = input.gameObject;

        target.SendMessage("OnInputChanged", input, SendMessageOptions.DontRequireReceiver);
    }

    #endregion
}
