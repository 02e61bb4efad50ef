/*
 * Draws an Achieve button that asks the shared manager to check this object's id.
 */
using UnityEngine;

public class Achievments : MonoBehaviour {

    public int id;

    void OnGUI()
    {
        if (GUILayout.Button("Achieve"))
            AchievmentManager.achievment.CheckAchievment(id);
    }
}
