/*
 * An empty subclass of MenuRoot that adds no members or behavior.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmMenuRoot : MenuRoot
{
}
