// Stand-in for the Unity engine's UnityEngine.Networking namespace: the game only imports it (CharaMakeWindow,
// BonusContentWindow, BonusContentCell) and calls nothing in it, so this empty UnityWebRequest (no network)
// only makes the namespace exist.
namespace UnityEngine.Networking
{
	public class UnityWebRequest
	{
	}
}
