/*
 * Page selector for name entry: moving the cursor sets the target TextInputMenuRoot's page to
 * Index, and InputText reads that menu's current name.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Localization;
using UniRx;
using TMPro;

public class TextTypeMenuRoot : MenuRoot
{
    protected override void IndexSetting()
    {
        base.IndexSetting();
        ((TextInputMenuRoot)CurrentItem.MoveTargetObj).TextListNum = Index;
    }

    public string InputText { get { return ((TextInputMenuRoot)CurrentItem.MoveTargetObj).CharaName; } }
}
