/*
 * Removes DeleteBattlePlayer from the game. It unequips the character first, takes it out of the
 * roster if it is there, and otherwise clears its party slot. The slot is left as null, which
 * AllPlayersMenuRoot.InitList skips. The object is then destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeleteCharacter : MonoBehaviour
{
    public RPGSceneManager RPGSceneManager;
    public BattlePlayer DeleteBattlePlayer;

    public void Delete()
    {
        this.DeleteBattlePlayer.RemoveEquip();
        if (this.RPGSceneManager.BattleManager.PlayableChara.Contains(this.DeleteBattlePlayer))
        {
            this.RPGSceneManager.BattleManager.PlayableChara.Remove(this.DeleteBattlePlayer);
        }
        else
        {
            // Only the first matching slot is cleared.
            for (int i = 0; i < this.RPGSceneManager.BattleManager.Party.Length; i++)
            {
                if (this.RPGSceneManager.BattleManager.Party[i] == this.DeleteBattlePlayer)
                {
                    this.RPGSceneManager.BattleManager.Party[i] = null;
                    break;
                }
            }
        }

        Object.Destroy(this.DeleteBattlePlayer.gameObject);
        AudioManager.PlayDecideLargeSE();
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
