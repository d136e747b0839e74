/*
 * Runs the town hub as a coroutine. InTownCo sets inTown and clears the guild, temple and library
 * flags, then TownCoroutine loops once per frame until ExitTown clears inTown. Menu callbacks such
 * as EnterShop only set a flag. On its next pass the loop changes map, closes the town menu, shows
 * the facility dummy, waits for that facility's coroutine, then reopens the menu. The flags are
 * the state shared between the callbacks and the loop.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 町全体の制御を行うクラス
/// </summary>
public class Town : MonoBehaviour
{
    [SerializeField]
    private RPGSceneManager RPGSceneManager;

    ///<summary>
    ///街のメニュー
    ///</summary>
    public TownMenu TownMenu;

    //各施設メニュー
    public Guild Guild;
    public Shop Shop;
    [SerializeField]
    private GameObject ShopDummy;
    public Temple Temple;
    [SerializeField]
    private GameObject TempleDummy;
    public Library Library;
    [SerializeField]
    private GameObject LibraryDummy;

    /// <summary>
    /// Loop condition for TownCoroutine; only ExitTown sets it false, and only when the party is
    /// not wiped out.
    /// </summary>
    private bool inTown = false;
    public bool InTown => inTown;

    [SerializeField]
    private AudioClip introBGM;
    [SerializeField]
    private AudioClip loopBGM;

    //行先フラグ
    private bool inCharaMake;
    private bool inShop;
    private bool inTemple;
    private bool inLibrary;	

    public IEnumerator InTownCo()
    {    
        inTown = true;
        inCharaMake = false;
        inTemple = false;
        inLibrary = false;

        yield return TownCoroutine();
    }

    private IEnumerator TownCoroutine()
    {
        AudioManager.PlayBgm(loopBGM, introBGM);
        TownMenu.Open();
  
        // Checks run in a fixed order on each pass: main menu, guild, shop, temple, library. If
        // several flags are set, all of them are handled in that order before the frame yield.
        while (inTown)
        {
            //メインメニューの制御
            if (PlayerInputManager.MenuTriggered)
            {
                // The town menu stays closed while the main menu coroutine runs, and is reopened
                // after the cancel sound.
                TownMenu.Close();
                yield return RPGSceneManager.MainMenu.OpenMenuCo();
                AudioManager.PlayCancelSE();
                
                TownMenu.Open();
            }

            //冒険者の依頼場
            if (inCharaMake)
            {
                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION3",Local.OTHER),"");
                TownMenu.Close();

                yield return Guild.OpenGuild();

                TownMenu.Open();
                inCharaMake = false;
            }

            //道具屋
            if (inShop)
            {
                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION5",Local.OTHER),"");
                TownMenu.Close();
                ShopDummy.SetActive(true);

                yield return Shop.OpenMenuCo();

                // Moves back to the town location before hiding the dummy and reopening the menu.
                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION1",Local.OTHER),"");
                ShopDummy.SetActive(false);
                TownMenu.Open();
                inShop = false;
            }

            // 教会
            if (inTemple)
            {
                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION7",Local.OTHER),"");
                TownMenu.Close();
                TempleDummy.SetActive(true);

                yield return Temple.OpenMenuCo();

                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION1",Local.OTHER),"");
                TempleDummy.SetActive(false);
                TownMenu.Open();
                inTemple = false;
            }

            // 冒険者の酒場
            if (inLibrary)
            {
                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION9",Local.OTHER),"");
                TownMenu.Close();
                LibraryDummy.SetActive(true);

                yield return Library.OpenMenuCo();


                yield return RPGSceneManager.MapChange.ChangeMapCo(Localize.Get("TOWN_LOCATION1",Local.OTHER),"");
                LibraryDummy.SetActive(false);
                TownMenu.Open();
                inLibrary = false;
            }

            // Yields one frame per pass, so flags set during this frame are picked up on the next
            // pass.
            yield return null;
        }
    }

    /// <summary>
    /// Only sets a flag; the guild opens on the loop's next pass.
    /// </summary>
    public void EnterCharaMake()
    {
        inCharaMake = true;
    }

    public void EnterShop()
    {
        inShop = true;
    }

    public void EnterTemple()
    {
        inTemple = true;
    }

    public void EnterLibrary()
    {
        inLibrary = true;
    }

    public void ExitTown()
    {
        // When the party is wiped out, leaving is refused: an error message is shown and inTown
        // stays true, so the loop keeps running.
        if(RPGSceneManager.BattleManager.IsZenmetsu){
            TownMenu.SetErrorMessage(Localize.Get("TOWN_MESSAGE3",Local.OTHER));
            TownMenu.NextMenuRoot(TownMenu.CurrentMenuObj, TownMenu.ErrorMessage);
            AudioManager.PlayDecideSE();
        }else{
        inTown = false;
        }
    }

    private void Start()
    {
        // Hides all three facility dummies at start; each is shown only during its own facility
        // visit.
        ShopDummy.SetActive(false);
        TempleDummy.SetActive(false);
        LibraryDummy.SetActive(false);
    }

    private void Update()
    {

    }

}
