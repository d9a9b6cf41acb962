/*
 * none is -1, so ENDLESS_MODE holds 0, the default of an unset field.
 */
using System;
using UnityEngine;

public enum GameMode
{
    none = -1,
    ENDLESS_MODE = 0,
    CHALLENGE_MODE,
    DISTANCE_MODE
};

[System.Serializable]
public struct GameModeConfig
{
    public GameMode mode;
}
