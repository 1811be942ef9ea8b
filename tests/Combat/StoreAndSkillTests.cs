using UnityEngine;
using Xunit;

namespace Tests.Combat
{
    public class StoreAndSkillTests : CombatTest
    {
        readonly RRPlayer player;

        public StoreAndSkillTests()
        {
            MakeScene();
            player = Player(new Vector3(2f, 0f, 300f));
        }

        [Fact]
        public void BuyingAnEnhancementTakesItsPriceAndRaisesTheStat()
        {
            GameObject go = new GameObject("DurabilityUp");
            go.SetActive(false);
            DurabilityUpEnhancement item = Host.SceneLoader.Add<DurabilityUpEnhancement>(go);
            Set(item, "basePrice", 100);
            item.AmountToAddToStat = 0.25f;
            player.stats.StoreCostReductionMultiplier = 0.8f;

            player.stats.AddToCash(50, false);
            Assert.False(item.AddItemToPlayer(player));
            Assert.Equal(1f, player.stats.WeaponDurabilityMultiplier, 3);

            player.stats.AddToCash(50, false);
            Assert.True(item.AddItemToPlayer(player));
            Assert.Equal(20, player.stats.currentMoney);
            Assert.Equal(1.25f, player.stats.WeaponDurabilityMultiplier, 3);
            Assert.Single(player.actor.currentPlayerEnhancementList);
        }

        [Fact]
        public void SkillTreeRankRaisesItsMultiplier()
        {
            GameObject go = new GameObject("NitroGainUp");
            go.SetActive(false);
            NitroGainUpSkillTree skill = Host.SceneLoader.Add<NitroGainUpSkillTree>(go);
            skill.amountToAlterStatBy = 0.1f;
            float before = player.stats.NitroGainMultiplier;

            skill.AddSkillToPlayer(player);
            skill.ApplySkillToPlayer();
            Assert.Equal(before + 0.1f, player.stats.NitroGainMultiplier, 3);
        }
    }
}
