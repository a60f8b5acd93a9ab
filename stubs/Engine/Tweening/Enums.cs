// Stand-in for the tween kit's enums (Ease, LoopType, PathType, PathMode) — not the real kit.
namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InCubic, OutCubic, InBack, OutBack, OutElastic, OutBounce }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
}
