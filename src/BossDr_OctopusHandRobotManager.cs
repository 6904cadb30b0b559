/*
 * Gathers the hand robot children at Awake and starts or stops them as a group.
 * StartHandRobotAttack pairs the i-th point with the i-th hand, so there must be no more points
 * than child hands.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossDr_OctopusHandRobotManager : MonoBehaviourSample
{
    private List<BossDr_OctopusHandRobot> listHandRobot = new List<BossDr_OctopusHandRobot>();

    protected override void Awake()
    {
        foreach(var obj in GetComponentsInChildren<BossDr_OctopusHandRobot>())
        {
            listHandRobot.Add(obj);
        }
    }

    public void StartHandRobotAttack(float speedMove, float damage, int numberAttack, Vector2 localTarget, List<Vector2> listPointAttack)
    {
        // Every hand gets the same target, speed, damage and strike count. Hands beyond the point
        // count are left untouched.
        for(int i = 0; i < listPointAttack.Count; i++)
        {
            listHandRobot[i].StartHandAttack(listPointAttack[i], localTarget, speedMove, damage, numberAttack);
        }
    }

    public void StopHandRobotAttack()
    {
        for (int i = 0; i < listHandRobot.Count; i++)
        {
            listHandRobot[i].StopHandAttack();
        }
    }
}
