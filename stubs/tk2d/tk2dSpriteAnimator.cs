// Stand-in for 2D Toolkit: sprite animation clips and the animator that plays them.
using UnityEngine;

/// <summary>An animation clip; the stand-in's clips have no frames.</summary>
public class tk2dSpriteAnimationClip
{
}

/// <summary>
/// Plays clips on game time: every clip (the default one or one named) plays once for
/// ClipSeconds, then AnimationCompleted(animator, clip) is called. Stop ends it without the call.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    const float ClipSeconds = 0.5f;

    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip current;
    float clipTime;

    /// <summary>The sprite this animator draws on (added to the object when missing).</summary>
    public tk2dSprite Sprite
    {
        get
        {
            tk2dSprite s = GetComponent<tk2dSprite>();
            return s != null ? s : gameObject.AddComponent<tk2dSprite>();
        }
    }

    /// <summary>Plays the default clip from its start.</summary>
    public void Play() { PlayClip(); }

    /// <summary>Plays the named clip from its start (the name picks no art here).</summary>
    public void Play(string clipName) { PlayClip(); }

    void PlayClip()
    {
        current = new tk2dSpriteAnimationClip();
        clipTime = 0f;
    }

    public void Stop() { current = null; }

    void Update()
    {
        if (current == null) return;
        clipTime += Time.deltaTime;
        if (clipTime >= ClipSeconds - 1e-4f)
        {
            tk2dSpriteAnimationClip done = current;
            current = null;
            AnimationCompleted?.Invoke(this, done);
        }
    }
}
