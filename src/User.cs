/*
 * Serializable login state: a logged-in flag, user id, access token and score.
 */
using UnityEngine;

[System.Serializable]
public struct User
{
    public bool is_logged_in;
    public string user_id;
    public string access_token;
    public float score;
    
}
