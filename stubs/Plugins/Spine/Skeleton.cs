// Stand-in for spine-csharp's Skeleton: the bones' pose, which here has no state beyond being the setup pose.
namespace Spine
{
	public class Skeleton
	{
		public void SetToSetupPose()
		{
		}
	}
}
