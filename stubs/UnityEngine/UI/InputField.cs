// Stand-in for Unity UI's InputField (no keyboard): holds its text, cut to characterLimit as Unity does
// (0 means no limit), and the Graphics it shows it with.
namespace UnityEngine.UI
{
	public class InputField : MonoBehaviour
	{
		private string m_text = string.Empty;
		public int characterLimit;
		public Graphic placeholder;
		public Text textComponent;

		public string text
		{
			get { return m_text; }
			set
			{
				m_text = value ?? string.Empty;
				if (characterLimit > 0 && m_text.Length > characterLimit) {
					m_text = m_text.Substring(0, characterLimit);
				}
			}
		}
	}
}
