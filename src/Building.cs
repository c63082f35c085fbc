using UnityEngine;

/// <summary>
/// Caches its own UITexture at start.
/// </summary>
public class Building : MonoBehaviour {
    public UITexture mainTexture;

	// Use this for initialization
	void Start () {
        mainTexture = GetComponent<UITexture>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
