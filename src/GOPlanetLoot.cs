/*
 * Holds the loot of one reward in a shared static list and drives its reveal animation.
 * SetAllLootData rebuilds the list in a fixed order: SC first, then HC, then one entry per alien.
 * AniDisplayAllLoot binds each entry to the GOLootInfo slot with the same index and plays the
 * animator state named after the count. ShowNextLoot then reveals the slots one by one until it
 * returns false.
 */
using UnityEngine;
using System.Collections.Generic;
using BrideRia;

//LootData是方便Loot动画与数据显示关联，加入到 AllLootDatas
public class LootData {
   
   public LootType type;		//金币，钻石，或者具体的某种 Alien作为战利品
   public int paraId;			//目前就alien作为战利品时才需要赋值，其他情况赋成-1
   public double count;			//每种战利品获得的数量  

   public LootData(LootType type, double count, int id = -1) {
       this.type = type;
       this.count = count;
       this.paraId = id;
   }
}

public class GOPlanetLoot : BrideRia.MonoBehaviour
{	
    public static int HaveShowInfoCount = 0;	//完成显示的战利品个数（包括SC，HC，和Alien）
    int _showIndex=0;		//当前显示的战利品信息

    public static List<LootData> AllLootDatas = new List<LootData> ();

    public List<GOLootInfo> lootInfos = new List<GOLootInfo>();

    //保存该次所有战利品
    public static void SetAllLootData (double sc, double hc, List<SDAlien> aliens) {

        // The shown-count restarts for each new reward.
        HaveShowInfoCount = 0;

        AllLootDatas.Clear();

        // Zero or negative amounts add no entry. For example, sc 100, hc 0 and two aliens give
        // three entries, which later plays "Loot3".
        if (sc > 0) {
            AllLootDatas.Add(new LootData(LootType.SC, sc));
        }
        
        if (hc > 0) {
            AllLootDatas.Add(new LootData(LootType.HC, hc));
        }

        if (aliens != null && aliens.Count > 0) {
            foreach (SDAlien sa in aliens) {
                // Each alien counts as one piece of loot, with its id stored as paraId.
                AllLootDatas.Add(new LootData(LootType.Alien, 1, sa.id));
            }
        }
    }

    int LootCount {
        get { return AllLootDatas.Count; }
    }

    public override void OnStart ()
    {
        base.OnStart ();
    }

    public void AniDisplayAllLoot () {

        // lootInfos needs at least as many slots as there are entries.
        for (int i = 0; i < AllLootDatas.Count; i++)
            lootInfos [i].BindLootData(AllLootDatas[i]);

        // Restarts the index so that ShowNextLoot begins with the first slot.
        _showIndex = 0;
        animator.Play ("Loot" + LootCount.ToString ());
    }

    public void ResetLootState () {

        foreach (GOLootInfo info in lootInfos)
            info.ResetState();

        animator.Play ("None");
    }

    //依次显示战利品信息
    public bool ShowNextLoot () {       
        // Returns false once every bound slot has been shown, which tells the caller to stop.
        if (_showIndex >= LootCount) {
            return false;
        } 
        lootInfos[_showIndex].AniShowLoot();
        _showIndex++;
        return true;
    }
}
