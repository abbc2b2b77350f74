// Stand-in for 2D Toolkit: sprite animation clips and the animator that plays them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named animation: frameCount frames at fps frames a second.</summary>
public class tk2dSpriteAnimationClip
{
    public enum WrapMode { Loop, Once }

    public string name = "default";
    public float fps = 20f;
    public int frameCount = 10;
    public WrapMode wrapMode = WrapMode.Once;

    public tk2dSpriteAnimationClip() { }
    public tk2dSpriteAnimationClip(string name) { this.name = name; }

    /// <summary>Length of one play in seconds (0.5 s by default).</summary>
    public float Duration { get { return fps > 0f ? frameCount / fps : 0f; } }
}

/// <summary>
/// Plays clips on game time. A Once clip ends after its Duration and then calls
/// AnimationCompleted(animator, clip); a Loop clip plays until stopped. Any clip name may be
/// played: an unknown name adds a Once clip of 0.5 s under that name.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
    /// <summary>Index in clips of the clip that Play() plays (a "default" clip when clips is empty).</summary>
    public int defaultClipId;

    public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    tk2dSpriteAnimationClip current;
    float clipTime;
    bool playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
    public bool Playing { get { return playing; } }
    public bool IsPlaying(string clipName) { return playing && current != null && current.name == clipName; }

    /// <summary>The sprite this animator draws on (added to the object when missing).</summary>
    public tk2dBaseSprite Sprite
    {
        get
        {
            tk2dBaseSprite s = GetComponent<tk2dBaseSprite>();
            return s != null ? s : gameObject.AddComponent<tk2dSprite>();
        }
    }

    public tk2dSpriteAnimationClip DefaultClip
    {
        get
        {
            if (clips.Count == 0) clips.Add(new tk2dSpriteAnimationClip());
            return clips[Mathf.Clamp(defaultClipId, 0, clips.Count - 1)];
        }
    }

    public tk2dSpriteAnimationClip GetClipByName(string clipName)
    {
        foreach (tk2dSpriteAnimationClip c in clips)
            if (c.name == clipName) return c;
        var clip = new tk2dSpriteAnimationClip(clipName);
        clips.Add(clip);
        return clip;
    }

    /// <summary>Plays the default clip from its start.</summary>
    public void Play() { Play(DefaultClip); }

    /// <summary>Plays the named clip from its start.</summary>
    public void Play(string clipName) { Play(GetClipByName(clipName)); }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        current = clip;
        clipTime = 0f;
        playing = true;
    }

    /// <summary>Stops where it is, without AnimationCompleted.</summary>
    public void Stop() { playing = false; }

    void Update()
    {
        if (!playing || current == null) return;
        clipTime += Time.deltaTime;
        if (current.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= current.Duration - 1e-4f)
        {
            playing = false;
            AnimationCompleted?.Invoke(this, current);
        }
    }
}
