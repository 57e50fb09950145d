// Stand-in for the Unity engine's Rect: a rectangle value type (position and size).
namespace UnityEngine
{
	public struct Rect
	{
		public float x { get; }
		public float y { get; }
		public float width { get; }
		public float height { get; }

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
