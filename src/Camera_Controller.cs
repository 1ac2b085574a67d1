/*
 * Places the camera at a target plus a fixed offset every LateUpdate, after movement for the
 * frame, and because of ExecuteInEditMode it also runs while the scene is being edited.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Camera_Controller : MonoBehaviour
{
    [Header("Refrences")]
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private Transform cameraTarget_NoPlayers;
    [SerializeField] private Transform cameraTarget;

    [Header("Offsets")]
    [SerializeField] private float xOffset;
    [SerializeField] private float yOffset;
    [SerializeField] private float zOffset;

    private void FollowTarget()
    {
        Vector3 cameraPosOffset = new Vector3(xOffset, yOffset, zOffset);

        // An exact zero position selects the fallback target. For example, an offset of (0,10,-8)
        // with the fallback at (5,0,5) puts the camera at (5,10,-3).
        if (cameraTarget.position == Vector3.zero)
        {
            cameraTransform.position = cameraTarget_NoPlayers.position + cameraPosOffset;
        }
        else
        {
            cameraTransform.position = cameraTarget.position + cameraPosOffset;
        }
    }

    private void LateUpdate()
    {
        FollowTarget();
    }
}
