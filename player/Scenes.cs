using System.Reflection;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the boot scene's root objects and registers the builders of the game's scenes, as the
    /// Unity player loads them from the built scenes. Only what the game's code looks up is built.
    /// The managers stand under UI_Root, which the game keeps across scene loads.
    /// </summary>
    public static class Scenes
    {
        private static readonly string[] Panels = { "Panel_Bg", "Panel_Main", "Panel_Second", "Panel_Second1",
            "Panel_Third", "Panel_Guidance", "Panel_Dialog", "Panel_Loading" };

        public static void Build()
        {
            EngineLoop.RegisterScene("Main", () => { });
            EngineLoop.RegisterScene("BattleField", BattleFieldScene.Build);
            EngineLoop.RegisterScene("ActiveBattle", ActiveBattleScene.Build);
            BuildBoot();
        }

        private static void BuildBoot()
        {
            GameObject root = new GameObject("UI_Root");
            root.AddComponent<UIRoot>();
            Child(root, "UI_Camera").AddComponent<Camera>();
            GameObject anchor = Child(root, "Anchor");
            for (int i = 0; i < Panels.Length; i++)
            {
                GameObject panel = Child(anchor, Panels[i]);
                panel.AddComponent<UIPanel>().depth = i;
            }
            Child(anchor.transform.Find("Panel_Bg").gameObject, "bg").AddComponent<UISprite>();

            new GameObject("GameMuisc").AddComponent<GameMusic>();
            new GameObject("GameInit").AddComponent<GameInit>();

            GameObject manager = Child(root, "GameManager");
            GameConfig config = manager.AddComponent<GameConfig>();
            config.ChallengeModeConfig.mode = GameMode.CHALLENGE_MODE;
            config.EndlessModeConfig.mode = GameMode.ENDLESS_MODE;
            config.DistanceModeConfig.mode = GameMode.DISTANCE_MODE;
            GameManager gameManager = manager.AddComponent<GameManager>();
            typeof(GameManager).GetField("_config", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gameManager, config);

            GameObject assetTool = Child(root, "AssetTool");
            Child(assetTool, "Effect");
            assetTool.AddComponent<AssetTool>();

            Child(root, "InputListener").AddComponent<InputListener>();
        }

        /// <summary>
        /// A new object of that name under the parent.
        /// </summary>
        internal static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }
    }
}
