/*
 * Runs a timed rock hazard: shows GameController's danger panel for 2.5 seconds, waits timer more
 * seconds, then enables the rocks object for 20 seconds before hiding it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RockDrop : MonoBehaviour
{
    public GameObject rocks;
    public float timer;

    IEnumerator rocksEnable(float _time)
    {
        GameController.ins.dangerPanel.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        GameController.ins.dangerPanel.SetActive(false);
        yield return new WaitForSeconds(_time);
        rocks.SetActive(true);
        yield return new WaitForSeconds(20f);
        rocks.SetActive(false);
    }


   public void EnableRocks()
   {
       StartCoroutine(rocksEnable(timer));
   }
}
