/*
 * Holds an enemy's image object, its HP bar images and an active flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyImage : BattleImage
{
    public GameObject image;

    public Image HPbarBase;
    public Image HPbar;

    public bool active = true;
}
