/*
 * Defines a Unity asset type that wraps one BattleParameterBase.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "BattleParameter")]
public class BattleParameter : ScriptableObject
{
    public BattleParameterBase Data;
}
