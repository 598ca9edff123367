/*
 * Rotate spins the object every frame by RotateDir degrees per second on each Euler axis, scaled
 * by deltaTime so the speed does not depend on frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 RotateDir;

    void Start()
    {

    }

    void Update()
    {
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x + RotateDir.x * Time.deltaTime, gameObject.transform.eulerAngles.y + RotateDir.y * Time.deltaTime, gameObject.transform.eulerAngles.z + RotateDir.z * Time.deltaTime);
    }
}
