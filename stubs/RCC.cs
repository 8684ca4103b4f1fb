// Stand-in for Realistic Car Controller's car: the physics engine that drives it is not here, so the
// host sets the speed it reports.
public class RCC_CarControllerV3 : UnityEngine.MonoBehaviour
{
    public float speed;
}
