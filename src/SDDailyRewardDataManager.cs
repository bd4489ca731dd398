/// <summary>
/// Daily reward table; finds the first reward for a day, or null.
/// </summary>
public class SDDailyRewardDataManager : CSVDataManager<SDDailyReward> {
	//gets
	public SDDailyReward GetDailyRewardByDay(int day) {
		return objects.Find((SDDailyReward obj) => {
			return obj.day == day;
		});
	}
}
