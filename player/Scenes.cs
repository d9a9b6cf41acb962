namespace Player
{
    /// <summary>
    /// Builds the boot scene's root objects and registers the builders of the game's scenes, as the
    /// Unity player loads them from the built scenes.
    /// </summary>
    public static class Scenes
    {
        public static void Build()
        {
        }
    }
}
