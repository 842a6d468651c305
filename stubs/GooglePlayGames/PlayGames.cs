// 대역(stand-in): Google Play 게임 서비스(로그인과 클라우드 저장). Activate는 Social.Active를 정하고,
// 로그인은 성공하며, 저장 게임 클라이언트는 이름마다 파일 하나에 저장해 다음 실행에서 읽게 한다
// (폴더는 PlayerPrefs 파일 옆의 cloud/).
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        bool signedIn;

        /// <summary>
        /// The configuration is ignored here and a bare platform is made, whereas the plugin keeps
        /// the configuration it is given.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(null);
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public ISavedGameClient SavedGame { get; } = new FileSavedGameClient();

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once with no dialog here, while the real service can call
            // back with false.
            signedIn = true;
            Debug.Log("Google Play: signed in");
            callback(true);
        }

        public void SignOut()
        {
            signedIn = false;
            Debug.Log("Google Play: signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Google Play: achievement " + achievementID + " " + progress + "%");
            callback(signedIn);
        }

        public void ShowAchievementsUI() { Debug.Log("Google Play: achievements"); }

        class FileSavedGameClient : ISavedGameClient
        {
            class Metadata : ISavedGameMetadata
            {
                public string Filename { get; set; }
            }

            static string PathOf(string name)
            {
                return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(PlayerPrefs.FilePath)), "cloud", name + ".sav");
            }

            public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                // Source and conflict strategy are ignored and no conflict ever occurs; the status
                // depends only on sign-in.
                callback(Instance.signedIn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError, new Metadata { Filename = filename });
            }

            public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
            {
                string file = PathOf(metadata.Filename);
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                // Writes even when not signed in and always reports Success, unlike the service,
                // which can report an error.
                File.WriteAllBytes(file, updatedBinaryData);
                callback(SavedGameRequestStatus.Success, metadata);
            }

            public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
            {
                string file = PathOf(metadata.Filename);
                completedCallback(SavedGameRequestStatus.Success, File.Exists(file) ? File.ReadAllBytes(file) : new byte[0]);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    // 메타데이터(플레이 시간, 설명)는 저장 파일에 쓰지 않는다.
    public struct SavedGameMetadataUpdate
    {
        public class Builder
        {
            public Builder WithUpdatedPlayedTime(TimeSpan playedTime) { return this; }
            public Builder WithUpdatedDescription(string description) { return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate(); }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}
