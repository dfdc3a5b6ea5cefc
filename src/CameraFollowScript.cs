/*
 * Moves the camera after the runner on each physics step, or after the drone while
 * PlayerController.DESTROY_ON is set, using lerps scaled by speedOfFollowing. GameController's
 * main-menu and play delegates switch it between a fixed menu pose and following; no following
 * happens while in the menu. Awake captures the z offset and the starting heights of player and
 * camera, and later heights are measured against those start values.
 */
using UnityEngine;

public class CameraFollowScript : MonoBehaviour
{
    public Transform playerPosition;
    public Transform dronePosition;
    public float speedOfFollowing;
    private float _fStarterPlayerHeight;
    private float _fStarterCameraHeight;

    private float _fHeightOfPlayer = -0.27f;
    private float currentCameraPosition;

    private bool _bIsInMenu = false;

    public static bool IS_DOWN = false;

    private void Awake()
    {
        GameController.MAIN_MENU_DELEGATE += MainMenuCamera;
        GameController.PLAY_GAME_DELEGATE += StartGameCamera;

        // Stored as camera z minus player z; for example, a player at 0 and a camera at -8 give
        // -8, which keeps the camera 8 units behind.
        currentCameraPosition = (playerPosition.position.z - transform.position.z) * -1;
        _fStarterPlayerHeight = playerPosition.position.y;
        _fStarterCameraHeight = transform.position.y;
    }

    private void FixedUpdate()
    {
        if (_bIsInMenu) return;

        if (PlayerController.DESTROY_ON)
        {
            // Trails the drone 3 units behind and 3 above, with the height settling at its own
            // rate of 6, while the camera tilts to 20 degrees.
            transform.position = Vector3.Lerp(transform.position, new Vector3(dronePosition.position.x, transform.position.y, dronePosition.position.z -3), Time.deltaTime * speedOfFollowing);
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, dronePosition.position.y + 3, transform.position.z), Time.deltaTime * 6f);


            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(20, 0f, 0f)), Time.deltaTime * 3f);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(new Vector3(13, 0f, 0f)), Time.deltaTime * 3f);

            // When IS_DOWN is set, the camera sits 1.2 below its normal height and follows at half
            // speed, holding its height during jumps.
            if (IS_DOWN)
            {
                if (PlayerController.IS_JUMPING)
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(playerPosition.position.x, transform.position.y, playerPosition.position.z + currentCameraPosition), Time.deltaTime * speedOfFollowing / 2);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, new Vector3(playerPosition.position.x, (playerPosition.position.y - _fStarterPlayerHeight) + _fStarterCameraHeight - 1.2f, playerPosition.position.z + currentCameraPosition), Time.deltaTime * speedOfFollowing / 2);
                }
            }
            else if (PlayerController.IS_JUMPING)
            {
                if (PlayerController.IS_IN_NABEH)
                {
                    // In the IS_IN_NABEH case, the height keeps tracking the jump at half speed
                    // instead of being held.
                    transform.position = Vector3.Lerp(transform.position, new Vector3(playerPosition.position.x, (playerPosition.position.y - _fStarterPlayerHeight) + _fStarterCameraHeight, playerPosition.position.z + currentCameraPosition), Time.deltaTime * speedOfFollowing*0.5f);
                }
                else
                {
                transform.position = Vector3.Lerp(transform.position, new Vector3(playerPosition.position.x, transform.position.y, playerPosition.position.z + currentCameraPosition), Time.deltaTime * speedOfFollowing);
                }
            }
            else
            {
                // The target height is the player's rise above its start added to the camera's
                // start height; a player 2 units up raises the target by 2.
                transform.position = Vector3.Lerp(transform.position, new Vector3(playerPosition.position.x, (playerPosition.position.y - _fStarterPlayerHeight) + _fStarterCameraHeight, playerPosition.position.z + currentCameraPosition), Time.deltaTime * speedOfFollowing);
            }

            // z is snapped to the offset after lerping, so only x and y lag behind the runner.
            transform.position = new Vector3(transform.position.x, transform.position.y, playerPosition.position.z + currentCameraPosition);
        }
    }

    public void StartGameCamera()
    {
        _bIsInMenu = false;
    }

    public void MainMenuCamera()
    {
        transform.position = new Vector3(2f, -5.4f, -19.1f);
        transform.rotation = Quaternion.Euler(12.010f, -17.8f, 0f);
        _bIsInMenu = true;
    }
}
