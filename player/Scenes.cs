// The game's scene list, in build order; each scene is built in code by its own file.
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Register()
        {
            EngineHost.AddScene("Loader", LoaderScene.Build);
            EngineHost.AddScene("MainMenu", MainMenuScene.Build);
            EngineHost.AddScene("Intro", IntroScene.Build);
            EngineHost.AddScene("Outro", OutroScene.Build);
            EngineHost.AddScene("CafeScene", CafeScene.Build);
            EngineHost.AddScene("HouseScene", HouseScene.Build);
        }
    }
}
