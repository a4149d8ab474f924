/*
 * Declares five node kinds, stadiom through kit, numbered zero to four by order.
 */
using UnityEngine;

public enum myclubenode_type
{
    stadiom,
    ball,
    logo,
    balleffect,
    kit
}
