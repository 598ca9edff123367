/*
 * Rebuilds the goals panel each time it is enabled. It destroys the existing goal entries, then
 * creates a goal prefab for each of the last four active goals and stacks them downward.
 */
using UnityEngine;
using System.Collections.Generic;

public class formGoals : MonoBehaviour
{
    public GameObject Goals;

    // Use this for initialization
    void Start()
    {        
        
    }

    void Update()
    {
        
    }
    
    void OnEnable()
    {
        List<PlayerGoals> activeGoals = Main.main.player.Messages.ActiveGoals();
        int goalY = 84;
        
        foreach (Transform child in this.Goals.transform) {
            UnityEngine.GameObject.Destroy(child.gameObject);
        }

        // Walks back from the last active goal over four indices, and the i >= 0 check skips the
        // missing ones. For example, with 2 goals i runs 1, 0, -1, -2, and only 1 and 0 make
        // entries.
        for(int i=activeGoals.Count-1; i>=activeGoals.Count-4; i--) 
        {
            if(i >= 0)
            {
                PlayerGoals goal = activeGoals[i];
                UnityEngine.GameObject go = Instantiate(Resources.Load("VillageGoal")) as UnityEngine.GameObject;
                Goal g = go.GetComponent<Goal>();
                g.gameObject.transform.parent = this.Goals.transform;
                g.gameObject.transform.localPosition = new Vector3(-218f, goalY, 0f);
                g.Configure(goal);
                // Each entry sits 80 units below the previous one, so four entries land at y 84,
                // 4, -76 and -156.
                goalY = goalY - 80;
            }
        }

    }

}
