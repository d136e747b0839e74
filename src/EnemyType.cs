/// <summary>
/// Kind of an enemy; each name is a localisation key. Normal (0) is an enemy of no kind, and Max
/// only bounds the values.
/// </summary>
public enum EnemyType
{
    Normal,
    スライム,
    まじゅう,
    ひとがた,
    ぶっしつ,
    しょくぶつ,
    こんちゅう,
    アンデッド,
    すいせい,
    あくま,
    ドラゴン,
    ひこう,
    ほのお,
    こおり,
    かみなり,
    メタル,
    ボス,
    マーサ,
    Machine,
    Max,
}
