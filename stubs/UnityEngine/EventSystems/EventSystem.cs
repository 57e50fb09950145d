// Stand-in for Unity's UnityEngine.EventSystems namespace: the game only imports it (OptionWindow) and calls
// nothing in it, so this empty EventSystem only makes the namespace exist.
namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
	}
}
