/*
 * Writes and restores the whole game state to ES3 files under SaveData, one file per slot: three
 * numbered slots, a temporary file and an auto-save file. SaveDataAll stamps
 * GameManager.LastSaveTime, then calls per-area writers for indexes, event flags, dungeon, map,
 * battle data, shop, globals and the menu summary, and finally ConfigManager's own save.
 * SetSaveDataSprite must run before SaveDataAll, because the summary lists it fills are what
 * SaveDataMenu writes and what save-slot entries read back. LoadDataAll restores each key only if
 * present, rebuilds party and map in a set order, then deletes the temporary file. NewGame resets
 * the same state to starting values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// データの保存・読み込みを実行するクラス
/// </summary>
public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Slot file names; they are used as ES3 paths under SaveData and as the dataName of save-slot
    /// entries.
    /// </summary>
    public const string FILE_NAME_1 = "SaveFile1.es3";
    public const string FILE_NAME_2 = "SaveFile2.es3";
    public const string FILE_NAME_3 = "SaveFile3.es3";
    public const string FILE_NAME_TEMP = "SaveFileTemp.es3";
    public const string FILE_NAME_AUTO = "SaveFileAuto.es3";

    /// <summary>
    /// These strings are the names stored on disk. Renaming one makes existing files lose that
    /// value, since loads check KeyExists and keep the current value when a key is missing. The
    /// party summary keys and the time keys are also read by SaveDataMenuItem as literal strings,
    /// so both places must stay in step.
    /// </summary>
    private const string KEY_MONSTER_INDEX = "MonsterIndexKey";
    private const string KEY_MONSTER_INDEX_LOOK = "MonsterIndexLookKey";
    private const string KEY_ITEM_INDEX = "ItemIndexListKey";
    private const string KEY_EVENT_FLAG = "EventFlagKey";
    private const string KEY_IN_DUNGEON = "InDugeonKey";
    private const string KEY_PLAYER_POS = "PlayerPosKey";
    private const string KEY_KADOMA_MAP_DATA = "MapSaveDataKey";
    private const string KEY_LIGHT_RUDIUS = "LightRudiusKey";
    private const string KEY_MONEY = "MoneyKey";
    private const string KEY_PARTY = "PartyKey";
    private const string KEY_ITEMS = "ItemsKey";
    private const string KEY_CURSED_ITEMS = "CursedItemsKey";
    private const string KEY_PLAYABLE_CHARA = "PlayableCharaKey";
    private const string KEY_FORMATION_FRONT_THREE = "FormationFrontThreeKey";
    private const string KEY_SHOP_ITEMS_STOCK = "ShopItemsStockKey";
    private const string KEY_IS_EASY_MODE = "IsEasyModeKey";
    private const string KEY_SHORT_CUT_COMMAND = "ShortCutCommandKey";
    private const string KEY_LAST_SAVE_TIME = "LastSaveTimeKey";
    private const string KEY_TIME_COUNTER = "TimeCounterKey";
    private const string KEY_LOAD_DATA_NUM = "LoadDataNumKey";
    private const string KEY_PARTY_RACE = "PartyRaceKey";
    private const string KEY_PARTY_CLASS = "PartyClassKey";
    private const string KEY_PARTY_IMAGE_NUM = "PartyImageNumKey";
    private const string KEY_PARTY_NAME = "PartyNameKey";
    private const string KEY_PARTY_LEVEL = "PartyLevelKey";

    /// <summary>
    /// Public so save-slot entries can reach the player image manager through it.
    /// </summary>
    public RPGSceneManager RPGSceneManager;

    [SerializeField]
    private BattleManager battleManager;
    [SerializeField]
    private Shop shop;
    [SerializeField]
    private PlayerImageManager PlayerImageManager;
    [SerializeField]
    private ConfigManager configManager;

    /// <summary>
    /// Maps a slot file to its shown number: 1 to 3 for the numbered slots, -1 for the temporary
    /// file, and 0 for anything else, including the auto-save file.
    /// </summary>
    public int DataNumber(string dataName)
	{
        switch (dataName)
        {
            case FILE_NAME_1:
                return 1;
            case FILE_NAME_2:
                return 2;
            case FILE_NAME_3:
                return 3;
            case FILE_NAME_TEMP:
                return -1;

            default:
                return 0;

        }
    }

    /// <summary>
    /// 章の切り替わりなどに自動で行う
    /// </summary>
    public void AutoSave()
	{
		// Refreshes the summary lists first, then saves to the auto file without the save sound.
		SetSaveDataSprite();
		SaveDataAll(FILE_NAME_AUTO, false);
    }

    /// <summary>
    /// Parallel party summary lists: index i of each list describes party slot i.
    /// </summary>
    public List<Sprite> PartySprite = new List<Sprite>();
    public List<string> PartyName = new List<string>();
    public List<int> PartyLevel = new List<int>();
    public List<Race> PartyRace = new List<Race>();
    public List<ClassJob> PartyClass = new List<ClassJob>();
    public List<int> PartyImageNum = new List<int>();
    public void SetSaveDataSprite()
    {
        // All six lists are cleared and rebuilt together, so each ends with exactly Party.Length
        // entries.
        PartySprite.Clear();
        PartyName.Clear();
        PartyLevel.Clear();
        PartyRace.Clear();
        PartyClass.Clear();
        PartyImageNum.Clear();

        for (int i = 0; i < battleManager.Party.Length; i++)
        {
            if (battleManager.Party[i] != null)
            {
                PartySprite.Add(battleManager.Party[i].PlayerImages.Battle);
                PartyName.Add(battleManager.Party[i].charaName);
                PartyLevel.Add(battleManager.Party[i].BattleParameter.Level);
                PartyRace.Add(battleManager.Party[i].BattleParameter.Race);
                PartyClass.Add(battleManager.Party[i].BattleParameter.ClassJob);
                PartyImageNum.Add(battleManager.Party[i].ImageNumber);
            }
            else
            {
                // Empty slots get placeholders: null sprite and name, level 0 and image number -1,
                // with fixed race and class values as fillers; level 0 is what the slot display
                // treats as empty.
                PartySprite.Add(null);
                PartyName.Add(null);
                PartyLevel.Add(0);
                PartyRace.Add(Race.にんげん);
                PartyClass.Add(ClassJob.ゆうしゃ);
                PartyImageNum.Add(-1);
            }
        }

    }

    /// <summary>
    /// ゲームに関する全データを保存する
    /// </summary>
    /// <param name="fileName">保存先のファイル名</param>
    public void SaveDataAll(string fileName, bool isPlaySE = true)
    {
        if (isPlaySE)
        {
            AudioManager.PlayDecideLargeSE();
        }
        // Stamped before writing, so the same time is saved under LastSaveTimeKey and shown by the
        // slot afterwards.
        GameManager.LastSaveTime = DateTime.Now;
        Debug.Log("save");
        SaveDataIndex("SaveData/" + fileName);
        SaveDataEventFlag("SaveData/" + fileName);
        SaveDataDungeon("SaveData/" + fileName);
        SaveDataMap("SaveData/" + fileName);
        SaveDataBattleManager("SaveData/" + fileName);
        SaveDataShop("SaveData/" + fileName);
        SaveDataOthers("SaveData/" + fileName);
        SaveDataMenu("SaveData/" + fileName);
        // ConfigManager gets the bare file name, unlike the writers above, which get the SaveData
        // path.
        configManager.SaveData(fileName);
    }

    private void SaveDataIndex(string dataDirectory)
	{
        ES3.Save(KEY_MONSTER_INDEX, RPGSceneManager.MonsterIndex.EnemyIndexList, dataDirectory);
        ES3.Save(KEY_MONSTER_INDEX_LOOK, RPGSceneManager.MonsterIndex.EnemyIndexLookList, dataDirectory);
        ES3.Save(KEY_ITEM_INDEX, RPGSceneManager.ItemIndex.ItemIndexList, dataDirectory);
    }

    /// <summary>
    /// イベントフラグを保存
    /// </summary>
    /// <param name="dataDirectory"></param>
    private void SaveDataEventFlag(string dataDirectory)
	{
        ES3.Save(KEY_EVENT_FLAG, RPGSceneManager.EventFlag, dataDirectory);
    }

    /// <summary>
    /// ダンジョンに関するデータを保存
    /// </summary>
    /// <param name="dataDirectory"></param>
    private void SaveDataDungeon(string dataDirectory)
	{
        ES3.Save(KEY_IN_DUNGEON, RPGSceneManager.InDungeon, dataDirectory);
        ES3.Save(KEY_PLAYER_POS, RPGSceneManager.Player.PosFloor, dataDirectory);
    }

    /// <summary>
    /// カドマに関するデータを保存
    /// </summary>
    /// <param name="dataDirectory"></param>
    private void SaveDataMap(string dataDirectory)
	{
        // Map data is written only when present; a file without it later loads with null map data.
        if (RPGSceneManager.MapManager.MapSaveData != null)
		{
            ES3.Save(KEY_KADOMA_MAP_DATA, RPGSceneManager.MapManager.MapSaveData, dataDirectory);

        }
        ES3.Save(KEY_LIGHT_RUDIUS, RPGSceneManager.MapManager.DungeonLight.LightRudius, dataDirectory);
    }

    /// <summary>
    /// バトルに関するデータを保存
    /// </summary>
    /// <param name="dataDirectory"></param>
    private void SaveDataBattleManager(string dataDirectory)
	{
        ES3.Save(KEY_MONEY, battleManager.Money, dataDirectory);
        // The full party array is stored here, separately from the summary lists that SaveDataMenu
        // writes.
        ES3.Save(KEY_PARTY, battleManager.Party, dataDirectory);
        ES3.Save(KEY_ITEMS, battleManager.Items, dataDirectory);
        ES3.Save(KEY_CURSED_ITEMS, battleManager.CursedItems, dataDirectory);
        ES3.Save(KEY_PLAYABLE_CHARA, battleManager.PlayableChara, dataDirectory);
        ES3.Save(KEY_FORMATION_FRONT_THREE, battleManager.FormationFrontThree, dataDirectory);
    }

    /// <summary>
    /// ショップのデータを保存
    /// </summary>
    /// <param name="dataDirectory"></param>
    private void SaveDataShop(string dataDirectory)
    {
        ES3.Save(KEY_SHOP_ITEMS_STOCK, shop.ShopItemsStock, dataDirectory);
    }

    private void SaveDataOthers(string dataDirectory)
	{
        ES3.Save(KEY_IS_EASY_MODE, GameManager.IsEasyMode, dataDirectory);
        ES3.Save(KEY_SHORT_CUT_COMMAND, RPGSceneManager.ShortCutCommand.SpecialCommand, dataDirectory);
        ES3.Save(KEY_LAST_SAVE_TIME, GameManager.LastSaveTime, dataDirectory);
        ES3.Save(KEY_TIME_COUNTER, GameManager.TimeCounter, dataDirectory);
        ES3.Save(KEY_LOAD_DATA_NUM, GameManager.LoadDataNum, dataDirectory);
    }

    /// <summary>
    /// Writes the summary read by save-slot entries; the lists reflect the party only if
    /// SetSaveDataSprite ran just before.
    /// </summary>
    private void SaveDataMenu(string dataDirectory)
	{
        ES3.Save(KEY_PARTY_RACE, PartyRace, dataDirectory);
        ES3.Save(KEY_PARTY_CLASS, PartyClass, dataDirectory);
        ES3.Save(KEY_PARTY_IMAGE_NUM, PartyImageNum, dataDirectory);
        ES3.Save(KEY_PARTY_NAME, PartyName, dataDirectory);
        ES3.Save(KEY_PARTY_LEVEL, PartyLevel, dataDirectory);
        ES3.Save(KEY_LOAD_DATA_NUM, GameManager.LoadDataNum, dataDirectory);
    }

    /// <summary>
    /// ゲームに関する全てのデータを復元する
    /// </summary>
    /// <param name="fileName">復元するファイル名</param>
    public void LoadDataAll(string fileName)
    {
        // Config is restored first, before any game state.
        configManager.LoadData(fileName);

        string dataDirectory = "SaveData/" + fileName;
        // Each value is loaded only when its key exists; otherwise the value already in memory is
        // kept.
        if (ES3.KeyExists(KEY_IS_EASY_MODE, dataDirectory))
        {
            GameManager.IsEasyMode = ES3.Load<bool>(KEY_IS_EASY_MODE, dataDirectory);
        }
        if (ES3.KeyExists(KEY_SHORT_CUT_COMMAND, dataDirectory))
        {
            RPGSceneManager.ShortCutCommand.SpecialCommand = ES3.Load<SpecialCommand>(KEY_SHORT_CUT_COMMAND, dataDirectory);
        }
        if (ES3.KeyExists(KEY_MONSTER_INDEX, dataDirectory))
        {
            RPGSceneManager.MonsterIndex.EnemyIndexList = ES3.Load<List<Enemy>>(KEY_MONSTER_INDEX, dataDirectory);
        }
        if (ES3.KeyExists(KEY_MONSTER_INDEX_LOOK, dataDirectory))
        {
            RPGSceneManager.MonsterIndex.EnemyIndexLookList = ES3.Load<List<Enemy>>(KEY_MONSTER_INDEX_LOOK, dataDirectory);
        }
        if (ES3.KeyExists(KEY_ITEM_INDEX, dataDirectory))
        {
            RPGSceneManager.ItemIndex.ItemIndexList = ES3.Load<List<Item>>(KEY_ITEM_INDEX, dataDirectory);
        }
        // Event flags are the exception: a missing key or a null loaded value gives a fresh
        // EventFlag instead of keeping the old one.
        if (ES3.KeyExists(KEY_EVENT_FLAG, dataDirectory))
        {
            RPGSceneManager.EventFlag = ES3.Load<EventFlag>(KEY_EVENT_FLAG, dataDirectory);
            if (RPGSceneManager.EventFlag == null)
            {
                RPGSceneManager.EventFlag = new EventFlag();
            }
        }
		else
		{
            RPGSceneManager.EventFlag = new EventFlag();
        }

        // When the key is absent, null is passed on, so MapManager.LoadData runs on every load.
        MapSaveData mapSaveData = null;
        if (ES3.KeyExists(KEY_KADOMA_MAP_DATA, dataDirectory))
        {
            mapSaveData = ES3.Load<MapSaveData>(KEY_KADOMA_MAP_DATA, dataDirectory);
        }
        RPGSceneManager.MapManager.LoadData(mapSaveData);

        if (ES3.KeyExists(KEY_MONEY, dataDirectory))
        {
            battleManager.Money = ES3.Load<int>(KEY_MONEY, dataDirectory);
        }
        if (ES3.KeyExists(KEY_PARTY, dataDirectory))
        {
            battleManager.Party = ES3.Load<BattlePlayer[]>(KEY_PARTY, dataDirectory);
        }
        if (ES3.KeyExists(KEY_ITEMS, dataDirectory))
        {
            battleManager.Items = ES3.Load<List<Item>>(KEY_ITEMS, dataDirectory);
        }
        if (ES3.KeyExists(KEY_CURSED_ITEMS, dataDirectory))
        {
            battleManager.CursedItems = ES3.Load<List<Item>>(KEY_CURSED_ITEMS, dataDirectory);
        }
        if (ES3.KeyExists(KEY_PLAYABLE_CHARA, dataDirectory))
        {
            battleManager.PlayableChara = ES3.Load<List<BattlePlayer>>(KEY_PLAYABLE_CHARA, dataDirectory);
        }
        if (ES3.KeyExists(KEY_FORMATION_FRONT_THREE, dataDirectory))
        {
            battleManager.FormationFrontThree = ES3.Load<bool>(KEY_FORMATION_FRONT_THREE, dataDirectory);
        }
        // InitParty runs after all party-related keys are read, so it sees the loaded party, items
        // and formation.
        battleManager.InitParty();

        if (ES3.KeyExists(KEY_IN_DUNGEON, dataDirectory))
        {
            RPGSceneManager.InDungeon = ES3.Load<bool>(KEY_IN_DUNGEON, dataDirectory);
        }
        // Position, map and light radius are restored only in a dungeon; outside one, the saved
        // position is not read.
        if (RPGSceneManager.InDungeon)
        {
            Vector3Int standardPos = RPGSceneManager.Player.StartPos;
            if (ES3.KeyExists(KEY_PLAYER_POS, dataDirectory))
            {
                // SetPlayer comes before SetMap, which reads the player's floor and position.
                RPGSceneManager.SetPlayer(ES3.Load<Vector3Int>(KEY_PLAYER_POS, dataDirectory));
            }

            RPGSceneManager.MapManager.SetMap(RPGSceneManager.Player.Floor, RPGSceneManager.Player.Pos);
            if (ES3.KeyExists(KEY_LIGHT_RUDIUS, dataDirectory))
            {
                RPGSceneManager.MapManager.DungeonLight.LightRudius = ES3.Load<float>(KEY_LIGHT_RUDIUS, dataDirectory);
            }
            // Trap visibility is reapplied after the map is set.
            if (RPGSceneManager.MapManager.IsVisibleTrap)
            {
                RPGSceneManager.MapManager.VisibleTrap();
            }
        }

        if(ES3.KeyExists(KEY_SHOP_ITEMS_STOCK, dataDirectory))
        {
            shop.ShopItemsStock = ES3.Load<List<Item>>(KEY_SHOP_ITEMS_STOCK, dataDirectory);
        }
        if (ES3.KeyExists(KEY_TIME_COUNTER, dataDirectory))
        {
            GameManager.TimeCounter = ES3.Load<double>(KEY_TIME_COUNTER, dataDirectory);
        }
        if (ES3.KeyExists(KEY_LOAD_DATA_NUM, dataDirectory))
        {
            GameManager.LoadDataNum = ES3.Load<int>(KEY_LOAD_DATA_NUM, dataDirectory);
        }

        //仮セーブデータを削除
        ES3.DeleteFile("SaveData/" + FILE_NAME_TEMP);
    }

    /// <summary>
    /// 初めからはじめる
    /// </summary>
    /// <param name="playerName">プレイヤーの名前</param>
    public void NewGame(string playerName)
	{
		//データ読み込み：イベントフラグ,ダンジョンマップ
		RPGSceneManager.EventFlag = new EventFlag();
		RPGSceneManager.MapManager.LoadData();
		RPGSceneManager.InDungeon = false;
		//データ読み込み：パーティ,アイテム
		battleManager.Money = 100;
		// Clears the party array in place and keeps its length, so slot 0 can take the new
		// character while the other slots stay null.
		Array.Clear(battleManager.Party, 0, battleManager.Party.Length);
		battleManager.Items.Clear();
        battleManager.CursedItems.Clear();
        battleManager.PlayableChara.Clear();
        battleManager.FormationFrontThree = true;
        GameManager.TimeCounter = 0;
		// LoadDataNum 0 makes the save menu open at index 1.
		GameManager.LoadDataNum = 0;
        //ゆうしゃ
        battleManager.Party[0] = RPGSceneManager.PresetCharacters.NewGameCharacter(playerName);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
