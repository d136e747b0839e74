/*
 * Confirmation menu for character creation, with no behavior beyond ConfirmMenuRoot.
 */
using UnityEngine;

public class ConfirmCharaMake : ConfirmMenuRoot
{

}
