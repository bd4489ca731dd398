/*
 * Boots the game once and walks every loaded data table. For each table it checks that the IDs
 * pointing into other tables resolve through the owning manager's GetObjectByID, and that loot and
 * function lists hold no null entries. It also checks that each skill class names a loadable type
 * and that no shown name or description contains the NOKey_ marker. A few Global constants are
 * then held against the data: the beginner pack alien and purchase must exist, and the prestige
 * planet must fall within the planet count.
 */
using System;
using System.Linq;
using Xunit;
using Game = Escape.Game;

public class DataTests : GameTest
{
    [Fact]
    public void TheTablesLoadAtStartAndEveryReferenceBetweenThemResolves()
    {
        Boot();
        Assert.NotEmpty(Game.planetDataManager.objects);
        foreach (var planet in Game.planetDataManager.objects)
        {
            Assert.NotNull(Game.targetDataManager.GetObjectByID(planet.distanceID));
            Assert.All(planet.Loot.listMust.Concat(planet.Loot.listPool1).Concat(planet.Loot.listPool2).Concat(planet.Loot.listPool3), Assert.NotNull);
            Assert.DoesNotContain("NOKey_", planet.Name + planet.Desc);
        }
        foreach (var alien in Game.alienDataManager.objects)
        {
            Assert.All(alien.functions, Assert.NotNull);
            Assert.DoesNotContain("NOKey_", alien.Name + alien.Desc + alien.DescFunc);
        }
        foreach (var skill in Game.skillManager.objects)
        {
            // Type.GetType with an assembly-qualified name returns null rather than throwing when
            // the type is missing, so a misspelt skillClass fails on this assert.
            Assert.NotNull(Type.GetType(skill.skillClass + ", Escape"));
            Assert.NotNull(Game.skillDataManager.GetObjectByID(skill.dataID));
            Assert.DoesNotContain("NOKey_", skill.Name);
        }
        // These four skills must be present among the loaded skills whatever else the table holds.
        foreach (var key in new[] { "SK_TAP", "SK_GOLDFINGER", "SK_BLACKHOLE", "SK_CLEARCD" })
            Assert.Contains(Game.skillManager.objects, s => s.key == key);
        foreach (var research in Game.researchDataManager.objects)
        {
            Assert.NotNull(Game.buildingDataManager.GetObjectByID(research.buildingID));
            Assert.DoesNotContain("NOKey_", research.Name + research.Desc);
        }
        Assert.All(Game.alienMarketManager.objects, m => Assert.NotNull(m.Loot));
        Assert.All(Game.tasksDataManager.objects, t => Assert.DoesNotContain("NOKey_", t.Desc));
        Assert.All(Game.achievementDataManager.objects, a => Assert.DoesNotContain("NOKey_", a.Name + a.Desc));
        Assert.NotNull(Game.alienDataManager.GetObjectByID(Global.BEGINNER_PACK_ALIEN));
        Assert.Contains(Game.shopDataManager.objects, i => i.iapID == Global.BEGINNER_PACK_IAP);
        Assert.InRange(Global.PRESTIGE_PLANET, 1, Game.planetDataManager.objects.Count);
        // The last target has no next one, so its distance to the next must come out as zero.
        Assert.Equal(0, Game.targetDataManager.DistanceBetweenNext(Game.targetDataManager.objects.Last()));
        // TUT_FINISH is left out, so every other tutorial step needs its own localised text.
        Assert.All(Enum.GetNames(typeof(TutStep)).Where(n => n != "TUT_FINISH"), n => Assert.DoesNotContain("NOKey_", BrideRia.L10N.T(n)));
    }
}
