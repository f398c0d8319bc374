/*
 * Singleton holding the spell and unit databases and the player's ally party.
 */
using UnityEngine;

public class Player : Singleton<Player>
{
    public SpellDatabase spellDatabase;
    public UnitsDatabase unitsDatabase;
    public AllyParty AllyParty;
}
