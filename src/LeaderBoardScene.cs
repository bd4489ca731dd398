/*
 * Test buttons redrawn on every OnGUI call: one posts a fixed score for a test player, the other
 * loads the top ranks and logs each score.
 */
using UnityEngine;
using BrideRia;

public class LeaderBoardScene : BaseScene {

    private string msg = string.Empty;
    void OnGUI()
    {
        GUI.Label(new Rect(270, 50, 200, 80), msg);
        if (GUI.Button(new Rect(50, 50, 200, 80), "添加GameScore"))
        {
            // The LeaderBoard component must be on this same GameObject; it is fetched again on
            // each click.
            LeaderBoard manager = GetComponent<LeaderBoard>();

            manager.PostScore(123, "Test Player");
        }

        if (GUI.Button(new Rect(50, 150, 200, 80), "Load"))
        {
            LeaderBoard manager = GetComponent<LeaderBoard>();

            manager.LoadTopRanks((scores) =>
            {
                Debug.Log(scores);
                foreach (BrideRia.LeaderBoard.Score score in scores)
                {
                    Debug.Log(score);
                }
            });

        }
    }




}
