/*
 * Tests the player turn by clicking like a user and the enemy AI by calling its steps directly.
 * Player tests start with StartAs(0) and place units through MainGameTask.UnitSetFromCard, whose
 * arguments as used here are faction, point, slot 0 or 1 and card number. Enemy tests read the
 * shared CL8G.E_Data after CalcForFirst and Hantei, and then inspect its OrderList entries, each
 * holding a type, a base point and slot, a target point and slot, and a card number.
 */
using System.Collections.Generic;
using Codex_Priledex;
using Xunit;

namespace CodexPriledex.Tests
{
    public class PlayerTurnTests
    {
        [Fact]
        public void SetUnit_FromAReadyCardOntoAnOwnEmptySlot()
        {
            Game.StartAs(0);
            // The click at (910, 20) both cursors and selects card 0; clicking an own empty slot
            // then places it and zeroes that card's Time.
            Game.Click(910, 20);
            Assert.Equal(0, CL8G.CurCursoledCardNum);
            Assert.Equal(0, CL8G.CurSelectedCardNum);
            Game.ClickSlot(0, 0);
            Assert.Equal(0, GAMEDATA.P_Data[0].Card[0].Type);
            Assert.Equal(1, GAMEDATA.S_Data[0].C_Data[0].CurNumUnitSetted);
            Assert.Equal(0, GAMEDATA.S_Data[0].C_Data[0].Time);
        }

        [Fact]
        public void MoveUnit_ToAnOwnNeighbour_RightClickClearsSelection()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(0, 0, 0, 0);
            Game.ClickSlot(0, 0);
            // Clicking an own unit selects it; a right click anywhere clears the selected point
            // back to -1.
            Assert.Equal(1, CL8G.CurStatus_UnitSet);
            Game.RightClick(0, 0);
            Assert.Equal(-1, CL8G.CurSelectPoint1);

            Game.ClickSlot(0, 0);
            // After reselecting, a click on neighbouring point 1 moves the unit there and empties
            // point 0.
            Game.ClickSlot(1, 0);
            Assert.Equal(0, GAMEDATA.P_Data[1].Card[0].Type);
            Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[0].Card[0].Type);
        }

        [Fact]
        public void AttackEnemySlot_DamagesBothThenWaitsOnTheEffect()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(0, 2, 0, 0);
            MainGameTask.UnitSetFromCard(11, 3, 0, 1);
            //右ボタンを押している間は他勢力のカード
            Game.Frame(GAMEDATA.P_Data[3].X, GAMEDATA.P_Data[3].Y, false, true);
            Game.Frame(GAMEDATA.P_Data[3].X, GAMEDATA.P_Data[3].Y, false, true);
            Assert.Equal(11, CL8G.EnemyCardDraw);
            Game.Frame(0, 0);

            Game.ClickSlot(2, 0);
            Game.ClickSlot(3, 0);
            // These HP values follow from the card data of the two units; attacker and defender
            // both lose HP.
            Assert.Equal(22, GAMEDATA.P_Data[2].Card[0].HP);
            Assert.Equal(20, GAMEDATA.P_Data[3].Card[0].HP);
            Game.Frame(0, 0);
            // Sub-mode 10 holds while the attack effect plays and drops back to 0 when it ends.
            Assert.Equal(10, CL8MC.GetCurSMode());
            Game.RunUntil(() => CL8MC.GetCurSMode() == 0);

            //二つ目のダメージ数字が消えるまで終わらない
            GraphEffectData effect = GAMEDATA.P_Data[3].Effect[0];
            effect.SetData(-1, 5, false, false);
            // The second call passes true as its third argument, and the effect only reports ready
            // once Damage_Suuji2 reads -1 again.
            effect.SetData(-1, 3, true, false);
            Game.RunUntil(() => effect.IsOkNextEffect());
            Assert.Equal(-1, effect.Damage_Suuji2);
        }

        [Fact]
        public void UnitRemoveButton_RemovesTheSelectedUnit()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(0, 0, 0, 0);
            Game.ClickSlot(0, 0);
            // With a unit selected, a click at (930, 630) empties the slot, lowers the card's
            // placed count to 0 and clears the unit-set status.
            Game.Click(930, 630);
            Game.Frame(0, 0);
            Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[0].Card[0].Type);
            Assert.Equal(0, GAMEDATA.S_Data[0].C_Data[0].CurNumUnitSetted);
            Assert.Equal(-1, CL8G.CurStatus_UnitSet);
        }

        [Fact]
        public void CustomScreen_StrengthensACardWithTech()
        {
            Game.StartAs(0);
            // The click at (920, 572) opens sub-mode 3; the click at (100, 320) raises card 5 to
            // level 1, taking tech from 30 down to 5.
            Game.Click(920, 572);
            Game.Frame(0, 0);
            Assert.Equal(3, CL8MC.GetCurSMode());
            Game.Click(100, 320);
            Assert.Equal(1, GAMEDATA.S_Data[0].C_Data[5].UnitLevel_CardList);
            Assert.Equal(30f - 25f, GAMEDATA.S_Data[0].Gijyutu);
            Game.RightClick(0, 0);
            Game.Frame(0, 0);
            Assert.Equal(0, CL8MC.GetCurSMode());
        }

        [Fact]
        public void OptionThenTurnEnd_ReachesTheEnemyTurn()
        {
            Game.StartAs(0);
            // The click at (940, 605) switches to SELECT, a right click returns to MAIN_MY, and
            // the click at (930, 640) ends the turn.
            Game.Click(940, 605);
            Game.Frame(0, 0);
            Assert.Equal(MAINMODE.SELECT, CL8MC.GetCurMMode());
            Game.RightClick(0, 0);
            Game.Frame(0, 0);
            Assert.Equal(MAINMODE.MAIN_MY, CL8MC.GetCurMMode());
            Game.Click(930, 640);
            Game.Frame(0, 0);
            Assert.Equal(MAINMODE.MAIN_ENEMY, CL8MC.GetCurMMode());
        }
    }

    public class EnemyTurnTests
    {
        /// <summary>
        /// Returns the single shared E_Data, so every call in a test overwrites the previous state.
        /// CalcForFirst and Hantei run first, in that order, before any think or calc method.
        /// </summary>
        private static CL8G.EnemyTurn Prepare(int s_num)
        {
            CL8G.EnemyTurn e = CL8G.E_Data;
            e.CalcForFirst(s_num);
            e.Hantei(s_num);
            return e;
        }

        [Fact]
        public void EnemyTurn_PlaysEveryFactionThenHandsBackOnTurnTwo()
        {
            Game.StartAs(0);
            // Faction 1 gets a unit at point 4, next to the player's points.
            MainGameTask.UnitSetFromCard(1, 4, 0, 0);
            float gijyutu = GAMEDATA.S_Data[0].Gijyutu;
            Game.Click(930, 640);
            // Every faction plays out its turn, so up to 20000 frames are allowed before turn 2
            // comes back to the player.
            Game.RunUntil(() => CL8MC.GetCurMMode() == MAINMODE.MAIN_MY && GAMEDATA.Turn == 2, 20000);
            Assert.Equal(1, GAMEDATA.P_Data[3].Syozoku);
            Assert.True(GAMEDATA.S_Data[0].Gijyutu > gijyutu);
            int units = 0;
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // Counts points held by factions above 1 that have a unit in slot 0, showing other
                // factions placed cards.
                if (GAMEDATA.P_Data[i].Syozoku > 1 && GAMEDATA.P_Data[i].Card[0].Type != ConstParam.UNIT_NO) { units++; }
            }
            Assert.True(units > 0);
        }

        [Fact]
        public void Think_AttacksTheWeakNeighbourAndDefendsTheThreatenedPoint()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(1, 4, 0, 0);
            CL8G.EnemyTurn e = Prepare(1);
            e.Think(1);
            // A type 2 order from point 4 slot 0 onto point 3.
            Assert.Contains(e.OrderList, o => o.Type == 2 && o.BasePoint1 == 4 && o.BasePoint2 == 0 && o.ToPoint1 == 3);

            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(3, 12, 0, 2);
            e = Prepare(1);
            e.Think(1);
            // With faction 3's unit at point 12, the first order instead puts a card (type 0) on
            // point 4.
            Assert.Equal(0, e.OrderList[0].Type);
            Assert.Equal(4, e.OrderList[0].ToPoint1);

            //守りが危うくても無傷のユニットは攻める
            MainGameTask.UnitSetFromCard(1, 4, 0, 0);
            // Point 12 slot 1 now also holds a unit; CalcAttack alone still yields an attack from
            // point 4.
            MainGameTask.UnitSetFromCard(3, 12, 1, 6);
            e = Prepare(1);
            e.CalcAttack(1);
            Assert.Contains(e.OrderList, o => o.Type == 2 && o.BasePoint1 == 4);
        }

        [Fact]
        public void Naisei_PlacesASpyBesideAUnit_AndRefugeeMakesAlliances()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(1, 5, 0, 0);
            CL8G.EnemyTurn e = Prepare(1);
            e.CalcCardSetPoint_ForNaisei(1);
            // The type 0 order puts card 13 into slot 1 beside faction 1's unit at point 5.
            Assert.Contains(e.OrderList, o => o.Type == 0 && o.ToPoint1 == 5 && o.ToPoint2 == 1 && o.TargetCardNum == 13);

            // After card 17 is placed for faction 1, Prepare lists faction 3 as an ally but never
            // the independent faction.
            MainGameTask.UnitSetFromCard(1, 4, 0, 17);
            Prepare(1);
            Assert.Contains(3, CL8G.E_Data.DoumeiSeiryokuList);
            Assert.DoesNotContain(ConstParam.DOKURITU_SEIRYOKU, CL8G.E_Data.DoumeiSeiryokuList);

            //勢力0の隣は勢力2だけ、その拠点が倍を超えると空いているカードで攻めてくる
            Game.StartAs(18);
            MainGameTask.UnitSetFromCard(0, 0, 0, 0);
            // Four extra points for faction 2 raise its point count before faction 0's ally-driven
            // card placement is computed.
            GAMEDATA.S_Data[2].PointNum.AddRange(new[] { 20, 21, 22, 23 });
            e = Prepare(0);
            e.CalcCardSetPoint_ForDoumei(0);
            Assert.Contains(e.OrderList, o => o.Type == 0 && o.ToPoint1 <= 2 && o.TargetCardNum == 1);
        }

        [Fact]
        public void UnitMove_SendsAnInnerUnitToTheThreatenedNeighbour()
        {
            Game.StartAs(0);
            // Point 13 goes to faction 1 before units are placed; the move order then runs from
            // point 5 to point 4, beside the unit at point 3.
            GAMEDATA.P_Data[13].Syozoku = 1;
            MainGameTask.UnitSetFromCard(1, 5, 0, 0);
            MainGameTask.UnitSetFromCard(11, 3, 0, 1);
            CL8G.EnemyTurn e = Prepare(1);
            e.CalcUnitMove(1);
            CL8G.EnemyTurn.Order order = e.OrderList.Find(o => o.Type == 1);
            Assert.Equal(5, order.BasePoint1);
            Assert.Equal(4, order.ToPoint1);
            // Applying the order with MoveSet shows it is executable as well as chosen.
            CL8Func.MoveSet(order.BasePoint1, order.BasePoint2, order.ToPoint1, order.ToPoint2);
            Assert.Equal(0, GAMEDATA.P_Data[4].Card[0].Type);
            Assert.Equal(ConstParam.UNIT_NO, GAMEDATA.P_Data[5].Card[0].Type);
        }

        [Fact]
        public void TurnEnd_SpyHastensItsPartnersCard_AndSkipsAPartnerWithoutCard()
        {
            Game.StartAs(0);
            MainGameTask.UnitSetFromCard(0, 0, 0, 13);
            MainGameTask.UnitSetFromCard(0, 0, 1, 0);
            MainGameTask.UnitSetFromCard(0, 1, 0, 13);
            // The spy at point 1 gets a partner card 28 whose BaseCardListNum is -2; only card 0's
            // timer is checked afterwards.
            GAMEDATA.P_Data[1].Card[1].SetData(28, 0);
            GAMEDATA.P_Data[1].Card[1].BaseCardListNum = -2;
            CL8Func.SetUnitSeniAtTurnEnd(0);
            Assert.Equal(10, GAMEDATA.S_Data[0].C_Data[0].Time);
        }

        [Fact]
        public void CalcGameClear_ClearTurnLimitAndNoPoint()
        {
            Game.StartAs(0);
            // The results run -1 while play goes on, -2 at the turn limit, -3 with no points and 0
            // once faction 0 holds 30 points.
            Assert.Equal(-1, CL8Func.CalcGameClear());
            GAMEDATA.Turn = ConstParam.TURN_RIMIT;
            Assert.Equal(-2, CL8Func.CalcGameClear());
            GAMEDATA.Turn = 1;
            GAMEDATA.S_Data[0].PointNum.Clear();
            Assert.Equal(-3, CL8Func.CalcGameClear());
            for (int i = 0; i < 30; i++) { GAMEDATA.S_Data[0].PointNum.Add(i); }
            Assert.Equal(0, CL8Func.CalcGameClear());
        }

        [Fact]
        public void NextGame_GetsTheSkillOfTheBeatenFaction()
        {
            // 勢力4で、10（勢力2の都市）、2（勢力0）、26（都市6）を取る
            Game.StartAs(18);
            GAMEDATA.S_Data[0].PointNum = new List<int> { 2 };
            GAMEDATA.S_Data[2].PointNum = new List<int> { 10 };
            // Each row is base point, slot and target point; the first row's target is point 10,
            // given to faction 2 just above.
            int[,] attacks = { { 18, 0, 10 }, { 10, 1, 2 }, { 18, 1, 26 } };
            for (int i = 0; i < 3; i++)
            {
                MainGameTask.UnitSetFromCard(4, attacks[i, 0], attacks[i, 1], i);
                Game.ClickSlot(attacks[i, 0], attacks[i, 1]);
                Game.ClickSlot(attacks[i, 2], 0);
                Assert.Equal(4, GAMEDATA.P_Data[attacks[i, 2]].Syozoku);
                Game.RunUntil(() => CL8MC.GetCurSMode() == 0);
            }
            // Factions are recorded in the order they were beaten, 2 and then 0.
            Assert.Equal(new List<int> { 2, 0 }, CL8G.SeiryokuGekiha);
            Assert.Contains(6, CL8G.ClearMatiNum);

            // With the turn one short of the limit, ending the turn plays through to the title
            // with IsEnding -2, which is also what CalcGameClear returns at the limit.
            GAMEDATA.Turn = ConstParam.TURN_RIMIT - 1;
            Game.RunUntil(() => CL8MC.GetCurSMode() == 0);
            Game.Click(930, 640);
            Game.RunUntil(() => CL8MC.GetCurMMode() == MAINMODE.TITLE, 20000);
            Assert.Equal(-2, CL8G.IsEnding);
            Game.Click(500, 400);
            Game.Frame(0, 0);
            Assert.Equal(MAINMODE.GAMESTART, CL8MC.GetCurMMode());
            Assert.Equal(1, GAMEDATA.AllGame_NumPlay);

            // Choosing point 8 twice starts the next game as faction 2. It inherits the level-up
            // skill of beaten faction 2, and its starting tech is the base value in DATA[5][2,0]
            // plus the bonus.
            Game.ClickSlot(8, 0);
            Game.ClickSlot(8, 0);
            Assert.Equal(1, GAMEDATA.Skill_UnitLvUp[2]);
            Assert.Contains("バルティスLv+2", CL8G.SkillName);
            Assert.True(GAMEDATA.Skill_Syoki_Gijyutu_Up > 0);
            Game.Frame(0, 0);
            Assert.Contains("技術" + (int.Parse((string)GAMEDATA.DATA[5][2, 0]) + GAMEDATA.Skill_Syoki_Gijyutu_Up), CL8G.MainMessage);
            Assert.Equal(1, GAMEDATA.S_Data[2].C_Data[(int)EUnit.ヘビンセント].UnitLevel_CardList);
        }
    }
}
