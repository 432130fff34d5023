/*
 * Button handler that writes both dropdowns' selected indices to the label, or an error message
 * when the placeholder dropdown's value is -1 or lower.
 */
using UnityEngine;

using TMPro;

public class DropdownSample : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI text;

    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick() {
        text.text = dropdownWithPlaceholder.value <= -1  ? "Error: Please make a selection" : "Selected values:\n" + dropdownWithoutPlaceholder.value + " - " + dropdownWithPlaceholder.value;
    }
}
