/*
 * Tracks the single active task in a chain. Counter tasks build up _currentValue through
 * UpgradeProgress, while level and planet tasks read live game state. The collect check, the
 * progress ratio and the progress text all branch on the task class in the same way.
 * CollectCurrentTaskReward pays out, moves to the next task, resets the counter and saves.
 * OnStaticDataLoaded starts at the first task, loadJson restores a saved one, and dumpJson writes
 * the task ID and counter back.
 */
using UnityEngine;
using System;

public class TaskSystem:IJsonPersistable
{
    /// <summary>
    /// Posted after a reward is collected, with this system as the event object.
    /// </summary>
    public const string Notify_TaskSystemCollectAward = "Notify_TaskSystemCollectAward";

    public SDTask currentTask;
    /// <summary>
    /// Read only by the tap, asteroid and black-hole tasks, and reset to zero whenever the task
    /// advances.
    /// </summary>
    private double _currentValue = 0;

    public TaskSystem() { }

    public bool HaveTasks
    {
        get
        {
            // False when no task is set or the current one reports IsEnd.
            return currentTask != null && !currentTask.IsEnd;
        }
    }

    public void CollectCurrentTaskReward()
    {
        // Returns without effect unless the current goal is met, so an early call pays nothing.
        if (!CanCollectCurrentTask())
        {
            return;
        }

        OperateLogManager.Instance.LogTaskCompleted(currentTask.id);

        Escape.Game.player.AddCurrency(currentTask.rewardType, currentTask.rewardValue, LogSource.TASK, currentTask.id);

        // The task advances before saving, so the stored ID is the next task; the counter reset
        // keeps the finished task's count from carrying over.
        currentTask = Escape.Game.tasksDataManager.NextTask(currentTask);
        _currentValue = 0;

        NotificationCenter.PostEvent(Notify_TaskSystemCollectAward, this);

        // The save result is ignored; local state has already changed.
        API.SaveTaskData(dumpJson(), (result) => {

        });
    }

    public bool CanCollectCurrentTask()
    {
        if (currentTask == null || currentTask.IsEnd)
        {
            return false;
        }

        switch (currentTask.objClass)
        {
            case SDTask.Class.TaskTap:
            case SDTask.Class.TaskAsteroid:
            case SDTask.Class.TaskBlackHole:
                {
                    // Counter tasks compare the accumulated value with the target.
                    return _currentValue >= currentTask.value;
                }
            case SDTask.Class.TaskSkillLevel:
                {
                    return Escape.Game.goSkillRunner.GetGoSkillByID(currentTask.objectID).mdSkill.level >= currentTask.value;
                }
            case SDTask.Class.TaskEngineLevel:
                {
                    return Escape.Game.ship.GetEngineByID(currentTask.objectID).level >= currentTask.value;
                }
            case SDTask.Class.TaskReachPlanet:
                {
                    // The comparison is strict: with a target of 5, the goal is met once the
                    // current target id reaches 6.
                    return Escape.Game.ship.currentTarget.id > currentTask.value;
                }
            case SDTask.Class.TaskBuildingLevel:
                {
                    return Escape.Game.buildingSys.GetBuildingByID(currentTask.objectID).level >= currentTask.value;
                }
            case SDTask.Class.TaskResearchLevel:
                {
                    return Escape.Game.researchSys.GetResearchByID(currentTask.objectID).level >= currentTask.value;
                }
            // Unlisted classes can never be collected.
            default:
                {
                    return false;
                }
        }
    }

    public double CurrentTaskProgress(){

        double progressValue = 0;

        switch (currentTask.objClass)
        {
            case SDTask.Class.TaskTap:
            case SDTask.Class.TaskAsteroid:
            case SDTask.Class.TaskBlackHole:
                {
                    progressValue = _currentValue / currentTask.value;
                    break;
                }
            case SDTask.Class.TaskSkillLevel:
                {
                    progressValue = Escape.Game.goSkillRunner.GetGoSkillByID(currentTask.objectID).mdSkill.level / currentTask.value;
                    break;
                }
            case SDTask.Class.TaskEngineLevel:
                {
                    progressValue =  Escape.Game.ship.GetEngineByID(currentTask.objectID).level / currentTask.value;
                    break;
                }
            case SDTask.Class.TaskReachPlanet:
                {
                    // Uses id minus one to match the strict check in CanCollectCurrentTask: target
                    // id 6 against a goal of 5 gives 5/5.
                    progressValue = (Escape.Game.ship.currentTarget.id - 1) / currentTask.value;
                    break;
                }
            case SDTask.Class.TaskBuildingLevel:
                {
                    progressValue = Escape.Game.buildingSys.GetBuildingByID(currentTask.objectID).level / currentTask.value;
                    break;
                }
            case SDTask.Class.TaskResearchLevel:
                {
                    progressValue = Escape.Game.researchSys.GetResearchByID(currentTask.objectID).level / currentTask.value;
                    break;
                }
            default:
                progressValue = 0;
                break;
        }
        // Capped at 1 because counters and levels can pass the target: 12 taps toward 10 would
        // give 1.2.
        progressValue = progressValue > 1 ? 1 : progressValue;
        return progressValue;
    }

    public string CurrentTaskProgressToString()
    {
        double progressValue = 0;

        switch (currentTask.objClass)
        {
            case SDTask.Class.TaskTap:
            case SDTask.Class.TaskAsteroid:
            case SDTask.Class.TaskBlackHole:
                {
                    progressValue = _currentValue;
                    break;
                }
            case SDTask.Class.TaskSkillLevel:
                {
                    progressValue = Escape.Game.goSkillRunner.GetGoSkillByID(currentTask.objectID).mdSkill.level;
                    break;
                }
            case SDTask.Class.TaskEngineLevel:
                {
                    progressValue = Escape.Game.ship.GetEngineByID(currentTask.objectID).level;
                    break;
                }
            case SDTask.Class.TaskReachPlanet:
                {
                    progressValue = Escape.Game.ship.currentTarget.id - 1;
                    break;
                }
            case SDTask.Class.TaskBuildingLevel:
                {
                    progressValue = Escape.Game.buildingSys.GetBuildingByID(currentTask.objectID).level;
                    break;
                }
            case SDTask.Class.TaskResearchLevel:
                {
                    progressValue = Escape.Game.researchSys.GetResearchByID(currentTask.objectID).level;
                    break;
                }
            default:
                progressValue = 0;
                break;
        }
        // Shows the raw value over the target, for example "3/10", with no cap, so it can exceed
        // the target.
        return string.Format("{0}/{1}", progressValue, currentTask.value);
    }

    public void OnStaticDataLoaded()
    {
        // Starts at the first task in the static data; loadJson can replace it with the saved
        // task.
        currentTask = Escape.Game.tasksDataManager.objects[0];
    }

    #region IJsonPersistable
    public void loadJson(JSONObject json)
    {
        if (json != null)
        {
            // The task ID is stored as a number, but the counter is stored as a string and parsed
            // back with double.Parse.
            int taskID = (int)json.GetField("currentTaskID").i;
            currentTask = Escape.Game.tasksDataManager.GetTaskByID(taskID);
            _currentValue = double.Parse(json.GetField("currentValue").str);
        }
    }

    public JSONObject dumpJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        // -1 marks that no task was set.
        int taskID = -1;
        if (currentTask != null)
        {
            taskID = currentTask.id;
        }
        json.AddField("currentTaskID", taskID);
        // Written as text to pair with the double.Parse in loadJson.
        json.AddField("currentValue",_currentValue.ToString());
        return json;
    }
    #endregion

    public void UpgradeProgress(SDTask.Class taskClass,double deltaProgress)
    {
        // Progress for any class other than the current task's is dropped, not kept for later
        // tasks.
        if (currentTask == null || taskClass != currentTask.objClass)
        {
            return;
        }
        _currentValue += deltaProgress;
    }
}
