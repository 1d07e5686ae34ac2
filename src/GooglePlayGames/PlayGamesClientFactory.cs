using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        /*
         * It is unclear what this would ever be used for, but at least it prevents a warning about instantiating a class
         * with only static methods.
         */
        public PlayGamesClientFactory()
        {
        }

        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                // return instance of the Dummy client.
                return new DummyClient();
            }

#if UNITY_ANDROID
            return new Android.AndroidClient();

#else
			return new DummyClient();
#endif
        }
    }
}
