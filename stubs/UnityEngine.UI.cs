// Stand-in for the engine's UI module (UnityEngine.UI): a text label and a slider as plain
// components, with only what src/ calls.
namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	/// <summary>Its value stays within minValue and maxValue, as the engine's slider keeps it.</summary>
	public class Slider : Component {
		public float minValue, maxValue = 1;
		float v;

		public float value {
			get { return v; }
			set { v = Mathf.Clamp (value, minValue, maxValue); }
		}
	}
}
