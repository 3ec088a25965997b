/*
 * Checks scenario loading, card levels, unit placement, battle results and move areas against the
 * shared game data. Each test calls Game.Start first and then changes static state such as
 * CL8G.PlayerSyozoku and GAMEDATA directly. The Attack helper goes through the same two steps for
 * every battle: BattleCalc computes the result, then BattleResultSet applies it to the two points.
 */
using System.Collections.Generic;
using System.Reflection;
using Codex_Priledex;
using Xunit;

namespace CodexPriledex.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Builds an order from the base point and slot to the target point and slot, runs
        /// BattleCalc with factor 1f, and then applies the result with the attacker's and target's
        /// point data objects.
        /// </summary>
        private static void Attack(int s_num, int base_po, int base_sub, int to_po, int to_sub)
        {
            CL8G.EnemyTurn.Order order = new CL8G.EnemyTurn.Order(2, base_po, base_sub, to_po, to_sub, -1);
            CL8Func.BattleCalc(s_num, order, 1f);
            CL8Func.BattleResultSet(s_num, 2, GAMEDATA.P_Data[base_po], base_sub, GAMEDATA.P_Data[to_po], to_sub, true, false);
        }

        [Fact]
        public void ChangeScenario_OwnersTechAndCardsFollowTheData()
        {
            Game.Start();
            Assert.Equal(new List<int> { 0, 1, 2 }, GAMEDATA.S_Data[0].PointNum);
            Assert.Equal(11, GAMEDATA.P_Data[3].Syozoku);
            Assert.Equal(10, GAMEDATA.P_Data[40].Syozoku);
            Assert.Equal(30f, GAMEDATA.S_Data[0].Gijyutu);
            Assert.Equal(1, GAMEDATA.S_Data[0].C_Data[0].UnitLevel_CardList);
            Assert.Equal(0, GAMEDATA.S_Data[0].C_Data[5].UnitLevel_CardList);

            // After switching to scenario 1, the point lists, owners, tech value and faction name
            // all change to that scenario's values.
            CL8Func.ChangeScenario(1);
            Assert.Equal(new List<int> { 36, 37, 38 }, GAMEDATA.S_Data[0].PointNum);
            Assert.Equal(9, GAMEDATA.P_Data[1].Syozoku);
            Assert.Equal(11, GAMEDATA.P_Data[0].Syozoku);
            Assert.Equal(50f, GAMEDATA.S_Data[0].Gijyutu);
            Assert.Equal("新ルクス", MD.GetName(DDT.SEIRYOKU, 0));
        }

        [Fact]
        public void CardInfo_LevelsScaleStatsAndThePlayerSkillAddsLevels()
        {
            Game.Start();
            CL8G.PlayerSyozoku = 0;
            CardInfo card = GAMEDATA.S_Data[1].C_Data[0];
            // In these numbers HP_Max_Next rises by 15 per level: 45 at level 2, 60 at level 3 and
            // 75 at level 4.
            card.LevelSet(2, true, true, false, -1, 1);
            Assert.Equal(2, card.UnitLevel_CardList);
            Assert.Equal(45, card.HP_Max_Next);
            Assert.Equal(15, card.Attack_Next);
            // With the first flag false, the level goes to UnitLevel_Setted and HP is filled to
            // that level's 45.
            card.LevelSet(2, false, true, false, -1, 1);
            Assert.Equal(2, card.UnitLevel_Setted);
            Assert.Equal(45, card.HP);
            card.LevelUpForCardList(true, true, false, -1, 1);
            Assert.Equal(3, card.UnitLevel_CardList);
            Assert.Equal(60, card.HP_Max_Next);
            // SetData overwrites the stats directly, so HP becomes 10 whatever level was just set.
            card.SetData(0, 45, 10, 15, 9, 10, 10, 0, 0, 1, 0, 10, 0, 1, 2, 2, 0, 100, 0, 0, 0, 1);
            Assert.Equal(10, card.HP);

            // With this skill set and the fifth argument true, a request for level 2 on faction
            // 0's card yields level 4, so two levels are added.
            GAMEDATA.Skill_UnitLvUp[0] = 1;
            CardInfo player = GAMEDATA.S_Data[0].C_Data[0];
            player.LevelSet(2, true, true, true, -1, 0);
            Assert.Equal(4, player.UnitLevel_CardList);
            Assert.Equal(75, player.HP_Max_Next);
        }

        [Fact]
        public void Unit_RemovedFreesItsCard_AndRefugeeLosesHpEachTurn()
        {
            Game.Start();
            CL8G.PlayerSyozoku = 0;
            // Placing a unit raises its card's CurNumUnitSetted, and ToNoUnit lowers it again and
            // empties the slot.
            MainGameTask.UnitSetFromCard(0, 0, 0, 0);
            Assert.Equal(1, GAMEDATA.S_Data[0].C_Data[0].CurNumUnitSetted);
            GAMEDATA.P_Data[0].Card[0].ToNoUnit(0, true);
            Assert.Equal(0, GAMEDATA.S_Data[0].C_Data[0].CurNumUnitSetted);
            Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[0].Card[0].Type);

            MainGameTask.UnitSetFromCard(0, 1, 0, 17);
            CardInfo unit = GAMEDATA.P_Data[1].Card[0];
            int hp = unit.HP;
            // Each StatusCalc call here takes 1 HP from card 17's unit, and at HP 1 the unit is
            // removed and its card count freed.
            unit.StatusCalc(false, 0, 1, 0);
            Assert.Equal(hp - 1, unit.HP);
            unit.HP = 1;
            unit.StatusCalc(false, 0, 1, 0);
            Assert.Equal(ConstParam.UNIT_NO, unit.Type);
            Assert.Equal(0, GAMEDATA.S_Data[0].C_Data[17].CurNumUnitSetted);
        }

        [Fact]
        public void Battle_DamagesBothSides_RemovesTheFallenAndTakesThePoint()
        {
            Game.Start();
            CL8G.PlayerSyozoku = 0;
            MainGameTask.UnitSetFromCard(0, 2, 0, 0);
            MainGameTask.UnitSetFromCard(11, 3, 0, 1);
            //狙撃の迎撃ダメージ3が残り迎撃2を超えると0
            GAMEDATA.P_Data[2].Card[0].Status = CardInfo.UnitStatus.SOGEKI;
            // Both units start at 30 HP: the attacker takes 8 and the defender 10.
            GAMEDATA.P_Data[3].Card[0].Seni = 2;
            Attack(0, 2, 0, 3, 0);
            Assert.Equal(30 - 8, GAMEDATA.P_Data[2].Card[0].HP);
            Assert.Equal(30 - 10, GAMEDATA.P_Data[3].Card[0].HP);
            Assert.Equal(0, GAMEDATA.P_Data[3].Card[0].Seni);
            Assert.Equal(11, GAMEDATA.P_Data[3].Syozoku);

            //奇襲では反撃が1.25倍
            GAMEDATA.Skill_UnitType_SkillGet[0] = 3;
            GAMEDATA.P_Data[2].Card[0].Status = CardInfo.UnitStatus.KISSYUU;
            Attack(0, 2, 0, 3, 0);
            // Counter damage of 8 times 1.25 is 10, so HP goes from 22 to 12.
            Assert.Equal(22 - 10, GAMEDATA.P_Data[2].Card[0].HP);

            // With 5 HP left, the defender falls. Its card is freed, Reika becomes 1, point 3
            // moves from faction 11's list to faction 0's, and the attacker's unit moves in,
            // leaving point 2's slot empty.
            GAMEDATA.P_Data[3].Card[0].HP = 5;
            Attack(0, 2, 0, 3, 0);
            Assert.Equal(0, GAMEDATA.S_Data[11].C_Data[1].CurNumUnitSetted);
            Assert.Equal(1f, GAMEDATA.S_Data[0].Reika);
            Assert.Equal(0, GAMEDATA.P_Data[3].Syozoku);
            Assert.Contains(3, GAMEDATA.S_Data[0].PointNum);
            Assert.DoesNotContain(3, GAMEDATA.S_Data[11].PointNum);
            Assert.Equal(0, GAMEDATA.P_Data[3].Card[0].Type);
            Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[2].Card[0].Type);

            //ユニットのいないポイントはそのまま取る
            Attack(0, 3, 0, 11, 0);
            Assert.Equal(0, GAMEDATA.P_Data[11].Syozoku);

            //軍隊攻撃と魔術攻撃で二体とも倒せばポイントを取る
            GAMEDATA.Skill_UnitType_SkillGet[2] = 3;
            // Each pair is a card number and a target point, and the attacker stands 8 points
            // below the target, at point 2 or point 1.
            int[,] attacks = { { 4, 10 }, { 5, 9 } };
            for (int a = 0; a < 2; a++)
            {
                int to_po = attacks[a, 1];
                MainGameTask.UnitSetFromCard(0, to_po - 8, 0, attacks[a, 0]);
                MainGameTask.UnitSetFromCard(2, to_po, 0, 0);
                MainGameTask.UnitSetFromCard(2, to_po, 1, 1);
                // Both defenders are left at 1 HP, so the single attack has to remove both slots
                // before the point changes owner.
                GAMEDATA.P_Data[to_po].Card[0].HP = 1;
                GAMEDATA.P_Data[to_po].Card[1].HP = 1;
                Attack(0, to_po - 8, 0, to_po, 0);
                Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[to_po].Card[1].Type);
                Assert.Equal(0, GAMEDATA.P_Data[to_po].Syozoku);
            }

            //軍隊攻撃で状態が戻ったもう一つのマスの文字も消える
            MainGameTask.UnitSetFromCard(0, 4, 0, 4);
            MainGameTask.UnitSetFromCard(2, 12, 0, 0);
            MainGameTask.UnitSetFromCard(2, 12, 1, 1);
            // Slot 1 gets a status and a text marker so the test can check that the attack on slot
            // 0 resets both.
            GAMEDATA.P_Data[12].Card[1].Status = CardInfo.UnitStatus.TEPPEKI;
            CL7G.MojiController.SetMoji(1, 12, 1);
            Attack(0, 4, 0, 12, 0);
            Assert.Equal(CardInfo.UnitStatus.NORMAL, GAMEDATA.P_Data[12].Card[1].Status);
            // MojiList is private, so reflection is used to read the markers left on point 12.
            var moji = (List<MojiSystem.Moji>)typeof(MojiSystem).GetField("MojiList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CL7G.MojiController);
            Assert.DoesNotContain(moji, m => m.PointNum == 12 && m.PointSubNum == 1);
        }

        [Fact]
        public void EnableMoveArea_NeighbourOwnEmptyAndOtherFactionSlots()
        {
            Game.Start();
            CL8G.PlayerSyozoku = 0;
            MainGameTask.UnitSetFromCard(0, 2, 0, 0);
            MainGameTask.UnitSetFromCard(0, 1, 1, 1);
            // Indices are the point number plus the slot times ConstParam.POINTNUM: index 1 is
            // point 1, slot 0, and 1 + POINTNUM is that point's slot 1, already taken.
            List<bool> area = CL8Func.GetEnableMoveArea(MAINMODE.MAIN_MY, 2, 0);
            Assert.True(area[1]);
            Assert.False(area[1 + ConstParam.POINTNUM]);
            Assert.True(area[3 + ConstParam.POINTNUM]);
            Assert.True(area[10]);
            Assert.False(area[4]);

            CL8G.E_Data.DoumeiSeiryokuList.Add(2);
            // Once faction 2 is in DoumeiSeiryokuList, index 10, open before, is no longer a move
            // target.
            Assert.False(CL8Func.GetEnableMoveArea(MAINMODE.MAIN_MY, 2, 0)[10]);
        }
    }
}
