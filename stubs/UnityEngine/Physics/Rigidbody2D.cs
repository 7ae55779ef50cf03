// Stand-in for UnityEngine.Rigidbody2D and RigidbodyType2D: a body that keeps its values; nothing is simulated.
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType { get; set; }
		public Vector2 velocity { get; set; }
		public bool simulated { get; set; } = true;
		public float gravityScale { get; set; } = 1f;

		// A force acts for one physics step on a body of mass 1: it changes the velocity by force * step.
		public void AddForce(Vector2 force) { velocity += force * EngineHost.FixedStep; }
	}
}
