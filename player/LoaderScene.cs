// Scene `Loader`: the first scene; its Loader creates the persistent managers from their prefabs, and the loading bar
// shows the short fake progress before the intro or the main menu.
using UnityEngine;

namespace Player
{
    public static class LoaderScene
    {
        public static void Build()
        {
            var ggc = EngineHost.Prefab("GlobalGameController");
            Kit.Add<GlobalGameController>(ggc);
            Kit.Add<FirebaseNotificationController>(ggc);
            Kit.Add<FacebookTool>(ggc);
            Kit.Add<IAPManager>(ggc);
            var sound = EngineHost.Prefab("SoundManager");
            Kit.Add<SoundManager>(sound);
            var cheats = EngineHost.Prefab("CheatsManager");
            Kit.Add<CheatsManager>(cheats);
            var ads = EngineHost.Prefab("UnityAds");
            Kit.Add<UnityAds>(ads);

            Kit.Add<Loader>(Kit.Obj("Loader"),
                ("globalGameController", ggc), ("soundManager", sound), ("cheatsManager", cheats), ("unityAds", ads));
            Kit.LoadingBar(null);
        }
    }
}
