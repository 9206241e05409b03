/*
 * Holds a player's nickname and an optional single-character gender.
 */
using System;
using UnityEngine;

public class SapientPlayerData
{
    public string Nickname;

    public Nullable<char> Gender;
}
