/// <summary>
/// Computes what the player earned while away. CalcIncome skips new games and ships in
/// CONSTRUCT_BY_SC status. It measures UTC seconds since dateLastSave and clamps them between 0 and
/// OFFLINE_MAX_TIME hours. It sets showOfflineIncome when that exceeds OFFLINE_MIN_TIME minutes and
/// converts the time to ship distance. SettleIncome then credits the ship and the buildings,
/// keeping the returned sc and science.
/// </summary>
public class OfflineIncome
{
    public bool showOfflineIncome = false;

    public double sc;
    public double distance;
    public double science;
    public double time;

    public OfflineIncome ()
    {
    }

    public void CalcIncome ()
    {
        if (Escape.Game.player.isNewGame || Escape.Game.ship.status == ShipStatus.CONSTRUCT_BY_SC) {
            return;    
        }

        var lastUTCTime = System.DateTime.FromBinary (Escape.Game.player.dateLastSave).ToUniversalTime ();
        var nowUTCTime = System.DateTime.UtcNow;

        time = nowUTCTime.Subtract (lastUTCTime).TotalSeconds;
        
        if (time > Global.OFFLINE_MAX_TIME * 3600) {
            time = Global.OFFLINE_MAX_TIME * 3600;
        } else if (time < 0) {
            time = 0;
        }

        showOfflineIncome = time > Global.OFFLINE_MIN_TIME * 60;
        distance = Escape.Game.ship.CalcDistanceWithoutSkill (time);

        SettleIncome ();
    }

    public void SettleIncome ()
    {
        sc = Escape.Game.ship.AddOfflineIncome (distance);
        science = Escape.Game.buildingSys.AddOfflineIncome (time);
    }

    public void ReturnEarth ()
    {
        showOfflineIncome = false;
    }
}
