/*
 * Serializable open, finished and star state for one map.
 */
using System;

[Serializable]
public class BaseMap
{
    public bool isOpen;
    public bool isOver;

    public int starNum;
}
