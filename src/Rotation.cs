using UnityEngine;

public class Rotation : MonoBehaviour
{
    private float rotateSpeed;
    private RCC_CarControllerV3 _bus;
    // Start is called before the first frame update
    void Start()
    {
        _bus = FindObjectOfType(typeof(RCC_CarControllerV3)) as RCC_CarControllerV3;
    }

    // Update is called once per frame
    void Update()
    {
        rotateSpeed = _bus.speed;
        // Spins about local X at ten times the vehicle speed in degrees per second; negative speed
        // reverses it.
        transform.Rotate(Vector3.right*Time.deltaTime*rotateSpeed*10);
    }
}
