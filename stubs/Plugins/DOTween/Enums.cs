// Stand-in for DOTween's enums: Ease (kept, tweens run linear), LoopType, PathType, PathMode, RotateMode, LogBehaviour.
namespace DG.Tweening
{
	public enum Ease { Linear, InSine, OutSine, InOutSine, InOutQuad, OutCubic, InBack, OutBack, OutElastic, OutBounce }

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum PathType { Linear, CatmullRom }

	public enum PathMode { Full3D }

	public enum RotateMode { Fast, FastBeyond360 }

	public enum LogBehaviour { ErrorsOnly }
}
