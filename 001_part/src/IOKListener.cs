/*
 * Callbacks for token success or failure, a received user ID, and a request's response or error,
 * plus a name.
 */
using UnityEngine;

public interface IOKListener
{
    string name { get; }

    void onSuccessGettingTocken(string token);
    void onErrorGettingTocken(string errorCode);

    void onUserIdGetted(string userId);

    void onRequestCallback(string response);
    void onRequestError(string error);
};
