using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
	/// <summary>
	/// 加入者実績
	/// </summary>
	public const string ACHIEVEMENT_SECOND_PLAYER = "ACHIEVEMENT_1";
	/// <summary>
	/// 第三の男実績
	/// </summary>
	public const string ACHIEVEMENT_THIRD_PLAYER = "ACHIEVEMENT_2";
	/// <summary>
	/// ギルド会員実績
	/// </summary>
	public const string ACHIEVEMENT_GUILD = "ACHIEVEMENT_3";
	/// <summary>
	/// かえるのうた実績
	/// </summary>
	public const string ACHIEVEMENT_CLASS_CHANGE = "ACHIEVEMENT_4";
	/// <summary>
	/// 月のかけら（銀）実績
	/// </summary>
	public const string ACHIEVEMENT_MOON_STONE_1 = "ACHIEVEMENT_5";
	/// <summary>
	/// 月のかけら（金）実績
	/// </summary>
	public const string ACHIEVEMENT_MOON_STONE_2 = "ACHIEVEMENT_6";
	/// <summary>
	/// 太陽の剣実績
	/// </summary>
	public const string ACHIEVEMENT_OLD_SWORD = "ACHIEVEMENT_7";
	/// <summary>
	/// 勇者の剣取得実績
	/// </summary>
	public const string ACHIEVEMENT_BRAVE_SWORD = "ACHIEVEMENT_8";
	/// <summary>
	/// 勇者の盾取得実績
	/// </summary>
	public const string ACHIEVEMENT_BRAVE_SHIELD = "ACHIEVEMENT_9";
	/// <summary>
	/// 勇者の鎧取得実績
	/// </summary>
	public const string ACHIEVEMENT_BRAVE_ARMOR = "ACHIEVEMENT_10";
	/// <summary>
	/// 勇者の兜取得実績
	/// </summary>
	public const string ACHIEVEMENT_BRAVE_HELM = "ACHIEVEMENT_11";
	/// <summary>
	/// エンド到達実績
	/// </summary>
	public const string ACHIEVEMENT_ENDING = "ACHIEVEMENT_12";
	/// <summary>
	/// 命の水実績
	/// </summary>
	public const string ACHIEVEMENT_AVALON = "ACHIEVEMENT_13";
	/// <summary>
	/// モンスターの仲間実績
	/// </summary>
	public const string ACHIEVEMENT_MONSTER = "ACHIEVEMENT_14";
	/// <summary>
	/// ぼうけんのしょ実績
	/// </summary>
	public const string ACHIEVEMENT_MONSTER_INSPECT = "ACHIEVEMENT_15";
	/// <summary>
	/// なんでもコレクター実績
	/// </summary>
	public const string ACHIEVEMENT_ITEM = "ACHIEVEMENT_16";
	/// <summary>
	/// 賞金稼ぎ実績
	/// </summary>
	public const string ACHIEVEMENT_GOLD = "ACHIEVEMENT_17";
	/// <summary>
	/// かんぜんクリア実績
	/// </summary>
	public const string ACHIEVEMENT_ALL = "ACHIEVEMENT_18";
	/// <summary>
	/// すごわざ「ぬすむ」実績
	/// </summary>
	public const string ACHIEVEMENT_STEAL = "ACHIEVEMENT_19";
	/// <summary>
	/// すごわざ「とっしん」実績
	/// </summary>
	public const string ACHIEVEMENT_TACKLE = "ACHIEVEMENT_20";
	/// <summary>
	/// すごわざ「かべぬけ」実績
	/// </summary>
	public const string ACHIEVEMENT_WALL = "ACHIEVEMENT_21";
	/// <summary>
	/// 極意「斬」実績
	/// </summary>
	public const string ACHIEVEMENT_SLASH = "ACHIEVEMENT_22";
	/// <summary>
	/// とっくん「かかえあげ」実績
	/// </summary>
	public const string ACHIEVEMENT_LIFT = "ACHIEVEMENT_23";
	/// <summary>
	/// ブルー実績
	/// </summary>
	public const string ACHIEVEMENT_BLUE = "ACHIEVEMENT_24";
	/// <summary>
	/// 実績の項目数指定
	/// </summary>
	public static int ACHIEVEMENT_NUM = 24;//"ACHIEVEMENT_"の全体数なので本数を合わせること

	/// <summary>
	/// Steam実績の設定
	/// </summary>
	/// <param name="apiName"></param>
	public static void SetSteamAchievement( string apiName )
	{
		// Trial and early-access builds never unlock or store anything.
		if( GameManager.IsTrial || GameManager.IsEarlyAccess ) { return; }
		if( SteamManager.Initialized && SteamUserStats.RequestCurrentStats() )
		{
			bool isAchived;
			// When the achievement is already unlocked this block is skipped, but StoreStats below
			// still runs.
			SteamUserStats.GetAchievement( apiName, out isAchived );
			if( !isAchived )
			{
				SteamUserStats.SetAchievement( apiName );
				bool isAllAchived;
				SteamUserStats.GetAchievement( ACHIEVEMENT_ALL, out isAllAchived );
				//ここで取得数が指定値-1だったらかんぜんクリアにする。
				if( GetAchievementNum() == ACHIEVEMENT_NUM - 1 && !isAllAchived )
				{
					SteamUserStats.SetAchievement( ACHIEVEMENT_ALL );
				}
			}
			SteamUserStats.StoreStats();
		}
	}

	/// <summary>
	/// 実績の獲得数
	/// </summary>
	private static int GetAchievementNum()
	{
		int num = 0;
		// Returns 0 on any other platform, so the complete-clear check can only pass on Steam.
		if( GameManager.Platform == Platform.Steam )
		{
			bool isAchived;
			// The loop builds the IDs "ACHIEVEMENT_1" through "ACHIEVEMENT_<ACHIEVEMENT_NUM>", so
			// the constants above must stay numbered from 1 with no gaps.
			for( int i = 1; i <= ACHIEVEMENT_NUM; i++ )
			{
				SteamUserStats.GetAchievement( "ACHIEVEMENT_"+i.ToString(), out isAchived );
				if( isAchived )
				{
					num++;
				}
			}
		}
		return num;
	} 

	/// <summary>
	/// プラットフォーム評価実績の設定
	/// </summary>
	/// <param name="apiName"></param>
	public static void SetAchievement( string apiName )
	{
		//ここにプラットフォーム毎の実績IDを記入
		if( GameManager.Platform == Platform.Steam )
		{
			SetSteamAchievement( apiName );
		}
	}
}
