/// <summary>
/// Walks tasks by consecutive ids. When an id has no row, it returns a new end task whose id is one
/// past the last loaded row's id, so rows 1 to 20 give an end task with id 21.
/// </summary>
public class SDTasksDataManager : CSVDataManager<SDTask>
{
	public SDTask NextTask(SDTask task)
	{
		return GetTaskByID(task.id + 1);
	}

	public SDTask GetTaskByID(int id)
	{
		SDTask	task	= GetObjectByID(id);
		if(task == null)
		{
			task = new SDTask(true);
			task.id	= objects[objects.Count - 1].id + 1;
		}
		return task;
	}
}
