using UnityEngine;

/// <summary>
/// A MonoBehaviour exposing share(link), whose body takes no action on the given link.
/// </summary>
public class SocialFacade : MonoBehaviour {
    public SocialFacade () { }

    public void share(string link)
    {
    }
}
