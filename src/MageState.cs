/*
 * Names four states: shooting, meteor, tornado and teleporting.
 */
using UnityEngine;

enum MageState{
    Shooting,
    Meteor,
    Tornado,
    Teleporting
}
