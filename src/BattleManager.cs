/*
 * Holds the party state and rolls the dice for combat. The state is the item list, five party
 * slots (any of which may be null), the roster of playable characters and the money. The combat
 * formulas mostly compare a threshold against Random.Range(0, 20), which gives an integer from 0
 * to 19. So a threshold of n succeeds n times in 20, and a threshold of 20 always succeeds. The
 * money setter clamps the amount and requests the gold achievement from AchievementManager. The
 * second and third character lookups cache the first character they find.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using IniParser;
using Life = RPGConstants.Life;
using Battle = RPGConstants.Battle;
using Range = RPGConstants.Range;
using Data = CsvConstants.Data;
using Dungeon = CsvConstants.Dungeon;
using Settings = CsvConstants.Settings;

[Serializable]
public class BattleManager : MonoBehaviour
{
	/// <summary>
	/// ItemsAdd keeps equal entries next to each other in this list.
	/// </summary>
	public List<Item> Items = new List<Item>();

	public List<Item> CursedItems = new List<Item>();

	public List<BattlePlayer> PlayableChara = new List<BattlePlayer>();

	// Content of Party can be null.
	public BattlePlayer[] Party = new BattlePlayer[ 5 ];

	/// <summary>
	/// SetExpPlayer rebuilds this from roster members wearing Shuurengi. The list is stale until it
	/// is called again.
	/// </summary>
	public List<BattlePlayer> ExpPlayers = new List<BattlePlayer>();

	[SerializeField]
	private RPGSceneManager RPGSceneManager;

	public int Money
	{
		get { return money; }
		set
		{
			// For example, 1,200,000 is stored as 999999. Every assignment that leaves 100000 or
			// more requests the achievement again.
			money = Mathf.Clamp( value, 0, 999999 );
			if( money >= 100000 )
			{
				AchievementManager.SetAchievement( AchievementManager.ACHIEVEMENT_GOLD );
			}
		}
	}
	private int money;
	[SerializeField]
	private bool formationFrontThree;
	public virtual bool FormationFrontThree
	{
		get { return formationFrontThree; }
		set { formationFrontThree = value; }
	}
	[SerializeField]
	private SkillManager SkillManager;

	public Armor Shuurengi;
	public Shield Shiawase;

	public void InitParty()
	{
		foreach( BattlePlayer player in Party )
		{
			if( player != null )
			{
				// The SkillManager is assigned before Init is called.
				player.BattleParameter.SkillManager = SkillManager;
				player.Init();
			}
		}
		foreach( BattlePlayer player in PlayableChara )
		{
			if( player != null )
			{
				player.BattleParameter.SkillManager = SkillManager;
				player.Init();
			}
		}
	}

	/// <summary>
	/// アイテム追加
	/// </summary>
	public void ItemsAdd( Item item, bool isPopup )
	{
		// Inserting at the existing index puts the new copy in front of the equal entry. For
		// example, adding A to [A, B] gives [A, A, B].
		int index = Items.IndexOf( item );
		if( index < 0 )
		{
			Items.Add( item );
		}
		else
		{
			Items.Insert( index, item );
		}
		// A popup appears only for an item that ItemIndex has never registered. RegisterIndex runs
		// afterward, so this check sees the state before the item was added.
		if( !RPGSceneManager.ItemIndex.ItemIndexList.Contains( item ) & isPopup )
		{
			RPGSceneManager.PopupEffectManager.NewItemPopup( item );
		}
		RPGSceneManager.ItemIndex.RegisterIndex( item );
	}

	/// <summary>
	/// パーティ全回復
	/// </summary>
	public void CureParty()
	{
		for( int i = 0; i < Party.Length; i++ )
		{
			if( Party[i] != null )
			{
				Party[i].Cure();
			}
		}
	}

	/// <summary>
	/// 帰還
	/// </summary>
	public string ReturnTown()
	{
		string result = "";
		// The value is captured once, so the same result chooses both the opening and the closing
		// message.
		bool isZenmetsu = IsZenmetsu;
		if( isZenmetsu )
		{
			if( NumberPartyMember == 1 )
			{
				result += Localize.Get( "TOWN_MESSAGE4", Local.OTHER ).Replace( "{name}", MainCharacterName );
			}
			else
			{
				result += Localize.Get( "TOWN_MESSAGE5", Local.OTHER ).Replace( "{name}", MainCharacterName );
			}

			// Integer halving rounds down, so 7 becomes 3.
			Money /= 2;
		}
		for( int i = 0; i < Party.Length; i++ )
		{
			if( Party[i] != null )
			{
				result += Party[i].ReturnTown();
			}
		}
		if( !isZenmetsu )
		{
			if( NumberPartyMember == 1 )
			{
				result += Localize.Get( "TOWN_MESSAGE6", Local.OTHER ).Replace( "{name}", MainCharacterName );
			}
			else
			{
				result += Localize.Get( "TOWN_MESSAGE7", Local.OTHER ).Replace( "{name}", MainCharacterName );
			}
		}
		return result;
	}

	/// <summary>
	/// 全滅
	/// </summary>
	public bool IsZenmetsu
	{
		get
		{
			// A party whose slots are all null counts as wiped out.
			bool zenmetsu = true;
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null && !Party[i].BattleParameter.Dead )
				{
					zenmetsu = false;
					break;
				}
			}
			return zenmetsu;
		}
	}

	/// <summary>
	/// 遠くから戦況を見守れるか
	/// </summary>
	public bool IsEnableViewPos
	{
		get
		{
			bool enableViewPos = false;
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null && !Party[i].BattleParameter.Dead )
				{
					if( Party[i].BattleParameter.ClassJob == ClassJob.たんけんか )
					{
						enableViewPos = true;
						break;
					}
				}
			}
			return enableViewPos;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// パーティの強さ
	/// </summary>
	public int LevelParty
	{
		get
		{
			int maxlv = 0;
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null && maxlv < Party[i].BattleParameter.Level )
				{
					maxlv = Party[i].BattleParameter.Level;
				}
			}
			return maxlv;
		}
	}

	/// <summary>
	/// パーティの幸運
	/// </summary>
	public int LucParty
	{
		get
		{
			int maxLuc = 0;
			// An empty slot counts as 0 luck, so the result is never below 0.
			for( int i = 0; i < Party.Length; i++ )
			{
				int luc = 0;
				if( Party[i] != null )
				{
					luc = Party[i].BattleParameter.LUC;
				}
				if( maxLuc < luc )
				{
					maxLuc = luc;
				}
			}
			return maxLuc;
		}
	}

	/// <summary>
	/// 現在のパーティの人数
	/// </summary>
	public int NumberPartyMember
	{
		get
		{
			int result = 0;
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null )
				{
					result++;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// 主人公の名前
	/// </summary>
	public string MainCharacterName
	{
		get
		{
			// If several members are flagged as the main character, the last one wins. If none is
			// flagged, the result is the empty string.
			string result = "";
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null )
				{
					if( Party[i].IsMainCharacter )
					{
						result = Party[i].CharaName;
					}
				}
			}
			return result;
		}
	}
	/// <summary>
	/// 主人公の番号
	/// </summary>
	public int MainCharacterNunmber
	{
		get
		{
			int result = -1;
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null )
				{
					if( Party[i].IsMainCharacter )
					{
						result = i;
					}
				}
			}
			return result;
		}
	}
	/// <summary>
	/// 主人公
	/// </summary>
	public BattlePlayer MainCharacter
	{
		get
		{
			if( MainCharacterNunmber < 0 )
			{
				return null;
			}
			return Party[MainCharacterNunmber];
		}
	}

	/// <summary>
	/// 副主人公
	/// </summary>
	public BattlePlayer SecondCharacter
	{
		get
		{
			// The Party slots are searched before the roster. A null result is not cached, so the
			// search repeats on the next call.
			if( secondCharacter != null )
			{
				return secondCharacter;
			}
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null )
				{
					if( Party[i].IsSecondCharacter )
					{
						secondCharacter = Party[i];
						return secondCharacter;
					}
				}
			}
			for( int i = 0; i < PlayableChara.Count; i++ )
			{
				if( PlayableChara[i] != null )
				{
					if( PlayableChara[i].IsSecondCharacter )
					{
						secondCharacter = PlayableChara[i];
						return secondCharacter;
					}
				}
			}
			return secondCharacter;
		}
	}
	/// <summary>
	/// 副主人公の名前
	/// </summary>
	public string SecondCharacterName
	{
		get
		{
			if( SecondCharacter == null )
			{
				return Localize.Get( "CHARA_NAME2", Local.OTHER );
			}
			else
			{
				return SecondCharacter.CharaName;
			}
		}
	}
	private BattlePlayer secondCharacter;

	/// <summary>
	/// 三人衆
	/// </summary>
	public BattlePlayer ThirdCharacter
	{
		get
		{
			if( thirdCharacter != null )
			{
				return thirdCharacter;
			}
			for( int i = 0; i < Party.Length; i++ )
			{
				if( Party[i] != null )
				{
					if( Party[i].IsThirdCharacter )
					{
						thirdCharacter = Party[i];
						return thirdCharacter;
					}
				}
			}
			for( int i = 0; i < PlayableChara.Count; i++ )
			{
				if( PlayableChara[i] != null )
				{
					if( PlayableChara[i].IsThirdCharacter )
					{
						thirdCharacter = PlayableChara[i];
						return thirdCharacter;
					}
				}
			}
			return thirdCharacter;
		}
	}

	/// <summary>
	/// 三人衆の名前
	/// </summary>
	public string ThirdCharacterName
	{
		get
		{
			if( ThirdCharacter == null )
			{
				return Localize.Get( "CHARA_NAME3", Local.OTHER );
			}
			else
			{
				return ThirdCharacter.CharaName;
			}
		}
	}
	private BattlePlayer thirdCharacter;

	/// <summary>
	/// ステータスの名前
	/// </summary>
	public string ParameterName( int num )
	{
		// The indices 0 to 5 map to STR, VIT, AGI, IQ, PIE and LUC. Any other index gives the
		// empty string.
		switch( num )
		{
		case 0:
			return Localize.Get( "STR", Local.OTHER );
		case 1:
			return Localize.Get( "VIT", Local.OTHER );
		case 2:
			return Localize.Get( "AGI", Local.OTHER );
		case 3:
			return Localize.Get( "IQ", Local.OTHER );
		case 4:
			return Localize.Get( "PIE", Local.OTHER );
		case 5:
			return Localize.Get( "LUC", Local.OTHER );
		}
		return "";
	}

	/// <summary>
	/// 収穫祭参加者リストを更新
	/// </summary>
	public void SetExpPlayer()
	{
		ExpPlayers.Clear();
		for( int i = 0; i < PlayableChara.Count; i++ )
		{
			if( PlayableChara[i].BattleParameter.Armor == Shuurengi )
			{
				ExpPlayers.Add( PlayableChara[i] );
			}
		}
	}

	/// <summary>
	/// 重み付き乱数（minとmaxを終端に保持
	/// </summary>
	public int RandomInt( int min, int max )
	{
		// Adding two uniform draws over half the range gives a triangle-shaped spread that peaks
		// in the middle. Widening each end by 0.5 gives min and max a chance too. For min 1 and
		// max 5, x falls in 0.5 to 5.5, and 3 is the most likely result.
		float a = min - 0.5f;
		float b = max + 0.5f;
		float x = a;
		int num = 2;
		for( int i = 0; i < num; i++ )
		{
			x += UnityEngine.Random.Range( 0f, 1f ) * ( b - a ) / num;
		}
		return Mathf.Clamp( (int)x, min, max );
	}

	/// <summary>
	/// この=trueは確率がクリアされている。
	/// </summary>
	public bool RandomFloat( float f )
	{
		// Values of f at or below 0 never pass, and values above 1 always pass.
		float theta = UnityEngine.Random.Range( 0f, 1f );
		if( f > theta )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// ダメージ計算
	/// </summary>
	/// <returns>The to enemy.</returns>
	public int Damage( ParameterBase param, ParameterBase enemy, int hit, bool isBow = false )
	{
		int result = 0;
		for( int i = 0; i < hit; i++ )
		{
			// Each later hit is scaled by 0.9 to the power of its index and truncated. For
			// example, three rolls of 10 give 10, 9 and 8.
			result += (int)( AttackToEnemy( param, enemy, isBow ) * Mathf.Pow( 0.9f, i ) );
		}

		// Every hit counts for at least 1. A hit count of 0 returns 0.
		return Mathf.Max( result, hit );
	}

	/// <summary>
	/// 敵にダメージを与えられる最大値を計算
	/// </summary>
	public int AttackToEnemy( ParameterBase param, ParameterBase enemy, bool isBow = false )
	{
		int dif;
		// An attacker or defender in the back row each halves melee damage, down to a quarter when
		// both are. Bows ignore both.
		int paramAttack = param.AttackBack ? 2 : 1;
		int enemyDeffence = enemy.DeffenceBack ? 2 : 1;

		// For example, Attack 12, Level 3 and enemy Defense 10 give dif 5. The roll is 1 to 5,
		// peaking at 3, and one back-row halving turns 3 into 1.
		dif = param.Attack + param.Level - enemy.Defense;
		// 0以下だと計算がおかしくなるので直す。
		dif = Math.Max( dif, 1 );
		int result = RandomInt( 1, dif );
		if( !isBow )
		{
			result = result / paramAttack / enemyDeffence;
		}
		result = Mathf.Max( result, 1 );
		return result;
	}

	/// <summary>
	/// ヒットする確率を計算
	/// </summary>
	public int HitToEnemy( ParameterBase param, ParameterBase enemy )
	{
		int hit = 0;
		// The number of swings is 1, plus one per 4 AGI above 9, plus one per 3 levels. For
		// example, AGI 17 at Level 6 gives 1 + 2 + 2 = 5.
		int tryCount = 1 + Math.Max( ( param.AGI - 9 ) / 4, 0 ) + param.Level / 3;
		if( param is BattleParameterBase )
		{

			if( ( param as BattleParameterBase ).ClassParameter.atkHosei == 0 )
			{
				tryCount--;
			}
			else if( ( param as BattleParameterBase ).ClassParameter.atkHosei < 0 )
			{
				tryCount -= 3;
			}
		}
		tryCount = Mathf.Clamp( tryCount, 1, 16 );
		int hitParam;
		if( enemy.Condition == Condition.ねむり )
		{
			// A threshold of 20 hits on every swing where the decay term below is 0.
			hitParam = 20;
		}
		else
		{
			hitParam = Mathf.Clamp( 5 + param.STR / 2 + param.LUC / 2 + param.Level * 2 - enemy.Level * 2, 5, 19 );
		}
		if( param.Condition == Condition.くらやみ )
		{
			// Condition.くらやみ cuts the threshold to a tenth, rounded up, so 19 becomes 2.
			hitParam = ( hitParam + 9 ) / 10;
		}

		for( int i = 0; i < tryCount; i++ )
		{
			int theta = UnityEngine.Random.Range( 0, 20 );

			// The integer term i*4/tryCount stays below 4, so later swings lose up to 3 points of
			// threshold.
			if( hitParam - i * 4 / tryCount > theta )
			{
				hit++;
			}
		}
		// A miss on every swing turns into one hit half the time, unless the attacker has
		// Condition.くらやみ.
		if( hit == 0 && param.Condition != Condition.くらやみ && UnityEngine.Random.Range( 0, 2 ) == 0 )
		{
			hit = 1;
		}
		return hit;
	}

	/// <summary>
	/// 追加ダメ計算
	/// </summary>
	public bool EnemySpecialAttack( BattleParameterBase battleParameterBase, Enemy enemy )
	{
		//特効チェック
		bool isSpecialAttack = false;
		// The first matching branch wins. The skill checks against enemy type come before the
		// weapon's own list, and an attack with no weapon gets no bonus from that list.
		if( battleParameterBase.SkillManager.IsSpecialOrga( battleParameterBase ) && enemy.Data.EnemyType == EnemyType.まじゅう )
		{
			isSpecialAttack = true;
		}
		else if( battleParameterBase.SkillManager.IsSpecialGolem( battleParameterBase ) && enemy.Data.EnemyType == EnemyType.ぶっしつ )
		{
			isSpecialAttack = true;
		}
		else if( battleParameterBase.SkillManager.IsSpecialMetal( battleParameterBase ) && enemy.Data.EnemyType == EnemyType.メタル )
		{
			isSpecialAttack = true;
		}
		else if( battleParameterBase.SkillManager.IsSpecialDemon( battleParameterBase ) && enemy.Data.EnemyType == EnemyType.あくま )
		{
			isSpecialAttack = true;
		}
		else if( battleParameterBase.AttackWeapon == null )
		{
			isSpecialAttack = false;
		}
		else
		{
			for( int typeCount = 0; typeCount < battleParameterBase.AttackWeapon.SpecialAttackTypes.Count; typeCount++ )
			{
				if( battleParameterBase.AttackWeapon.SpecialAttackTypes[typeCount] == enemy.Data.EnemyType )
				{
					isSpecialAttack = true;
					break;
				}
			}
		}
		return isSpecialAttack;
	}

	/// <summary>
	/// 状態異常判定
	/// </summary>
	public bool StatusAttack( ParameterBase param, ParameterBase enemy, Condition Condition )
	{
		bool result = false;
		int index = 0;
		// A roll is possible only when the enemy has Condition.ふつう, or the condition being applied
		// is ふつう, せきか or し. Otherwise index stays 0 and the check always fails.
		if( enemy.Condition == global::Condition.ふつう || Condition == global::Condition.ふつう || Condition == global::Condition.せきか || Condition == global::Condition.し )
		{
			// Equal levels and luck give 10. With a resistance of 1.0 that is a 50% chance, and
			// Condition.し then loses 2 more points.
			index = param.Level + param.LUC - enemy.Level - enemy.LUC + 10;
			index = Mathf.Clamp( index, 1, 19 );
			index = (int)( index * enemy.ConditionResistance( Condition ) );
			if( Condition == global::Condition.し )
			{
				index -= 2;
			}
		}
		int theta = UnityEngine.Random.Range( 0, 20 );

		if( index > theta )
		{
			result = true;
		}
		return result;
	}

	public bool PriestSkill( ParameterBase param, ParameterBase enemy )
	{
		bool result = false;
		// Equal level and luck with PIE 10 give 5 + 5 = 10, a 50% chance.
		int index = Mathf.Clamp( param.Level + param.PIE / 2 + param.LUC - enemy.Level - enemy.LUC + 5, 1, 19 );
		int theta = UnityEngine.Random.Range( 0, 20 );
		if( index > theta )
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// 素早さソート用
	/// </summary>
	public int SortAgi( ParameterBase param )
	{
		// Each extra step continues with chance 7 in 8, adding about 7 on average. This randomises
		// the order among similar AGI values.
		int result = param.AGI;
		while( true )
		{
			if( UnityEngine.Random.Range( 0, 8 ) == 0 )
			{
				break;
			}
			result++;
		}
		return result;
	}

	/// <summary>
	/// 行動能力チェック
	/// </summary>
	public bool ActionEnable( ParameterBase param )
	{
		bool result = true;
		// Conditions not listed in the switch keep the default of true.
		if( param.Dead ) { return false; }

		switch( param.Condition )
		{
		case Condition.ふつう:
			result = true;
			break;
		case Condition.どく:
			result = true;
			break;
		case Condition.まひ:
			result = false;
			break;
		case Condition.ねむり:
			result = false;
			break;
		case Condition.せきか:
			result = false;
			break;
		case Condition.ちんもく:
			result = true;
			break;
		case Condition.くらやみ:
			result = true;
			break;
		case Condition.のろい:
			result = true;
			break;
		case Condition.し:
			result = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// 最大HPの再計算
	/// </summary>
	public void RefleshMaxHP( BattleParameterBase BattleParameterBase )
	{
		int growthRate = (int)BattleParameterBase.ClassParameter.hpGrowthRate;
		int sum = 0;
		int count = 0;

		// Since count is 0, the loop runs Level + 1 times. Each roll is 1 to growthRate plus half
		// of the VIT above 10. For example, Level 4, growthRate 8 and VIT 14 give 5 rolls of 3 to
		// 10, for a sum of 15 to 50.
		for( int i = 0; i < BattleParameterBase.Level + 1 + count; i++ )
		{
			int r = UnityEngine.Random.Range( 0, growthRate ) + 1 + Mathf.Clamp( BattleParameterBase.VIT - 10, 0, 999 ) / 2;
			sum += r;
		}
		//万が一下回ったら次レベルに上がった扱いに
		sum = Mathf.Clamp( sum, growthRate, sum );
		// MaxHP never goes down. If the new total is not higher, MaxHP still rises by 1.
		if( sum > BattleParameterBase.MaxHP )
		{
			BattleParameterBase.MaxHP = sum;
		}
		else
		{
			//前回値なら１足して次レベルアップ扱い
			BattleParameterBase.MaxHP++;
		}
	}
}
