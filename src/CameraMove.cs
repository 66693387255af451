using UnityEngine;

/// <summary>
/// Remembers where the camera starts and puts it back there at each stage load and when a gimmick
/// asks for it.
/// </summary>
public class CameraMove : MonoBehaviour
{
    Vector3 startPos;

    private void Awake()
    {
        startPos = transform.position;
    }

    public void CameraInit()
    {
        transform.position = startPos;
    }

    public void GimmickInit()
    {
        transform.position = startPos;
    }
}
