// Stand-in for PlayMaker: PlayMakerFSM. The FSM's graph is scene data, so the host program gives it transitions
// (an event name, an object and a message to send it, as the FSM's states call methods) and a start transition.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    private readonly List<KeyValuePair<string, KeyValuePair<GameObject, string>>> transitions = new List<KeyValuePair<string, KeyValuePair<GameObject, string>>>();
    private GameObject startTarget;
    private string startMessage;

    /// <summary>When the event is received while enabled, message is sent to target.</summary>
    public void AddTransition(string fsmEvent, GameObject target, string message)
    {
        transitions.Add(new KeyValuePair<string, KeyValuePair<GameObject, string>>(fsmEvent, new KeyValuePair<GameObject, string>(target, message)));
    }

    /// <summary>The message sent to target each time the FSM is enabled.</summary>
    public void SetStart(GameObject target, string message)
    {
        startTarget = target;
        startMessage = message;
    }

    void OnEnable()
    {
        if (startTarget != null) startTarget.SendMessage(startMessage);
    }

    public void SendEvent(string fsmEvent)
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        Debug.Log("FSM event: " + fsmEvent);
        foreach (var t in transitions.ToArray())
            if (t.Key == fsmEvent && t.Value.Key != null) t.Value.Key.SendMessage(t.Value.Value);
    }
}
