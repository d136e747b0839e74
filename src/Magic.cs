/*
 * Abstract ScriptableObject base for every spell asset. It holds the inspector settings that
 * subclasses read, such as the effect prefab, color, flash flag, waitTime, message key and
 * targets. It declares the two coroutines they implement: BattleAction for a battle turn and
 * FieldAction for casting from the menu. Name and Description are looked up through Localize from
 * their keys each time they are read.
 */
using System.Collections;
using UnityEngine;

public abstract class Magic : ScriptableObject
{
    /// <summary>
    /// Set at startup by MagicManager from the table and slot that hold this asset.
    /// </summary>
    public MagicClass MagicClass;
    public int MagicNum;

    [SerializeField]
    private string magicNameKey;
    [SerializeField]
    private string magicName;

    [SerializeField]
    protected MagicType MagicType;
    [SerializeField]
    private string descriptionKey;
    [TextArea(1, 3)]
    [SerializeField]
    private string description;

    [SerializeField]
    protected string battleMessage;
    public string BattleMessageKey;

    [SerializeField]
    private Color magicColor;
    public GameObject BattleEffect;
    /// <summary>
    /// Seconds to wait before damage, divided by battle speed where subclasses use it.
    /// </summary>
    [SerializeField]
    protected float waitTime;
    public BattleTarget MagicBattleTarget;
    public MagicFieldTarget MagicFieldTarget;
    /// <summary>
    /// When set, subclasses play the EnemyHitMagic animation on their targets.
    /// </summary>
    [SerializeField]
    protected bool flash;
    [SerializeField]
    private bool field = true;
    [SerializeField]
    private bool battle = true;
    public bool IsCloseMenu;

    public abstract IEnumerator FieldAction(RPGSceneManager RPGSceneManager, int party, int target);

    public virtual bool Field => field;
    public virtual bool Battle => battle;
    public virtual string Name { get => Localize.Get(magicNameKey, Local.OTHER); set => magicName = value; }

    public Color Color { get => magicColor; set => magicColor = value; }

    public string Description { get => Localize.Get(descriptionKey, Local.OTHER); set => description = value; }

    /// <summary>
    /// The base battle action waits a single frame. Subclasses that yield it first inherit that
    /// one-frame delay.
    /// </summary>
    public virtual IEnumerator BattleAction(RPGSceneManager RPGSceneManager, int party, int target)
    {
        float battleSpeed = RPGSceneManager.BattleSystem.BattleSpeed;
        BattleManager BattleManager = RPGSceneManager.BattleManager;
        yield return null;
    }
}
