using UnityEngine;

public class VKTest : MonoBehaviour {
    public string data;

	// Use this for initialization
	void Start () {
        // Parses the JSON set in the serialized data field and logs each parsed user.
        var users = VKUsersParser.ParseUsers(data);
        Debug.Log("users count " + users.Length);
	    foreach (var socialUserInfo in users)
	    {
	        Debug.Log(socialUserInfo.ToString());
	    }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
