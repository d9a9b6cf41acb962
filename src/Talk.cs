/*
 * Holds one talk entry: an ID, several strings, an int isButton value and two Vector2 values.
 */
using System.Runtime.Remoting.Messaging;
using UnityEngine;

using LitJson;

public struct Talk
{
    public int talkID;
    public string UIimg;
    public int isButton;
    public string direction;
    public Vector2 arrows;
    public Vector2 frame;
    public string npcToward;
    public string npcAni;
    public string info;
}
