/// <summary>
/// How the player died. The gameplay scripts, the achievement checks and the test code each name
/// deaths their own way; names for the same death share one value, so a fall reported as FALL is
/// the ByFall that unlocks "gravityKills", and a fire death is the ByGas that unlocks "burned".
/// The save data keeps one flag per gameplay death (deathByFire ... deathByOxygen).
/// </summary>
public enum LPDeathType
{
    FALL,
    FIRE,
    OXYGEN,
    ROCK,
    Pike,
    Flower,
    EVENT,
    kLPDT_ExplodedByBomb,
    ByMysterious,
    hitByBullet,
    Other,
    coldBlueLava,
    miasma,

    // Same deaths under the names of the achievement checks and the test code.
    ByFall = FALL,
    fellOff = FALL,
    ByGas = FIRE,
    hotRedLava = FIRE,
    noOxygen = OXYGEN,
    crushed = ROCK,
    obliterated = kLPDT_ExplodedByBomb,
}
