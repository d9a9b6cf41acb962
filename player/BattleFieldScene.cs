using UnityEngine;

namespace Player
{
    /// <summary>
    /// Builds the root objects of the scene "BattleField" that the battle's code looks up: GameScene
    /// with GameSceneStart and its layers, the main camera with its MainCameraControl, the
    /// PlayerControl and the TerrainCreateControl. The values set here are the inspector values of
    /// the scene's objects: the player layer is turned a quarter round the vertical axis, so that
    /// the cars' forward (their wheels' rolling direction) runs along the course.
    /// </summary>
    public static class BattleFieldScene
    {
        public static void Build()
        {
            GameObject scene = new GameObject("GameScene");
            scene.SetActive(false);

            GameObject playerLayer = Scenes.Child(scene, "PlayerLayer");
            playerLayer.transform.localEulerAngles = new Vector3(0, 90, 0);
            Scenes.Child(scene, "TerrainLayer").AddComponent<TerrainCreateControl>().GroupLength = 120;
            Scenes.Child(scene, "BackGroundLayer");
            Scenes.Child(scene, "EffectLayer");
            Scenes.Child(scene, "CameraFollowLayer");
            Scenes.Child(scene, "PlayerControl").AddComponent<PlayerControl>();

            GameObject mainCamera = Scenes.Child(scene, "Main Camera");
            mainCamera.transform.localPosition = new Vector3(0, 8, -20);
            Camera selfCamera = Scenes.Child(mainCamera, "Camera").AddComponent<Camera>();
            selfCamera.tag = "MainCamera";
            Camera effectCamera = Scenes.Child(mainCamera, "EffectCamera").AddComponent<Camera>();
            Scenes.Child(mainCamera, "WeatherLayer");
            MainCameraControl cameraControl = mainCamera.AddComponent<MainCameraControl>();
            cameraControl.SelfCamera = selfCamera;
            cameraControl.EffectCamera = effectCamera;
            cameraControl.DurationMax = 1;
            cameraControl.MaxOffsetWithCar = new Vector2(-3, 3);
            MainCameraControl.FieldOfViewAttr field = new MainCameraControl.FieldOfViewAttr();
            field.SpeedInterval = new Vector2(5, 20);
            field.duration = 1;
            field.FieldInterval = new Vector3(50, 60, 70);
            cameraControl._fieldOfViewAttr = field;
            MainCameraControl.ShakeAttr shake = new MainCameraControl.ShakeAttr();
            shake.power = new Vector3(0.3f, 0.3f, 0);
            shake.duration = 0.3f;
            cameraControl._shakeAttr = shake;

            scene.AddComponent<GameSceneStart>();
            scene.SetActive(true);
        }
    }
}
