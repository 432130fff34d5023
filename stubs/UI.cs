// Stand-in for Unity's UI and for TextMesh Pro, written for this project: not their code.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float minValue, maxValue = 1f;
        public bool interactable = true;
        float current;

        public float value
        {
            get => current;
            set => current = Mathf.Clamp(value, minValue, maxValue);
        }

        public float normalizedValue => maxValue == minValue ? 0f : (current - minValue) / (maxValue - minValue);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1f, 1f, 1f);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }

    /// <summary>Value -1 shows the placeholder.</summary>
    public class TMP_Dropdown : MonoBehaviour
    {
        public TextMeshProUGUI placeholder;
        int selected;

        public int value
        {
            get => selected;
            set
            {
                // Taken as given, with no clamp to the option count and no onValueChanged call,
                // unlike TMP_Dropdown.
                selected = value;
                if (placeholder) placeholder.enabled = value == -1;
            }
        }
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
