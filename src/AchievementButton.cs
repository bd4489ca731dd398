/*
 * Shows or clears a right-top prompt marker on this button, depending on whether the achievement
 * system reports a new award, and checks only once per second rather than every frame.
 */
using UnityEngine;
using Escape;

public class AchievementButton : OpenPrefabDlgButton
{
    private float timeSinceLastCalled =0;
    private float delay = 1;

    public void Update()
    {
        timeSinceLastCalled += Time.deltaTime;
        if (timeSinceLastCalled > delay)
        {
            if(Game.achievementSys.HaveNewAward())
            {
                Game.promptManager.AddPrompt(transform, UIPromptManager.Position.RightTop);
            }
            else
            {
                Game.promptManager.RemovePrompt(transform);
            }

            timeSinceLastCalled = 0;
        }
    }
}
