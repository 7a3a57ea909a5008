// Stand-in for the Unity engine: the UnityEngine.UI components the scripts use (nothing is drawn).
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : MonoBehaviour
	{
		public float minValue = 0, maxValue = 1;
		float v;
		public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
	}
}
