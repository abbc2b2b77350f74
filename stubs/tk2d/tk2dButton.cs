// Stand-in for 2D Toolkit: a button that sends messageName to targetObject when pressed.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
    public GameObject targetObject;
    public string messageName = "";

    /// <summary>A press of the button (a tap on it): sends messageName to targetObject with
    /// GameObject.SendMessage; does nothing while the button is disabled or its object inactive,
    /// or without a target or message.</summary>
    public void Press()
    {
        if (!enabled || !gameObject.activeInHierarchy) return;
        if (targetObject == null || string.IsNullOrEmpty(messageName)) return;
        targetObject.SendMessage(messageName);
    }
}
