/*
 * Serializable card progress: three-slot flag arrays, purchase, owned-card and score counters, and
 * a CardData array.
 */
using System;
[Serializable]
public class BaseCardData
{
    public bool[] isOks = new bool[3];
    public bool[] isOvers = new bool[3];
    public int haveBuyNum;
    public int haveCardNum;
    public int score;
    //卡牌数量
    public CardData[] CardDatas;

    public BaseCardData()
    {
    }
}
