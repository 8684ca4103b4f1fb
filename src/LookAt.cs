/*
 * Each frame, turns this object toward the current level's start target, switching to that level's
 * end target while any LastPassenger has isSit set. GameController's level number, read once in
 * Start, is 1-based: level 1 uses element 0.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{

    public Transform[] _startTarget;
    public Transform[] _endTarget;

    GameController controller;

    private LastPassenger [] _passengers;
    private int level_index;
    // Start is called before the first frame update
    void Start()
    {
        controller = FindObjectOfType(typeof(GameController)) as GameController;
        _passengers = FindObjectsOfType(typeof(LastPassenger)) as LastPassenger[];
        level_index = controller.indexLevel;
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(_startTarget[level_index-1]);

        foreach (LastPassenger _pass in _passengers)
        {
            if(_pass.isSit)
            {
                transform.LookAt(_endTarget[level_index-1]);
            }
        }
    
    
    
    
    }
}
