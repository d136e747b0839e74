/*
 * Menu root that, after the base menu switch, has its PartyMake refresh the status panels for the
 * current character.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Localization;
using UniRx;
using TMPro;

public class PartyFormingMenuRoot : MenuRoot
{
    [SerializeField] private PartyMake partyMake = default;

    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();

        partyMake.UpdateStatus();
    }

}
