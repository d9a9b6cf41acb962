using ActiveBattle;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the root objects of the scene "ActiveBattle", the gold-rush mini-game: ActiveBattle
    /// with ActiveBattleStart_01, the car (Active01_Player, with the kinematic body and box that the
    /// falling items meet) and the drop controller. The values set here are the inspector values of
    /// the scene's objects: the game time, the car's speeds and limits, the drop rates and the drop
    /// table (bombs up to 0.2, coins up to 1).
    /// </summary>
    public static class ActiveBattleScene
    {
        public static void Build()
        {
            GameObject scene = new GameObject("ActiveBattle");
            scene.SetActive(false);

            GameObject car = Scenes.Child(scene, "Player");
            car.AddComponent<Rigidbody>().isKinematic = true;
            car.AddComponent<BoxCollider>().size = new Vector3(3, 1.5f, 1);
            Active01_Player player = car.AddComponent<Active01_Player>();
            player.speedBase = 3;
            player.speedAddition = 6;
            player.maxSpeed = 12;
            player.moveLimit = new Vector2(-8, 8);

            ActiveBattle01_DropCtr dropCtr = Scenes.Child(scene, "DropCtr").AddComponent<ActiveBattle01_DropCtr>();
            dropCtr.speedChangeByTime = 0.02f;
            dropCtr.Frequency = 1;
            dropCtr.FrequencyAddition = 0.01f;
            dropCtr.LimitWidth = new Vector2(-8, 8);
            dropCtr.itemArr = new dropItemData[] { Drop(0.2f, "Item_Bomb"), Drop(1, "Item_Coin") };

            ActiveBattleStart_01 start = scene.AddComponent<ActiveBattleStart_01>();
            start.GameTime = 30;
            start.uiPrefab = Resources.Load<GameObject>("Prefabs/UI/ActiveBattleMainUI_01");
            start.player = player;
            start.dropCtr = dropCtr;
            scene.SetActive(true);
        }

        private static dropItemData Drop(float percent, string prefab)
        {
            dropItemData drop = new dropItemData();
            drop.percent = percent;
            drop.itemPrefab = Resources.Load<GameObject>("Prefabs/ActiveBattle/" + prefab).GetComponent<Active01ItemBase>();
            return drop;
        }
    }
}
