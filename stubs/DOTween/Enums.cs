// Stand-in for the DOTween plug-in: the enums the game passes to its tweens.
namespace DG.Tweening
{
    /// <summary>Easing curves (formulas in EaseManager); OutQuad is the default.</summary>
    public enum Ease
    {
        Linear, OutQuad, InExpo, OutExpo, InOutExpo, OutBack
    }

    /// <summary>Restart jumps back to the start value each loop; Yoyo plays every other loop backwards.</summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>FastBeyond360: the Euler angles move straight from the start values to the end values.</summary>
    public enum RotateMode { FastBeyond360 }

    /// <summary>CatmullRom: a smooth curve through the waypoints.</summary>
    public enum PathType { CatmullRom }

    /// <summary>How a path tween orients its target; the stand-in moves without orienting.</summary>
    public enum PathMode { TopDown2D }
}
