/*
 * Spawns falling items over time. Each UpdateState raises the fall-speed multiplier that items
 * read through currentAddition and shortens the spawn interval. When the countdown runs out, it
 * picks one prefab from itemArr by a random roll and creates it through the pool. Begin must run
 * before the first UpdateState to set the spawn height and the starting values.
 */
using System;

namespace ActiveBattle
{
    [Serializable]
    public class dropItemData
    {
        /// <summary>
        /// A cumulative threshold in the 0 to 1 range, compared against each spawn's roll.
        /// </summary>
        [UnityEngine.HeaderAttribute("百分比")]
        public float percent;
        [UnityEngine.HeaderAttribute("预制")]
        public Active01ItemBase itemPrefab;
    }

    public class ActiveBattle01_DropCtr : UnityEngine.MonoBehaviour
    {
        [UnityEngine.HeaderAttribute("下落速度加成 倍率")]
        public float SpeedAddition;
        [UnityEngine.HeaderAttribute("下落加成随时间推移")]
        public float speedChangeByTime;
        private float _currentAddition;
        public float currentAddition
        {
            get
            {
                return this._currentAddition;
            }
        }
        [UnityEngine.HeaderAttribute("频率")]
        public float Frequency;
        [UnityEngine.HeaderAttribute("频率每秒增长值")]
        public float FrequencyAddition;
        [UnityEngine.HeaderAttribute("范围限制 x 最左 , y 最右")]
        public UnityEngine.Vector2 LimitWidth;
        [UnityEngine.HeaderAttribute("掉落物品 key 概率 value预制 从低概率开始放置")]
        public dropItemData[] itemArr;

        private float _currentFrequency;
        private float _frequencyCount;
        private UnityEngine.Vector3 _birthPosCache;

        public void Begin()
        {
            // Spawn height is fixed at y 30. Only x is randomised for each spawn.
            this._birthPosCache = new UnityEngine.Vector3(0f, 30f, 0f);
            this._currentFrequency = this.Frequency;
            this._currentAddition = 1f;
        }

        public void UpdateState(float dt)
        {
            this._currentAddition += this.speedChangeByTime * dt;
            // Frequency works as the number of seconds between spawns and shrinks by
            // FrequencyAddition every second. Example: Frequency 2 with FrequencyAddition 0.01
            // gives a 1.5 second interval after 50 seconds.
            this._currentFrequency -= this.FrequencyAddition * dt;
            this._frequencyCount -= dt;
            // _frequencyCount starts at 0, so the first call spawns at once.
            if (this._frequencyCount <= 0f)
            {
                this._frequencyCount = this._currentFrequency;
                float roll = UnityEngine.Random.Range(0f, 1f);
                // The first entry whose percent is at least the roll is chosen, so entries must be
                // sorted by ascending percent. Example: with percents [0.2, 1.0], a roll of 0.15
                // picks item 0 and a roll of 0.6 picks item 1. If the last percent is below 1,
                // some rolls spawn nothing.
                for (int i = 0; i < this.itemArr.Length; i++)
                {
                    if (roll <= this.itemArr[i].percent)
                    {
                        UnityEngine.Vector3 birthPos = this._birthPosCache;
                        birthPos.x = UnityEngine.Random.Range(this.LimitWidth.x, this.LimitWidth.y);
                        // Items are parented under this object, so destroying it in GameOver
                        // removes them too.
                        UnityEngine.GameObject itemObj = CInstance<ActiveObjManager>.GetInstance().CreateObj(this.itemArr[i].itemPrefab.gameObject, birthPos, base.transform);
                        Active01ItemBase item = itemObj.GetComponent<Active01ItemBase>();
                        item.Begin(this);
                        break;
                    }
                }
            }
        }
    }
}
