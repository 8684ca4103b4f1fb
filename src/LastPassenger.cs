/*
 * A single public flag, set true by the sit command and by the tests.
 */
using UnityEngine;

public class LastPassenger : MonoBehaviour
{
    public bool isSit;
}
