/*
 * Camera component that disables itself in Awake, so it stays off until re-enabled.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MouseCameraController : MonoBehaviour
{
    private Transform _transform;

    [SerializeField]
    private float sensitivity = 1f;

    private void Awake()
    {
        enabled = false;
    }
}
