/*
 * Writes both dropdowns' selected indices into a text label on a button click, or an error message
 * when nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DropdownSample : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private TMP_Dropdown dropdownWithoutPlaceholder;
    [SerializeField] private TMP_Dropdown dropdownWithPlaceholder;

    public void OnButtonClick()
    {
        // Only the placeholder dropdown is checked; a value below zero there means no option has
        // been picked yet.
        text.text = dropdownWithPlaceholder.value > -1
            ? $"Selected values:\n{dropdownWithoutPlaceholder.value.ToString()} - {dropdownWithPlaceholder.value.ToString()}"
            : "Error: Please make a selection";
    }
}
