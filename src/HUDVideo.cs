using UnityEngine;

/// <summary>
/// The video panel of the song card (HUDPlay.hudVideo). The rewarded video itself is shown by
/// ADMobFacade, so the panel has no behaviour of its own.
/// </summary>
public class HUDVideo : MonoBehaviour
{
}
