/// <summary>
/// Contract for objects that register, check event names, and receive named custom events carrying
/// a position.
/// </summary>
public interface ICustomEventReceiver
{
	void CheckForIllegalCustomEvents();
	void ReceiveEvent (string customEventName , UnityEngine.Vector3 originPoint);
	bool SubscribesToEvent (string customEventName);
	
	void RegisterReceiver ();
	void UnregisterReceiver ();
}
