// Stand-in for the PlayFab client and its server, which are not here. The "server" keeps each
// player's user data in a JSON file on this machine (folder PLAYFAB_DATA, else the user's local
// application data), so a later run sees what an earlier one uploaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using PlayFab.ClientModels;

namespace PlayFab
{
    /// <summary>
    /// Imitates the PlayFab client with no network: a Facebook login picks a player's JSON file on
    /// this machine from its token, and the user data calls read and merge that file under one
    /// shared lock, failing with NotLoggedIn until a login has succeeded.
    /// </summary>
    public class PlayFabError
    {
        public string ErrorMessage;
    }

    public class PlayFabResult<T> where T : class
    {
        public T Result;
        public PlayFabError Error;
    }

    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }

    public static class PlayFabClientAPI
    {
        static string player;
        static readonly object fileLock = new object();

        public static string DataFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYFAB_DATA")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "playfab");
            }
        }

        static string PlayerFile(string id)
        {
            return Path.Combine(DataFolder, id + ".json");
        }

        static Dictionary<string, string> Read(string id)
        {
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PlayerFile(id)));
        }

        static void Write(string id, Dictionary<string, string> data)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(PlayerFile(id), JsonSerializer.Serialize(data));
        }

        static PlayFabResult<T> Fail<T>(string message) where T : class
        {
            return new PlayFabResult<T> { Error = new PlayFabError { ErrorMessage = message } };
        }

        /// <summary>A Facebook token names its user; the account is that user's file.</summary>
        public static Task<PlayFabResult<LoginResult>> LoginWithFacebookAsync(LoginWithFacebookRequest request)
        {
            return Task.Run(() =>
            {
                // Unlike PlayFab, whose server checks the token with Facebook, this stub accepts
                // any token that starts with "token-" and names the account after the rest of it.
                if (request.AccessToken == null || !request.AccessToken.StartsWith("token-"))
                    return Fail<LoginResult>("InvalidFacebookToken");
                string id = "fb" + request.AccessToken.Substring("token-".Length);
                lock (fileLock)
                {
                    bool exists = File.Exists(PlayerFile(id));
                    if (!exists && request.CreateAccount != true)
                        return Fail<LoginResult>("AccountNotFound");
                    if (!exists)
                        Write(id, new Dictionary<string, string>());
                }
                player = id;
                return new PlayFabResult<LoginResult> { Result = new LoginResult() };
            });
        }

        public static Task<PlayFabResult<GetUserDataResult>> GetUserDataAsync(GetUserDataRequest request)
        {
            return Task.Run(() =>
            {
                if (player == null)
                    return Fail<GetUserDataResult>("NotLoggedIn");
                var data = new Dictionary<string, UserDataRecord>();
                lock (fileLock)
                    foreach (var pair in Read(player))
                        if (request.Keys == null || request.Keys.Contains(pair.Key))
                            data.Add(pair.Key, new UserDataRecord { Value = pair.Value });
                return new PlayFabResult<GetUserDataResult> { Result = new GetUserDataResult { Data = data } };
            });
        }

        public static Task<PlayFabResult<UpdateUserDataResult>> UpdateUserDataAsync(UpdateUserDataRequest request)
        {
            return Task.Run(() =>
            {
                if (player == null)
                    return Fail<UpdateUserDataResult>("NotLoggedIn");
                lock (fileLock)
                {
                    var data = Read(player);
                    foreach (var pair in request.Data)
                        data[pair.Key] = pair.Value;
                    Write(player, data);
                }
                return new PlayFabResult<UpdateUserDataResult> { Result = new UpdateUserDataResult() };
            });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithFacebookRequest
    {
        public string AccessToken;
        public bool? CreateAccount;
        public string TitleId;
    }

    public class LoginResult { }

    public class GetUserDataRequest
    {
        public List<string> Keys;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }
}
