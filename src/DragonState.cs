/*
 * Names four states: shooting, breath, smash and crystals.
 */
using UnityEngine;

enum DragonState{
    Shooting,
    Breath,
    Smash,
    Crystals
}
