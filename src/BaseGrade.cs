/*
 * Serializable grade record of stars, gift flags and maps; its helpers read whether map
 * maxOpenLevel is over and open the next map, which must exist in mapdata.
 */
using System;
using System.Collections.Generic;

    [Serializable]
    public class BaseGrade
    {
        public int sumStar;
        public bool isOpen;
        public bool[] isGetGifts=new bool[3];
        public int maxOpenLevel;//当前开放到的关卡

        public List<BaseMap> mapdata=new List<BaseMap>();

    public bool MaxOpenLevelIsOpen()
    {
        return this.mapdata[this.maxOpenLevel].isOver;
    }
    public void OpenNextLevel()
    {
        mapdata[maxOpenLevel + 1].isOpen = true;
    }
}
