/*
 * Names four states: shooting, summon, explosion and shield.
 */
using UnityEngine;

public enum CrownState{
    Shooting,
    Summon,
    Explosion,
    Shield
}
