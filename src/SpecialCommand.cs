/*
 * Abstract ScriptableObject base for party special commands. It stores localization keys and
 * resolves them through Localize on every property read. It declares three coroutines that
 * subclasses implement: the pre-battle step, the battle turn and the field use. commandSE is
 * protected so that subclasses can play it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SpecialCommand : ScriptableObject
{
    [SerializeField] string commandNameKey;
    [SerializeField] string descriptionBattleKey;
    [SerializeField] string descriptionFieldKey;
    [SerializeField] protected AudioClip commandSE;
    public bool IsNotCommand;//コマンドにならないやつ
    public BattleTarget BattleTarget;


    public string CommandName
    {
        get { return  Localize.Get(commandNameKey,Local.OTHER); }
    }
    public string DescriptionBattle
    {
        get { return Localize.Get(descriptionBattleKey,Local.OTHER); }
    }
    public string DescriptionField
    {
        get { return Localize.Get(descriptionFieldKey,Local.OTHER); }
    }

    public abstract IEnumerator PreBattleAction(RPGSceneManager RPGSceneManager, int party, int target);//戦闘開始時の処理

    public abstract IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target);//戦闘での処理

    public abstract IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party);//フィールドでの処理
    
}
