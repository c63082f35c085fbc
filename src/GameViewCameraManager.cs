/*
 * Keeps the camera a fixed distance ahead of the player on x and nudges it vertically so the
 * player stays within a band of screen heights. Start caches the camera and sets that band. Each
 * Update reads the player's screen-space height and moves the camera in 0.05-unit steps. The
 * backgrounds scroll through BackgroundManager whenever the player catches up to the camera's
 * trailing offset.
 */
using UnityEngine;

public class GameViewCameraManager : MonoBehaviour
{
    public Transform playerTransform;
    public PlayerEntity_Scripts player;
    Camera gameCamera;
    float playerScrPointPos;

    Transform myTransform;

    float topBoundCameraPos;
    float bottomBoundCameraPos;
    Vector3 stepVector;
    float range = 15.0f;
    void Start()
    {
        myTransform = transform;
        gameCamera = GetComponent<Camera>();

        BackgroundManager.Instance.MoveAll(range / 7000);
        player = playerTransform.GetComponent<PlayerEntity_Scripts>();
        // With a 1000-pixel-tall screen, the player can sit between y 430 and 480 without any
        // vertical camera movement.
        topBoundCameraPos=Screen.height*0.48f;
        bottomBoundCameraPos=Screen.height*0.43f;
        stepVector = new Vector3(0.0f, 0.05f, 0.0f);
    }

    void Update()
    {
        
        // Freezes the camera while the player is dead or the game is paused.
        if (player.CurrentActionType == ActionType.DIED || Time.timeScale == 0)
        {
            return;
        }
        playerScrPointPos = gameCamera.WorldToScreenPoint(playerTransform.position).y;
        
        // With range 15 and the camera at x 100, a player at x 86 passes this test (86 > 85), so
        // the camera snaps to x 101 and stays range units ahead.
        if (playerTransform.position.x > myTransform.position.x - range){
            
            BackgroundManager.Instance.MoveAll(range/7000);
            if (playerScrPointPos > topBoundCameraPos)
            {
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y + 0.05f, myTransform.position.z);
            }
            else if (playerScrPointPos < bottomBoundCameraPos)
            {
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y - 0.05f, myTransform.position.z);
            }
            else
            {
                myTransform.position = new Vector3(playerTransform.position.x + range, myTransform.position.y, myTransform.position.z);
            }
        }
        else{
            if (playerScrPointPos > topBoundCameraPos)
            {
                myTransform.position += stepVector;
            }
            else if (playerScrPointPos < bottomBoundCameraPos)
            {
                myTransform.position -= stepVector;
            }
        }
    }
}
