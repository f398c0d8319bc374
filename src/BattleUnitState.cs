// Idle: nothing to do; Slide: moving each frame; Busy: waiting for the projectile.
public enum BattleUnitState
{
    Idle,
    Slide,
    Busy
}
