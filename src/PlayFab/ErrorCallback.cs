/*
 * Delegate type for a handler that receives a PlayFabError.
 */
namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);
}
