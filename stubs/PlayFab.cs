// Stand-in for the PlayFab SDK: title data is kept as one KEY.json file a key in the folder named by PLAYFAB_TITLE_DATA, no server.
using System;
using System.Collections.Generic;
using System.IO;
using PlayFab.AdminModels;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ErrorMessage;
        }
    }

    internal static class PlayFabStubHost
    {
        internal const string FolderVariable = "PLAYFAB_TITLE_DATA";

        // Returns the title data folder, or null with an error message when it can't be used.
        internal static string GetFolder(out string errorMessage)
        {
            string folder = Environment.GetEnvironmentVariable(FolderVariable);
            if (string.IsNullOrEmpty(folder))
            {
                errorMessage = FolderVariable + " is not set.";
                return null;
            }
            if (!Directory.Exists(folder))
            {
                errorMessage = "Title data folder not found: " + folder;
                return null;
            }
            errorMessage = null;
            return folder;
        }

        internal static void Answer<T>(Action<T> callback, T result)
        {
            UnityEngine.Engine.Post(() =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        internal static void Fail(Action<PlayFabError> errorCallback, string message)
        {
            var error = new PlayFabError { ErrorMessage = message };
            UnityEngine.Engine.Post(() =>
            {
                if (errorCallback != null)
                {
                    errorCallback(error);
                }
            });
        }
    }

    public static class PlayFabClientAPI
    {
        private static bool _loggedIn;

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string errorMessage;
            string folder = PlayFabStubHost.GetFolder(out errorMessage);
            if (folder == null)
            {
                PlayFabStubHost.Fail(errorCallback, "Login failed: " + errorMessage);
                return;
            }
            string customId = request != null ? request.CustomId : null;
            // CreateAccount is ignored, and every login succeeds once the folder exists. PlayFab
            // fails the login when CreateAccount is false and no account has this custom ID.
            var result = new LoginResult { PlayFabId = "stub-" + (customId ?? "player") };
            UnityEngine.Engine.Post(() =>
            {
                _loggedIn = true;
                if (resultCallback != null)
                {
                    resultCallback(result);
                }
            });
        }

        public static bool IsClientLoggedIn()
        {
            return _loggedIn;
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!_loggedIn)
            {
                PlayFabStubHost.Fail(errorCallback, "Must be logged in to call this method.");
                return;
            }
            string errorMessage;
            string folder = PlayFabStubHost.GetFolder(out errorMessage);
            if (folder == null)
            {
                PlayFabStubHost.Fail(errorCallback, errorMessage);
                return;
            }

            var data = new Dictionary<string, string>();
            if (request != null && request.Keys != null && request.Keys.Count > 0)
            {
                foreach (var key in request.Keys)
                {
                    if (string.IsNullOrEmpty(key) || key.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || data.ContainsKey(key))
                    {
                        continue;
                    }
                    string file = Path.Combine(folder, key + ".json");
                    if (File.Exists(file))
                    {
                        data[key] = File.ReadAllText(file);
                    }
                }
            }
            else
            {
                var files = Directory.GetFiles(folder, "*.json");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (var file in files)
                {
                    data[Path.GetFileNameWithoutExtension(file)] = File.ReadAllText(file);
                }
            }
            PlayFabStubHost.Answer(resultCallback, new GetTitleDataResult { Data = data });
        }

        internal static void Reset()
        {
            _loggedIn = false;
        }
    }

    public static class PlayFabAdminAPI
    {
        public static void SetTitleData(SetTitleDataRequest request, Action<SetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            string errorMessage;
            string folder = PlayFabStubHost.GetFolder(out errorMessage);
            if (folder == null)
            {
                PlayFabStubHost.Fail(errorCallback, errorMessage);
                return;
            }
            // The stub asks for a client login here. PlayFab's admin API instead takes the title's
            // secret key and needs no player login.
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                PlayFabStubHost.Fail(errorCallback, "Must be logged in to call this method.");
                return;
            }
            string key = request != null ? request.Key : null;
            if (string.IsNullOrEmpty(key) || key.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                PlayFabStubHost.Fail(errorCallback, "Invalid title data key: " + key);
                return;
            }
            // A null Value writes an empty file here, so the key stays with an empty value.
            // PlayFab removes the key when Value is null.
            File.WriteAllText(Path.Combine(folder, key + ".json"), request.Value ?? "");
            PlayFabStubHost.Answer(resultCallback, new SetTitleDataResult());
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }
}

namespace PlayFab.AdminModels
{
    public class SetTitleDataRequest
    {
        public string Key;
        public string Value;
    }

    public class SetTitleDataResult
    {
    }
}
