/*
 * Holds the member picked for renaming by the name change menu; Start and Update have empty
 * bodies.
 */
using UnityEngine;

public class NameChange : MonoBehaviour
{
    public BattlePlayer NameChangePlayer;
    void Start()
    {

    }

    void Update()
    {

    }
}
