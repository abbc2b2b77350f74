// The start's part of a scene (not game code): a UI Button's call set in the scene editor. The target and
// method are fields, so a copy made by Instantiate calls the copy's own component; Awake adds the call to
// the Button's onClick of its object.
using UnityEngine;
using UnityEngine.UI;

public class ClickCall : MonoBehaviour
{
    public Component target;
    public string method;
    public string arg;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Call);
    }

    public void Call()
    {
        if (target != null)
        {
            Commands.Call(target, method, arg);
        }
    }
}
