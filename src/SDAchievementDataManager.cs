/// <summary>
/// Achievement table that also finds the first entry of a type, or null.
/// </summary>
public class SDAchievementDataManager : CSVDataManager<SDAchievement> {
	//gets
	public SDAchievement GetArchievementByType(SDAchievement.Type type) {
		return objects.Find((SDAchievement obj) => {
			return obj.type == type;
		});
	}
}
