// The battle menu that is open, one value per menu.
public enum BattleUIState
{
    Main,
    Target,
    Spells,
    Items
}
