/*
 * Restarts the current scene by loading it again through its loaded level index.
 */
using UnityEngine;




[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour 
{
	void Reload()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
