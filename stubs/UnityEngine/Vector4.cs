// Stand-in for the Unity engine's Vector4: a 4D vector value type (made from a point, w = 0 as in Unity).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = 0f;
		}
	}
}
