/*
 * Lists four card types, Bronze through Elite, valued zero through three in order.
 */
using UnityEngine;

public enum CardType
{
    Bronze,
    Silver,
    Gold,
    Elite
}
