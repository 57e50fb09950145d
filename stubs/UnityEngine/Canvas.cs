// Stand-in for the Unity engine's Canvas (no renderer): a component the game's labels are parented to.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
	}
}
