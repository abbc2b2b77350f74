// Stand-in for the DOTween plug-in: the enums the game passes to its tweens.
namespace DG.Tweening
{
    /// <summary>Easing curves; each has its usual formula in EaseManager.</summary>
    public enum Ease
    {
        Unset, Linear, OutQuad, InExpo, OutExpo, InOutExpo, OutBack
    }

    /// <summary>Restart jumps back to the start value each loop; Yoyo plays every other loop backwards.</summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>Fast takes the shortest way per axis; FastBeyond360 lerps the Euler angles as given.</summary>
    public enum RotateMode { Fast, FastBeyond360 }

    /// <summary>Linear: straight segments between waypoints; CatmullRom: a smooth curve through them.</summary>
    public enum PathType { Linear, CatmullRom }

    /// <summary>Orientation mode of a path (only used by look-at options, which the stand-in has not).</summary>
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}
