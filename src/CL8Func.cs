/*
 * Static rules for a turn-based territory war on a grid of points, each with POINT_PONUM card
 * slots, all working on the shared state in GAMEDATA.P_Data, GAMEDATA.S_Data and CL8G.
 * ChangeScenario rebuilds point ownership, each faction's point list, tech and deck.
 * GetCurSelectSubPoint turns the cursor position into a CurSelectDataResult. BattleCalc runs an
 * order through a DS_BattleCalc and stores an AttackResult in CL8G.E_Data.B_Result, and
 * BattleResultSet must run after it to apply that result to the cards and ownership. The remaining
 * methods add turn-end gains (card Time, Seni, Gijyutu, Reika), work out movable slots, allies and
 * the game-end state, and pick cards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Cobj;
using Cobj.Graphic;
using Cobj.Sound;

namespace Codex_Priledex
{
    public class CL8Func
    {

        // プレイヤー判定------------------------------------------------------

        public static bool IsPlayer(int seiryoku)
        {
            // Compares against the player's faction index kept in CL8G; every other value,
            // including the independent faction, gives false.
            if (seiryoku == CL8G.PlayerSyozoku)
            {
                return true;
            }
            return false;
        }

        // シナリオ変更時の基本セット関数--------------------------------------

        public static void ChangeScenario(int scenario)
        {
            // Selects the scenario's option set in the faction table first, because
            // SetCardDataFromList later sizes its loop with MD.GetDataNum(DDT.SEIRYOKU).
            MD.SelectOptionNum(DDT.SEIRYOKU, scenario);

            // Every point starts as independent, so a point that no faction row lists for this
            // scenario stays independent.
            for (int p_num = 0; p_num < ConstParam.POINTNUM; p_num++)
            {
                GAMEDATA.P_Data[p_num].Syozoku = ConstParam.DOKURITU_SEIRYOKU;
            }

            // Clearing each faction's PointNum before the rebuild keeps entries from an earlier
            // scenario from staying in the lists.
            for (int s_num = 0; s_num < ConstParam.SEIRYOKUNUM; s_num++)
            {
                GAMEDATA.S_Data[s_num].PointNum.Clear();
            }
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
            {
                // Each faction row in the scenario table holds 16 slots of point numbers stored as
                // strings, and -1 marks an empty slot. Text that is not an integer makes int.Parse
                // throw.
                for (int i = 0; i < 16; i++)
                {
                    int p_num = int.Parse((string)GAMEDATA.DATA[scenario][s, i]);

                    if (p_num != -1)
                    {
                        // Ownership is written on both sides, the point's Syozoku and the
                        // faction's PointNum. This keeps the two views in step, and later code
                        // such as BattleResultSet moves entries between them.
                        GAMEDATA.P_Data[p_num].Syozoku = s;

                        GAMEDATA.S_Data[s].PointNum.Add(p_num);
                    }
                }
            }

            //技術力セット
            for (int i = 0; i < ConstParam.SEIRYOKUNUM; i++)
            {
                // The tech table is DATA[5] and is indexed the other way round from the ownership
                // table: the row is the faction and the column is the scenario.
                GAMEDATA.S_Data[i].Gijyutu = int.Parse((string)GAMEDATA.DATA[5][i, scenario]);
            }

            //カードデータセット
            SetCardDataFromList("data/obj/CardList.txt", scenario);
        }


        /// <summary>
        /// オプションに設定したカードリストからデータをセットする
        /// </summary>
        public static void SetCardDataFromList(string listpath, int schenario)
        {
            // The reader is advanced once before the loop and twice per faction. Only the
            // SplitData left by the second call of each pair is parsed, so the file must follow
            // this layout exactly.
            CobjSR sr = new CobjSR(listpath, false);
            sr.Read(-1);
            // The loop runs over the faction count that MD reports for the scenario option
            // selected in ChangeScenario, not over ConstParam.SEIRYOKUNUM.
            for (int s_num = 0; s_num < MD.GetDataNum(DDT.SEIRYOKU); s_num++)
            {
                sr.Read(-1);
                sr.Read(-1);
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // Card i uses fields 2i+1 and 2i+2, and field 0 is skipped. For example, card
                    // 3 reads fields 7 and 8. Both fields must be integers or int.Parse throws.
                    int num = int.Parse(sr.SplitData[(i * 2) + 1]);
                    int hensei = int.Parse(sr.SplitData[(i * 2) + 2]);

                    // Only zero versus non-zero matters. A count of 0 gives level 0, and any other
                    // count, whether 1 or 5, gives level 1. LevelSet is called twice, once with
                    // the second argument false and once with it true.
                    if (num == 0)
                    {
                        GAMEDATA.S_Data[s_num].C_Data[i].LevelSet(0, false, true, false, -1, s_num);
                        GAMEDATA.S_Data[s_num].C_Data[i].LevelSet(0, true, true, false, -1, s_num);
                    }
                    else
                    {
                        GAMEDATA.S_Data[s_num].C_Data[i].LevelSet(1, false, true, false, -1, s_num);
                        GAMEDATA.S_Data[s_num].C_Data[i].LevelSet(1, true, true, false, -1, s_num);
                    }
                }
            }

            sr.End();
        }


        // カーソルが指している場所の判定--------------------------------------

        #region
        public static void GetCurSelectSubPoint(CurSelectDataResult result)
        {
            //カーソルポイントの取得
            Point curpo = GV.P_Input.GetCurPoint();

            // Every field goes back to -1 or false, so a hit from an earlier frame never remains
            // in the shared result object.
            result.Reset();

            //オプション操作判定
            if (curpo.X > 882) result.IsOn_CardList = true; //オプションを操作中にする

            //カード一覧部分
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                // The card list has two columns of 12 cells, 47 px apart vertically. The first
                // column sits at x 890, and posy starts at 0, so cell i begins at i*47.
                int posx = 0;
                int posy = 0;

                if (i >= 12)//2列目sのとき
                {
                    posx = 890 + 48;
                    // 564 is 12*47, so the second column starts again at the top. For example,
                    // card 13 gets posy 611-564 = 47, the same row as card 1.
                    posy = (i * 47) - 564; //-564は調整
                }
                else
                {
                    posx = 890;
                    posy = (i * 47) + posy;
                }

                // The cursor must lie strictly inside a 44x37 cell, tested with Y shifted up 4 px.
                // The cells are 48 and 47 px apart, so at most one card can match.
                if ((curpo.X > posx) && (curpo.X < posx + 44) && (curpo.Y - 4 > posy) && (curpo.Y - 4 < posy + 37))
                {
                    // X_CurCard and Y_CurCard are shared with the map scan below, which can
                    // overwrite them with a map cell position.
                    result.CursoledCard = i;
                    result.X_CurCard = posx;
                    result.Y_CurCard = posy;
                }
            }

            //オプションを変更中だったらマップの操作判定をしない
            if (result.IsOn_CardList) return;

            //所属勢力範囲部分を全て検査し種別を取得する
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // The first map pass looks only at occupied slots, to find the unit the cursor is
                // on (any owner) and a selectable player unit.
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    if (GAMEDATA.P_Data[i].Card[s].Type != ConstParam.UNIT_NO)
                    {
                        // Slot s of a point is drawn 32 px to the right of slot s-1. The point's
                        // stored position is corrected by POINT_HOSEI and by the map scroll offset
                        // GV.GD.MoveData.
                        int posx = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + (s * 32);
                        int posy = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y;

                        bool issercheck = false;

                        //敵ユニットが現在設置されているマスの判定
                        if (posx < curpo.X && curpo.X < posx + 32
                            && posy < curpo.Y && curpo.Y < posy + 32)
                        {
                            // Strict containment in the 32x32 cell records the unit under the
                            // cursor whatever its owner, for hover display.
                            result.Base_Po_IncludeEnemy = i;
                            result.Base_SubPo_IncludeEnemy = s;
                            result.X_CurCard = posx;
                            result.Y_CurCard = posy;
                            issercheck = true;
                        }

                        // This looser test treats the cursor as the top-left corner of a 31x32 box
                        // and checks whether it overlaps the cell. For a cell at x 100, cursor X
                        // from 70 to 131 counts as a hit.
                        if (posx < curpo.X + 31 && curpo.X < posx + 32
                            && posy < curpo.Y + 32 && curpo.Y < posy + 32)
                        {
                            // A slot becomes the base selection only when the player owns its
                            // point and its card has not ended its turn. Hits on other owners
                            // still stop the slot loop.
                            if (GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku)//所属判定
                            {
                                if (!GAMEDATA.P_Data[i].Card[s].IsTurnEnd)
                                {
                                    result.Base_Po = i;
                                    result.Base_SubPo = s;
                                }
                            }
                            issercheck = true;
                        }

                        // The break only leaves the slot loop of this point. The point loop goes
                        // on, so a later point that also matches overwrites the earlier result.
                        if (issercheck) break;

                    }
                }
            }

            //所属勢力範囲部分を全て検査し種別を取得する
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // The second pass picks the target. It includes empty slots, because an empty slot
                // can be a move or capture destination.
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    int posx = GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + (s * 32);
                    int posy = GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y;
                    // For slots after the first, the left edge of the overlap window moves 16 px
                    // to the right (posx - (-16)), which shrinks the overlap with slot 0's window.
                    // Slot 0 keeps the full window.
                    int plus = -16;

                    if (s == 0) plus = 0;

                    if (posx - plus < curpo.X + 31 && curpo.X < posx + 32
                        && posy < curpo.Y + 32 && curpo.Y < posy + 32)
                    {
                        if (GAMEDATA.P_Data[i].Syozoku == CL8G.PlayerSyozoku)
                        {
                            // IsPlayer reflects the last point whose window matched, even when no
                            // target was set for it.
                            result.IsPlayer = true;

                            // On a player point only an empty slot is a valid target, because the
                            // player's own occupied slots cannot be moved onto.
                            if (GAMEDATA.P_Data[i].Card[s].Type == ConstParam.UNIT_NO)
                            {
                                result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, i);
                                result.Tar_Po = i;
                                result.Tar_SubPo = s;
                            }
                        }
                        else
                        {
                            // On a point not owned by the player, an occupied slot is targeted
                            // directly as an attack target.
                            result.IsPlayer = false;

                            if (GAMEDATA.P_Data[i].Card[s].Type != ConstParam.UNIT_NO)
                            {
                                result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, i);
                                result.Tar_Po = i;
                                result.Tar_SubPo = s;
                            }
                            else
                            {
                                // An empty slot on a foreign point is only a target when the whole
                                // point is empty. Otherwise the cursor is redirected to an
                                // occupied slot whose window also covers it.
                                bool soukan = false;


                                for (int zenbu = 0; zenbu < ConstParam.POINT_PONUM; zenbu++)
                                {
                                    if (GAMEDATA.P_Data[i].Card[zenbu].Type != ConstParam.UNIT_NO) soukan = true;
                                }

                                if (!soukan)
                                {
                                    result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, i);
                                    result.Tar_Po = i;
                                    result.Tar_SubPo = s;
                                    // Returning here ends the whole method, so later points cannot
                                    // replace this target.
                                    return;
                                }

                                // When no other occupied slot is under the cursor, the result is
                                // -1 and the scan continues with the next slots and points.
                                int t_hantei = GetCurSelectSubPoint_ForBattleDetailCheck(curpo, i, s);
                                if (t_hantei != -1)
                                {
                                    result.Tar_IsRinsetu = GetCurSelectSubPoint_IsRinsetu(CL8G.CurSelectPoint1, i);
                                    result.Tar_Po = i;
                                    result.Tar_SubPo = t_hantei;
                                    // This also returns at once, so a redirected attack target is
                                    // final for this frame.
                                    return;
                                }
                            }
                        }
                    }

                }
            }

        }

        private static bool GetCurSelectSubPoint_IsRinsetu(int base_po, int tar_po)
        {
            // Base point -1 means nothing is selected yet, so no target can be adjacent.
            if (base_po == -1) return false;

            // Columns 2 to 5 of a point's row in the point table hold its up to four neighbours.
            // The target is adjacent if it appears in any of them.
            for (int i = 0; i < 4; i++)
            {
                if (MD.GetInt(DDT.POINT, base_po, 2 + i) == tar_po) return true;
            }
            return false;
        }

        private static int GetCurSelectSubPoint_ForBattleDetailCheck(Point cur_po, int p_num, int checked_subpo)
        {
            // This uses the same overlap window as the first pass, without the 16 px shift. It
            // skips the slot already checked and returns the first occupied slot under the cursor,
            // or -1.
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                if (i != checked_subpo)
                {
                    int posx = GAMEDATA.P_Data[p_num].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + (i * 32);
                    int posy = GAMEDATA.P_Data[p_num].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y;
                    if (posx < cur_po.X + 31 && cur_po.X < posx + 32
                         && posy < cur_po.Y + 32 && cur_po.Y < posy + 32)
                    {
                        if (GAMEDATA.P_Data[p_num].Card[i].Type != ConstParam.UNIT_NO)
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }
        #endregion

        // 戦闘計算関数--------------------------------------

        #region
        private class DS_BattleCalc
        {
            /// <summary>
            /// DS_BattleCalc holds the working state of one attack. Base_Po and Tar_Po refer to the
            /// live point data. Tar_Card is the target point's own Card array, not a copy, so
            /// status changes made through it reach game state at once.
            /// </summary>
            public PointData Base_Po;
            public PointData Tar_Po;
            public CardInfo Base_Card;
            public CardInfo[] Tar_Card;

            /// <summary>
            /// IsUnitOn is set by BattleCalc when the target slot is occupied, and it selects the
            /// combat path over the empty-area path.
            /// </summary>
            public bool IsUnitOn;
            public bool IsAreaChange;
            /// <summary>
            /// Base_HP and Tar_HP are projected HP values. They reach the cards only later, when
            /// BattleResultSet copies them out of the AttackResult.
            /// </summary>
            public int Base_HP;
            public List<int> Tar_HP;

            /// <summary>
            /// Diffence starts as the target point's defence and is passed on in the result.
            /// </summary>
            public int Diffence;

            /// <summary>
            /// Tar_Damage holds combat damage per target slot. Base_Damage is the attacker's damage
            /// from combat or from the first empty-area pass, and Base_Damage2 is the damage from
            /// the second empty-area pass after a successful fight.
            /// </summary>
            public List<int> Tar_Damage;
            public int Base_Damage;
            public int Base_Damage2;

            /// <summary>
            /// The Seni values track the remaining Seni of each side after this attack's Seni costs
            /// and damage.
            /// </summary>
            public List<int> Tar_Seni_Damage;
            public int Base_Seni_Damage;
            public List<int> Tar_Seni;
            public int Base_Seni;


            /// <summary>
            /// Tar_IsBattle marks each slot that was actually attacked. BattleResultSet applies HP,
            /// Seni and effects only to slots marked true.
            /// </summary>
            public List<bool> Tar_IsBattle;

            /// <summary>
            /// BasePoint1 and BasePoint2 give the attacking point and slot, ToPoint1 gives the
            /// target point. The constructor only snapshots values, and the damage methods fill in
            /// the rest.
            /// </summary>
            public DS_BattleCalc(CL8G.EnemyTurn.Order order)
            {
                //基本ユニット
                this.Base_Po = GAMEDATA.P_Data[order.BasePoint1];
                this.Tar_Po = GAMEDATA.P_Data[order.ToPoint1];
                this.Base_Card = GAMEDATA.P_Data[order.BasePoint1].Card[order.BasePoint2];
                this.Tar_Card = GAMEDATA.P_Data[order.ToPoint1].Card;

                //フラグ設定
                this.IsUnitOn = false;
                this.IsAreaChange = false;

                //ステータス設定
                Tar_HP = new List<int>();
                Tar_Damage = new List<int>();
                Tar_Seni_Damage = new List<int>();
                Tar_Seni = new List<int>();
                Tar_IsBattle = new List<bool>();

                // Each target slot gets an entry seeded from its current card, so slots that are
                // not attacked report their HP and Seni unchanged.
                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    Tar_HP.Add(GAMEDATA.P_Data[order.ToPoint1].Card[i].HP);
                    Tar_Damage.Add(0);
                    Tar_Seni_Damage.Add(0);
                    Tar_Seni.Add(GAMEDATA.P_Data[order.ToPoint1].Card[i].Seni);
                    Tar_IsBattle.Add(false);
                }


                this.Base_HP = Base_Card.HP;

                this.Diffence = Tar_Po.Diffence;

                this.Base_Damage = 0;
                this.Base_Damage2 = 0;

                this.Base_Seni_Damage = 0;
                this.Base_Seni = Base_Card.Seni;
            }

            //空白エリアへの計算
            public bool CalcBattleFunc_NoUnitArea(bool is_onlycalc, bool issecond)
            {
                // A unit whose unit-table column 14 is 6 or more takes an empty area with no cost.
                // This applies only when is_onlycalc is false, and the method always returns true
                // on this path.
                if (MD.GetInt(DDT.UNIT, Base_Card.Type, 14) >= 6)
                {
                    if (!is_onlycalc) this.IsAreaChange = true;
                }
                else
                {
                    if (!is_onlycalc)
                    {
                        // The damage below is (HP_Max/10) times the point's defence. It is doubled
                        // for KYOUKOU status or when unit column 7 is positive, then multiplied by
                        // 1.5 and truncated for KISSYUU. For example, HP_Max 85 and defence 3 give
                        // 8*3 = 24, doubled to 48.
                        Diffence = Tar_Po.Diffence;

                        if (!issecond)
                        {
                            // The first pass writes Base_Damage and the second pass (issecond)
                            // writes Base_Damage2. Both subtract from Base_HP, so a second pass
                            // adds to any combat damage already there.
                            Base_Damage = 0;

                            if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU)
                            {
                                Base_Damage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                            }
                            else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) > 0)
                            {
                                Base_Damage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                            }
                            else
                            {
                                Base_Damage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence;
                            }

                            if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                            {
                                Base_Damage = (int)(Base_Damage * 1.5f);
                            }

                            Base_HP -= Base_Damage;
                        }
                        else
                        {
                            Base_Damage2 = 0;

                            if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU)
                            {
                                Base_Damage2 += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                            }
                            else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) > 0)
                            {
                                Base_Damage2 += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                            }
                            else
                            {
                                Base_Damage2 += (Base_Card.HP_Max / 10) * Tar_Po.Diffence;
                            }

                            if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                            {
                                Base_Damage2 = (int)(Base_Damage2 * 1.5f);
                            }

                            Base_HP -= Base_Damage2;
                        }

                        // When the attacker would not survive, HP is clamped to 0 and IsAreaChange
                        // stays false, so the area is not taken.
                        if (Base_HP <= 0)
                        {
                            Base_HP = 0;
                            return false;
                        }

                        this.IsAreaChange = true;
                    }
                    else
                    {
                        int MyDamage = 0;
                        // The trial branch works on a local copy and changes nothing. BattleCalc
                        // uses it to check, before the real second pass, whether the attacker
                        // survives entering the area.
                        int firstbasehp = this.Base_HP;

                        if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU)
                        {
                            MyDamage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                        }
                        else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) > 0)
                        {
                            MyDamage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence * 2;
                        }
                        else
                        {
                            MyDamage += (Base_Card.HP_Max / 10) * Tar_Po.Diffence;
                        }

                        if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                        {
                            MyDamage = (int)(MyDamage * 1.5f);
                        }

                        firstbasehp -= MyDamage;

                        if (firstbasehp <= 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }


                //成功
                return true;
            }

            //直接攻撃を選択したときの計算、あと戦士の呼び出し手続き
            public bool BattleCalc_CalcSupPointUnitBattle(int tar_sub_po, CL8G.EnemyTurn.Order order, int s_num, float bonus_damage_rate)
            {
                // Each flag is set when any slot of that point holds a unit whose column 11 is 4.
                // The flag stops several status effects of the opposing side below.
                bool baitoushi_hantei_base = false;
                bool baitoushi_hantei_tar = false;


                for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                {
                    if (MD.GetInt(DDT.UNIT, Base_Po.Card[i].Type, 11) == 4)
                    {
                        baitoushi_hantei_base = true;
                    }
                    if (MD.GetInt(DDT.UNIT, Tar_Card[i].Type, 11) == 4)
                    {
                        baitoushi_hantei_tar = true;
                    }
                }

                //黒騎士チェック
                float kuroikisi_attack_plus = 1f;
                float kuroikisi_diffence_plus = 1f;
                if (s_num == CL8G.PlayerSyozoku && MD.GetInt(DDT.UNIT, Tar_Card[tar_sub_po].Type, 15) == 5)
                {
                    kuroikisi_attack_plus = 1 + GAMEDATA.Attack_Kuroikiri * 0.35f;
                    kuroikisi_diffence_plus = 1 - GAMEDATA.Diffence_Kuroikiri * 0.25f;
                    if (kuroikisi_diffence_plus < 0.1f) kuroikisi_diffence_plus = 0.1f;
                }
                else if (MD.GetInt(DDT.UNIT, Tar_Card[tar_sub_po].Type, 15) == 5 && this.Tar_Po.Syozoku == CL8G.PlayerSyozoku)
                {
                    kuroikisi_attack_plus = 1 - GAMEDATA.Diffence_Kuroikiri * 0.25f;
                    kuroikisi_diffence_plus = 1 + GAMEDATA.Attack_Kuroikiri * 0.35f;
                    if (kuroikisi_attack_plus < 0.1f) kuroikisi_attack_plus = 0.1f;
                }

                //汎用スキル
                if (s_num == CL8G.PlayerSyozoku)
                {
                    kuroikisi_attack_plus += GAMEDATA.Attack_All * 0.12f;
                    kuroikisi_diffence_plus -= GAMEDATA.Diffence_All * 0.1f;
                    if (kuroikisi_diffence_plus < 0.1f) kuroikisi_diffence_plus = 0.1f;
                }
                else if (this.Tar_Po.Syozoku == CL8G.PlayerSyozoku)
                {
                    kuroikisi_attack_plus -= GAMEDATA.Diffence_All * 0.1f;
                    if (kuroikisi_attack_plus < 0.1f) kuroikisi_attack_plus = 0.1f;
                    kuroikisi_diffence_plus += GAMEDATA.Attack_All * 0.12f;
                }

                //ヒット判定をつける
                Tar_IsBattle[tar_sub_po] = true;

                //インターセプトダメージ追加（通常時）
                Tar_Seni_Damage[tar_sub_po] = MD.GetInt(DDT.UNIT, Base_Card.Type, 8);

                //インターセプトダメージ追加（暗殺者時）
                if (Base_Card.Status == CardInfo.UnitStatus.SOGEKI)
                {
                    // A SOGEKI attacker takes 2 more Seni unless the target point has a column-11
                    // unit with value 4.
                    if (!baitoushi_hantei_tar)
                    {
                        Tar_Seni_Damage[tar_sub_po] += 2;
                    }
                }

                //ダメージ計算（基本）
                float kissyuu_rate = 1f;
                // Only a player KISSYUU attacker scales damage by skill level: 1, 2 and 3 give
                // 0.33, 0.66 and 1.0. Any other level shows a message box and leaves the rate at
                // 1. AI KISSYUU attackers always use 1.
                if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU && s_num == CL8G.PlayerSyozoku)
                {
                    switch (GAMEDATA.Skill_UnitType_SkillGet[0])
                    {
                        case 1: kissyuu_rate = 0.33f; break;
                        case 2: kissyuu_rate = 0.66f; break;
                        case 3: kissyuu_rate = 1f; break;
                        default: MessageBox.Show("直接攻撃ユニットのレートが異常です：BattleCalc_CalcSupPointUnitBattle()"); break;
                    }
                }

                //ダメージ計算（通）
                if (Base_Card.Status == CardInfo.UnitStatus.ISSEN && !baitoushi_hantei_tar)
                {
                    // The checks run in priority order. ISSEN deals full damage and ignores the
                    // KISSYUU rate. Then a TEPPEKI target takes nothing, KYOUKOU doubles the
                    // damage, and all other cases use the KISSYUU rate. For example, attack 12
                    // with factor 1.24 gives 14, and under KYOUKOU it gives 29.
                    Tar_Damage[tar_sub_po] = (int)((Base_Card.Attack + Base_Card.AddAttack(true)) * bonus_damage_rate * kuroikisi_attack_plus);
                }
                else if (Tar_Card[tar_sub_po].Status == CardInfo.UnitStatus.TEPPEKI && !baitoushi_hantei_base)
                {
                    Tar_Damage[tar_sub_po] = 0;
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU && !baitoushi_hantei_tar)
                {
                    Tar_Damage[tar_sub_po] = (int)((float)(Base_Card.Attack + Base_Card.AddAttack(true)) * 2 * bonus_damage_rate * kuroikisi_attack_plus);
                }
                else
                {
                    Tar_Damage[tar_sub_po] = (int)((Base_Card.Attack + Base_Card.AddAttack(true)) * kissyuu_rate * bonus_damage_rate * kuroikisi_attack_plus);
                }

                // Remaining Seni is computed from the card's real Seni and floored at 0, so
                // calling this twice on one slot does not stack the loss.
                if (Tar_Seni_Damage[tar_sub_po] <= Tar_Card[tar_sub_po].Seni)
                {
                    Tar_Seni[tar_sub_po] = Tar_Card[tar_sub_po].Seni - Tar_Seni_Damage[tar_sub_po];
                }
                else
                {
                    Tar_Seni[tar_sub_po] = 0;
                }


                // Damage is capped at the remaining HP, so the damage shown never exceeds what the
                // unit had.
                if (Tar_Damage[tar_sub_po] > Tar_Card[tar_sub_po].HP)
                {
                    Tar_Damage[tar_sub_po] = Tar_Card[tar_sub_po].HP;
                    Tar_HP[tar_sub_po] = 0;
                }
                else
                {
                    Tar_HP[tar_sub_po] = Tar_Card[tar_sub_po].HP - Tar_Damage[tar_sub_po];
                }

                //計算（副次）
                if (Base_Card.Status == CardInfo.UnitStatus.TEPPEKI && !baitoushi_hantei_tar)
                {
                    // Counter damage to the attacker is the target's defence plus
                    // AddAttack(false), times the factor worked out above. A TEPPEKI attacker
                    // takes none, and KYOUKOU or KISSYUU attackers take 1.25 times as much.
                    Base_Damage = 0;
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KYOUKOU && !baitoushi_hantei_tar)
                {
                    Base_Damage = (int)(((Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false)) * 1.25f) * kuroikisi_diffence_plus);
                }
                else if (MD.GetInt(DDT.UNIT, Base_Card.Type, 11) == 5 && CobjFunc.GetRandomNum(0, 10) > 3)//混乱攻撃
                {
                    // A confusing attacker (unit column 11 is 5) that wins the random roll
                    // confuses the target, ends its turn, resets the marker at the order's target
                    // slot and removes all its Seni. In this branch Base_Damage is not written.
                    Tar_Card[tar_sub_po].Status = CardInfo.UnitStatus.KONRAN;
                    Tar_Card[tar_sub_po].IsTurnEnd = true;
                    CL7G.MojiController.DeleteMoji(order.ToPoint1, order.ToPoint2);
                    CL7G.MojiController.SetMoji(0, order.ToPoint1, order.ToPoint2);
                    Tar_Seni_Damage[tar_sub_po] = Tar_Seni[tar_sub_po];
                    Tar_Seni[tar_sub_po] = 0;
                }
                else if (Base_Card.Status == CardInfo.UnitStatus.KISSYUU)
                {
                    Base_Damage = (int)((((Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false)) * 1.25f) * kuroikisi_diffence_plus));
                }
                else
                {
                    Base_Damage = (int)(((Tar_Card[tar_sub_po].Deffence + Tar_Card[tar_sub_po].AddAttack(false)) * kuroikisi_diffence_plus));
                }

                //被ダメ判定＆代理の盾
                if (MD.GetInt(DDT.UNIT, Base_Card.Type, 7) == 1)
                {
                    if (Tar_Card[tar_sub_po].Type != (int)EUnit.ヘビンセント && !baitoushi_hantei_tar)
                    {
                        Base_Damage = 0;
                    }
                    else
                    {
                        Base_HP = Base_Card.HP - Base_Damage;
                    }
                }

                // A confused target, including one confused just above, deals no counter damage.
                // Otherwise the damage is capped at the attacker's HP.
                if (Tar_Card[tar_sub_po].Status == CardInfo.UnitStatus.KONRAN)
                {
                    Base_Damage = 0;
                }
                else if (Base_Damage > Base_Card.HP)
                {
                    Base_Damage = Base_Card.HP;
                    Base_HP = 0;
                }
                else
                {
                    // Base_HP is recomputed from the card's HP on every call, so when several
                    // slots are attacked only the last call's counter damage remains.
                    Base_HP = Base_Card.HP - Base_Damage;
                }

                //エリア浸食判定
                bool essign_hantei = false;
                // Capture is reported only if this slot fell, the attacker lived, and every other
                // occupied slot already shows 0 HP. Because the check reads Tar_HP from earlier
                // calls, the order of calls decides which call returns true.
                if (Tar_HP[tar_sub_po] == 0 && Base_HP != 0)
                {
                    essign_hantei = true;
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (i != tar_sub_po && Tar_Po.Card[i].Type != ConstParam.UNIT_NO && Tar_HP[i] != 0)
                        {
                            essign_hantei = false;
                            break;
                        }
                    }
                }

                return essign_hantei;
            }
        }

        public static void BattleCalc(int seiryoku, CL8G.EnemyTurn.Order order, float rate_kansetu_bonus)
        {


            bool essign_hantei = false;

            DS_BattleCalc battle_calc = new DS_BattleCalc(order);

            bool isHP0 = false;

            // A bonus rate of 0 is treated as no bonus, so callers can pass 0 for a plain attack.
            if (rate_kansetu_bonus == 0)
            {
                rate_kansetu_bonus = 1f;
            }


            int resultDamage = 0;


            //==ベース計算
            //計算__装備クラス（石、矢）と反撃ダメージの設定
            battle_calc.Base_Seni_Damage = MD.GetInt(DDT.UNIT, battle_calc.Base_Card.Type, 13);
            // A SOGEKI attacker pays one less Seni than the cost in unit column 13. For example,
            // with cost 3 and Seni 5, the attacker is left with 3 instead of 2.
            if (battle_calc.Base_Card.Status == CardInfo.UnitStatus.SOGEKI)
            {
                battle_calc.Base_Seni_Damage--;
            }
            battle_calc.Base_Seni -= battle_calc.Base_Seni_Damage;

            //計算__ユニット存在判定＆計算
            bool isareachange_success = false;
            // An occupied target slot leads to combat. An empty slot goes straight to the first
            // empty-area pass, and the flags are set true no matter what that pass returns, while
            // IsAreaChange records whether the area was actually taken.
            if (battle_calc.Tar_Card[order.ToPoint2].Type != ConstParam.UNIT_NO)
            {
                battle_calc.IsUnitOn = true;
            }
            else
            {
                //エリアスロットに基本設定
                essign_hantei = true;
                isareachange_success = true;
                resultDamage = 1;
                battle_calc.CalcBattleFunc_NoUnitArea(false, false);
            }


            //==ユニットが存在した時の計算
            if (battle_calc.IsUnitOn)
            {
                bool iscalc_success = false;
                bool suuhai = false;
                // Extra damage applies only to player attackers whose unit column 21 is 2, and
                // only once the skill at index 2 has been learned.
                if (seiryoku == CL8G.PlayerSyozoku && MD.GetInt(DDT.UNIT, battle_calc.Base_Card.Type, 21) == 2 && GAMEDATA.Skill_UnitType_SkillGet[2] != 0)
                {
                    suuhai = true;
                }

                //軍隊攻撃！
                if (MD.GetInt(DDT.UNIT, battle_calc.Base_Card.Type, 20) == 1 || battle_calc.Base_Card.Status == CardInfo.UnitStatus.ISSEN)
                {
                    //軍隊攻撃！計算処理
                    isHP0 = true;

                    //軍隊攻撃用
                    bool[] essign_checked = new bool[2];
                    // The array has two entries, so this path requires POINT_PONUM to be 2, which
                    // the [0]||[1] test below also assumes.
                    for (int i = 0; i < essign_checked.Length; i++) essign_checked[i] = false;

                    //ヒットしない判定
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        // Each slot is attacked in turn, slot 0 first. Slot 0's call cannot report
                        // capture while slot 1 still lives, but slot 1's call sees slot 0's
                        // result.
                        essign_checked[i] = battle_calc.BattleCalc_CalcSupPointUnitBattle(i, order, seiryoku, rate_kansetu_bonus);
                    }

                    // Capture succeeds if either call reported that the whole point was cleared.
                    if (essign_checked[0] || essign_checked[1])
                    {
                        iscalc_success = true;
                    }
                }
                else if (suuhai)
                {
                    //数音計算の場合
                    float calc_bonus_rate = 0f;
                    // Skill levels 1 to 3 give a side-hit rate of 0.2, 0.5 or 1.0, and other
                    // values show a message box and leave 0. The slot that was not chosen is hit
                    // first at this rate, then the chosen slot at full rate. For example, ToPoint2
                    // 0 at level 2 hits slot 1 at 0.5 and then slot 0 at 1.0.
                    switch (GAMEDATA.Skill_UnitType_SkillGet[2])
                    {
                        case 1: calc_bonus_rate = 0.2f; break;
                        case 2: calc_bonus_rate = 0.5f; break;
                        case 3: calc_bonus_rate = 1f; break;
                        default: MessageBox.Show("魔術攻撃のボーナス量が異常です：BattleCalc()"); break;
                    }

                    //メイン計算
                    bool main_hantei;
                    bool support_hantei;
                    //計算
                    if (order.ToPoint2 == 0)
                    {
                        main_hantei = battle_calc.BattleCalc_CalcSupPointUnitBattle(1, order, seiryoku, calc_bonus_rate);
                        support_hantei = battle_calc.BattleCalc_CalcSupPointUnitBattle(0, order, seiryoku, 1f);
                    }
                    else
                    {
                        main_hantei = battle_calc.BattleCalc_CalcSupPointUnitBattle(0, order, seiryoku, calc_bonus_rate);
                        support_hantei = battle_calc.BattleCalc_CalcSupPointUnitBattle(1, order, seiryoku, 1f);
                    }

                    //判定
                    if (main_hantei || support_hantei)
                    {
                        // Only the chosen slot's call decides capture. It runs last, so it already
                        // sees the side hit's HP.
                        if (support_hantei)
                        {
                            iscalc_success = true;
                        }
                    }
                }
                else
                {
                    // A normal attack hits only the ordered slot, with the indirect-attack bonus.
                    iscalc_success = battle_calc.BattleCalc_CalcSupPointUnitBattle(order.ToPoint2, order, seiryoku, rate_kansetu_bonus);
                }



                //エリア移動判定
                if (iscalc_success)
                {
                    // After a won fight, a unit with column 14 of 6 or more moves in at once.
                    // Other units first run a trial pass and take the area only if they survive
                    // the entry cost. Base_Damage2 records that second cost.
                    if (MD.GetInt(DDT.UNIT, battle_calc.Base_Card.Type, 14) >= 6)
                    {
                        isareachange_success = true;
                        resultDamage = 1;
                        battle_calc.IsAreaChange = true;
                    }
                    else
                    {
                        //浸食判定
                        if (battle_calc.CalcBattleFunc_NoUnitArea(true, false))
                        {
                            isareachange_success = true;

                            //浸食計算
                            essign_hantei = true;
                            resultDamage = 1;
                            battle_calc.CalcBattleFunc_NoUnitArea(false, true);
                        }
                    }
                }
            }


            //防御力獲得
            int getdiffence_player = -1;
            // getdiffence_player is set only when a player-owned point lost the fight and
            // isareachange_success was set. Otherwise it stays -1.
            if (battle_calc.Tar_Po.Syozoku == CL8G.PlayerSyozoku)
            {
                if (isareachange_success)
                {
                    getdiffence_player = battle_calc.Tar_Po.PointNum;
                }
            }

            //最後の書き込み
            //前回リザルトを活性化したままだと動きにバグがうまれるため先にオフにしているのだ
            if (CL8G.E_Data.B_Result != null) CL8G.E_Data.B_Result.End();
            // resultDamage becomes 1 only on the paths that tried an area move. Only then does the
            // result carry the attacker's Break value, otherwise 0.
            if (resultDamage == 0)
            {
                CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(battle_calc.Diffence, 0, battle_calc.Tar_IsBattle,
                                                                        battle_calc.Tar_HP, battle_calc.Base_HP, battle_calc.Tar_Seni, battle_calc.Base_Seni,
                                                                        battle_calc.Tar_Damage, battle_calc.Base_Damage, battle_calc.Base_Damage2, -1,
                                                                        battle_calc.IsAreaChange, getdiffence_player, essign_hantei);
            }
            else
            {
                CL8G.E_Data.B_Result = new CL8G.EnemyTurn.AttackResult(battle_calc.Diffence, battle_calc.Base_Card.Break, battle_calc.Tar_IsBattle,
                                                                        battle_calc.Tar_HP, battle_calc.Base_HP, battle_calc.Tar_Seni, battle_calc.Base_Seni,
                                                                        battle_calc.Tar_Damage, battle_calc.Base_Damage, battle_calc.Base_Damage2, -1,
                                                                        battle_calc.IsAreaChange, getdiffence_player, essign_hantei);
            }

            //バッドカードチェック
            if (battle_calc.Base_Card.Status != CardInfo.UnitStatus.KONRAN && battle_calc.Base_Card.Status != CardInfo.UnitStatus.SYUNSOKU)
            {
                // After attacking, the attacker's status goes back to NORMAL and its marker is
                // removed, except for KONRAN, SYUNSOKU and KISSYUU. KISSYUU is cleared later in
                // BattleResultSet.
                if (battle_calc.Base_Card.Status != CardInfo.UnitStatus.KISSYUU)
                {
                    battle_calc.Base_Card.Status = CardInfo.UnitStatus.NORMAL;
                    CL7G.MojiController.DeleteMoji(order.BasePoint1, order.BasePoint2);
                }
            }
            // These status writes go straight to the live target cards before BattleResultSet
            // runs.
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {

                // A fallen target slot always loses its status.
                if (battle_calc.Tar_HP[i] == 0)
                {
                    battle_calc.Tar_Card[i].Status = CardInfo.UnitStatus.NORMAL;
                    CL7G.MojiController.DeleteMoji(order.ToPoint1, i);
                }
                else
                {
                    // A surviving target keeps KONRAN, SOGEKI, KYOUKOU and ISSEN. Any other status
                    // is reset only on the attacked slot, or on every slot after an army attack
                    // (isHP0).
                    if (battle_calc.Tar_Card[i].Status == CardInfo.UnitStatus.KONRAN) continue;
                    if (battle_calc.Tar_Card[i].Status == CardInfo.UnitStatus.SOGEKI) continue;
                    if (battle_calc.Tar_Card[i].Status == CardInfo.UnitStatus.KYOUKOU) continue;
                    if (battle_calc.Tar_Card[i].Status == CardInfo.UnitStatus.ISSEN) continue;
                    if (i == order.ToPoint2 || isHP0)
                    {
                        battle_calc.Tar_Card[i].Status = CardInfo.UnitStatus.NORMAL;
                        CL7G.MojiController.DeleteMoji(order.ToPoint1, i);
                    }
                }
            }
        }
        #endregion
        

        // エリアセットに必要な関数--------------------------------------

        #region
        public static List<bool> GetEnableMoveArea(MAINMODE m_mode, int base_po, int base_subpo)
        {
            // Outside GAMESTART, a SPY-type unit (column 15) that cannot attack is barred from
            // foreign points.
            bool isunitmove = false;
            if (m_mode != MAINMODE.GAMESTART)
            {
                //マップに設置できない技術力ユニットのチェック
                if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[base_po].Card[base_subpo].Type, 15) == (int)EUniqueUnitType.SPY)
                {
                    isunitmove = true;
                }
                if (GAMEDATA.P_Data[base_po].Card[base_subpo].IsAbleAttack(CL8G.PlayerSyozoku))
                {
                    isunitmove = false;
                }
            }

            // The result is a flat list with POINTNUM*POINT_PONUM entries, indexed point +
            // slot*POINTNUM. For example, point 7 slot 1 is at index 7 + POINTNUM.
            List<bool> result = new List<bool>();
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    result.Add(false);
                }
            }

            // Only the up to four neighbours in point columns 2 to 5 are checked, and -1 means no
            // neighbour.
            for (int i = 0; i < 4; i++)
            {
                int tar_po = MD.GetInt(DDT.POINT, base_po, 2 + i);

                if (tar_po != -1)
                {
                    for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                    {
                        // On the player's own neighbour points, only empty slots can be entered.
                        if (GAMEDATA.P_Data[tar_po].Syozoku == CL8G.PlayerSyozoku)
                        {
                            if (GAMEDATA.P_Data[tar_po].Card[s].Type == ConstParam.UNIT_NO)
                            {
                                result[tar_po + (s * ConstParam.POINTNUM)] = true;
                            }
                        }
                        else
                        {
                            // Without a selected slot (-1), foreign slots are never marked.
                            if (base_subpo == -1) continue;

                            // A KISSYUU unit may only target occupied foreign slots.
                            if (GAMEDATA.P_Data[base_po].Card[base_subpo].Status == CardInfo.UnitStatus.KISSYUU)
                            {
                                if (GAMEDATA.P_Data[tar_po].Card[s].Type != ConstParam.UNIT_NO)
                                {
                                    result[tar_po + (s * ConstParam.POINTNUM)] = true;
                                }
                            }
                            else
                            {
                                // Other units may enter any slot, empty or not, of a neighbour
                                // that is not an ally, unless the SPY rule above applies.
                                bool essigdoumei = false;

                                //同盟相手かどうか判定
                                for (int pl = 0; pl < CL8G.E_Data.DoumeiSeiryokuList.Count; pl++)
                                {
                                    if (CL8G.E_Data.DoumeiSeiryokuList[pl] == GAMEDATA.P_Data[tar_po].Syozoku)
                                    {
                                        essigdoumei = true;
                                    }
                                }

                                if (!essigdoumei && !isunitmove)
                                {
                                    result[tar_po + (s * ConstParam.POINTNUM)] = true;
                                }
                            }

                        }
                    }
                }
            }

            return result;
        }

        public static void CalcDoumeiForPlayer()
        {
            // The ally list is rebuilt from scratch each time, so factions that are no longer
            // adjacent drop out.
            CL8G.E_Data.DoumeiSeiryokuList.Clear();

            for (int i = 0; i < GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count; i++)
            {
                int p_num = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum[i];

                bool takakutyou_checked_first = false;

                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    // A player point holding a MAP-type unit (column 15) makes every adjacent
                    // faction an ally. The player and the independent faction are excluded, and
                    // each faction is added only once.
                    if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[p_num].Card[s].Type, 15) == (int)EUniqueUnitType.MAP)
                    {
                        takakutyou_checked_first = true;
                    }
                }

                if (takakutyou_checked_first)
                {
                    for (int wakunum = 0; wakunum < 4; wakunum++)
                    {

                        int tar_po = MD.GetInt(DDT.POINT, p_num, 2 + wakunum);

                        if (tar_po != -1)
                        {
                            if (GAMEDATA.P_Data[tar_po].Syozoku != CL8G.PlayerSyozoku && GAMEDATA.P_Data[tar_po].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                            {
                                bool essign_player = true;

                                for (int pl = 0; pl < CL8G.E_Data.DoumeiSeiryokuList.Count; pl++)
                                {
                                    if (CL8G.E_Data.DoumeiSeiryokuList[pl] == GAMEDATA.P_Data[tar_po].Syozoku)
                                    {
                                        essign_player = false;
                                        break;
                                    }
                                }

                                if (essign_player)
                                {
                                    CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[tar_po].Syozoku);
                                }
                            }
                        }
                    }
                }


                // A neighbour that holds a MAP-type unit itself also makes its own faction an
                // ally. This second check does not exclude the independent faction.
                for (int u = 0; u < 4; u++)
                {
                    int tar_po_no_wakucheck = MD.GetInt(DDT.POINT, p_num, 2 + u);

                    if (tar_po_no_wakucheck != -1)
                    {
                        bool essignchange = true;
                        if (GAMEDATA.P_Data[tar_po_no_wakucheck].Syozoku != CL8G.PlayerSyozoku)
                        {
                            // The flag is reused here for the neighbour's own slots.
                            takakutyou_checked_first = false;

                            for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                            {
                                if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[tar_po_no_wakucheck].Card[s].Type, 15) == (int)EUniqueUnitType.MAP)
                                {
                                    takakutyou_checked_first = true;
                                }
                            }

                            if (takakutyou_checked_first)
                            {
                                for (int pl = 0; pl < CL8G.E_Data.DoumeiSeiryokuList.Count; pl++)
                                {
                                    if (CL8G.E_Data.DoumeiSeiryokuList[pl] == GAMEDATA.P_Data[tar_po_no_wakucheck].Syozoku)
                                    {
                                        essignchange = false;
                                        break;
                                    }
                                }
                                if (essignchange)
                                {
                                    CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[tar_po_no_wakucheck].Syozoku);
                                }
                            }
                        }
                    }
                }
            }
        }

        //ゲームクリア判定を出力する
        public static int CalcGameClear()
        {
            // The checks run in order: 30 or more points returns the player's faction index, the
            // turn limit returns -2, no points returns -3, and otherwise -1 means the game goes
            // on. A player who reaches 30 points on the last turn still wins.
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count >= 30)
            {
                //ゲームクリア
                return CL8G.PlayerSyozoku;
            }
            if (GAMEDATA.Turn >= ConstParam.TURN_RIMIT)
            {
                //ゲームオーバー
                return -2;
            }
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count == 0)
            {
                //ゲームオーバー2
                return -3;
            }
            return -1;
        }
        #endregion

        // 戦闘処理系の関数--------------------------------------

        #region
        //戦闘処理のBattleEndに行われているセットを行う
        public static void BattleResultSet(int seiryoku, int ordernum, PointData base_po, int base_subpo, PointData to_po, int to_subpo, bool iswait, bool isbonus_attack)
        {
            //攻撃範囲を表示
            base_po.IsAttackArea = true;
            // iswait chooses whether the target point needs the area-clear sound and whether
            // damage effects play at the end. Without it, both attack-frame timers are zeroed and
            // the method returns early.
            base_po.WaitTimer_ForAttackWaku = 0.75f;

            if (iswait)
            {
                to_po.IsNeedAreaClearSound = true;
            }
            else
            {
                to_po.IsNeedAreaClearSound = false;
            }

            //残り迎撃を計算
            if (!isbonus_attack) base_po.Card[base_subpo].Seni -= MD.GetInt(DDT.UNIT, base_po.Card[base_subpo].Type, 13);
            // The Seni cost is deducted first only for this check. If less than one more move's
            // cost remains, the card ends its turn and loses KISSYUU. For example, with Seni 5 and
            // cost 3, 2 is left, which is below 3.
            if (base_po.Card[base_subpo].Seni < MD.GetInt(DDT.UNIT, base_po.Card[base_subpo].Type, 13))
            {
                base_po.Card[base_subpo].IsTurnEnd = true; //迎撃不能になったら行動不能になる
                if (base_po.Card[base_subpo].Status == CardInfo.UnitStatus.KISSYUU)
                {
                    base_po.Card[base_subpo].Status = CardInfo.UnitStatus.NORMAL;
                    CL7G.MojiController.DeleteMoji(base_po.PointNum, base_subpo);
                }
            }

            // Seni and HP are then overwritten from the result of BattleCalc, which already
            // counted the cost, so the deduction above is not applied twice.
            if (!isbonus_attack) base_po.Card[base_subpo].Seni = CL8G.E_Data.B_Result.BaseArea_CardSeni;
            base_po.Card[base_subpo].HP = CL8G.E_Data.B_Result.BaseArea_CardHP;

            //レベル判定
            base_po.Card[base_subpo].LevelCheckAndReset(seiryoku);

            //ユニット削除判定
            if (base_po.Card[base_subpo].Type != ConstParam.UNIT_NO && base_po.Card[base_subpo].HP == 0)
            {
                // A fallen attacker gives Reika to the defending faction before its card is
                // emptied in battle mode.
                AddReikaAfterBattle(base_po.Card[base_subpo], to_po.Card[to_subpo], seiryoku, to_po.Syozoku);
                base_po.Card[base_subpo].ToNoUnit(base_po.Syozoku, true); //戦闘時専用の削除
                CL7G.MojiController.DeleteMoji(base_po.PointNum, base_subpo);
            }

            // Only slots marked as attacked in the result are updated. Each fallen defender gives
            // Reika to the attacker's faction and is emptied.
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                if (CL8G.E_Data.B_Result.TarIsBattle[i])
                {
                    //相手のHPと迎撃
                    to_po.Card[i].HP = CL8G.E_Data.B_Result.ToArea_CardHP[i];
                    to_po.Card[i].LevelCheckAndReset(to_po.Syozoku); //レベル判定

                    to_po.Card[i].Seni = CL8G.E_Data.B_Result.ToArea_CardSeni[i];

                    //ユニット削除判定
                    if (to_po.Card[i].Type != ConstParam.UNIT_NO && to_po.Card[i].HP == 0)
                    {
                        AddReikaAfterBattle(to_po.Card[i], base_po.Card[base_subpo], to_po.Syozoku, seiryoku);
                        to_po.Card[i].ToNoUnit(to_po.Syozoku, true); //戦闘時専用の削除
                        to_po.Card[i].Status = CardInfo.UnitStatus.NORMAL;
                        CL7G.MojiController.DeleteMoji(to_po.PointNum, i);
                    }
                }
            }

            if (CL8G.E_Data.B_Result.IsAreaChange)
            {
                // The defeat is recorded here, before the point leaves its old faction's list.
                // That is why Count == 1 means the player took the faction's last point.
                // Independent points never count.
                if (seiryoku == CL8G.PlayerSyozoku && GAMEDATA.S_Data[to_po.Syozoku].PointNum.Count == 1 && to_po.Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                {
                    CL8G.SeiryokuGekiha.Add(to_po.Syozoku);
                    CL8G.SeiryokuGekiha_PlayNum.Add(GAMEDATA.AllGame_NumPlay);
                    CL7G.SGet_Interface.SetSkillGetMessage(true, to_po.Syozoku);
                    CL7M.SkillGetSound.Play();
                }

                // Point column 23 holds a clear-town id, and -1 means none. Each id is recorded
                // once, only for the player, with the current play count.
                int hanteiisclear = MD.GetInt(DDT.POINT, to_po.PointNum, 23);
                bool essign_clearmati = true;
                if (seiryoku == CL8G.PlayerSyozoku && hanteiisclear != -1)
                {
                    for (int e = 0; e < CL8G.ClearMatiNum.Count; e++)
                    {
                        if (CL8G.ClearMatiNum[e] == hanteiisclear)
                        {
                            essign_clearmati = false;
                            break;
                        }
                    }

                    if (essign_clearmati)
                    {
                        CL8G.ClearMatiNum.Add(hanteiisclear);
                        CL8G.ClearMatiNum_PlayNum.Add(GAMEDATA.AllGame_NumPlay);
                        CL7G.SGet_Interface.SetSkillGetMessage(false, hanteiisclear);
                        CL7M.SkillGetSound.Play();
                    }
                }


                // The point moves from the loser's list to the winner's list, and the point's own
                // Syozoku is updated below so both views agree.
                GAMEDATA.S_Data[to_po.Syozoku].PointNum.Remove(to_po.PointNum);
                GAMEDATA.S_Data[seiryoku].PointNum.Add(to_po.PointNum);

                CL7G.MojiController.DeleteMoji(base_po.PointNum, base_subpo);
                CL7G.MojiController.DeleteMoji(to_po.PointNum, 0);
                CL7G.MojiController.DeleteMoji(to_po.PointNum, 1);

                to_po.Syozoku = seiryoku;
                // The attacker's card is copied into the captured slot and then removed from its
                // source at the end. The Before fields and 0.75 timers on both points drive the
                // move display.
                to_po.Card[to_subpo].SetData(base_po.Card[base_subpo], false, to_po.Syozoku);

                //浸食された場所にユニットが居たらオートで移動させる
                to_po.WaitTimer_SubPo = to_subpo;
                to_po.WaitTimer[to_subpo] = 0.75f;
                to_po.BeforeCardType = ConstParam.UNIT_NO;
                to_po.BeforeSeni = 0;

                //浸食した場所からアーチを消す
                base_po.WaitTimer_SubPo = base_subpo;
                base_po.WaitTimer[base_subpo] = 0.75f;
                base_po.BeforeHP = to_po.Card[to_subpo].HP;
                base_po.BeforeSeni = to_po.Card[to_subpo].Seni;
                base_po.BeforeCardType = to_po.Card[to_subpo].Type;
                base_po.Card[base_subpo].ToNoUnit(base_po.Syozoku, false);
            }
            else if (GAMEDATA.P_Data[base_po.PointNum].Card[base_subpo].Status == CardInfo.UnitStatus.KISSYUU)
            {
                GAMEDATA.P_Data[base_po.PointNum].Card[base_subpo].Status = CardInfo.UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(base_po.PointNum, base_subpo);
            }

            if (!iswait)
            {
                base_po.WaitTimer_ForAttackWaku = 0f;
                to_po.WaitTimer_ForAttackWaku = 0f;
                return;
            }

            //ダメージ（基本）
            if (!CL8G.E_Data.B_Result.IsKyoten_Damage)
            {
                // With IsKyoten_Damage set, the attacker's first damage is always shown with the
                // last argument true, whether or not there is a second damage.
                base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage, false, false);
            }
            else
            {
                if (CL8G.E_Data.B_Result.BaseArea_CardDamage2 <= 0)
                {
                    base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage, false, true);
                }
                else  //二重ダメージのとき基本ダメージエフェクトをオンにする
                {
                    base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage, false, true);
                }
            }
            // The second damage is shown as well. The third argument is true only when a first
            // damage was also shown.
            if (CL8G.E_Data.B_Result.BaseArea_CardDamage2 > 0)
            {
                if (CL8G.E_Data.B_Result.BaseArea_CardDamage == 0)
                {
                    base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage2, false, true);
                }
                else
                {
                    base_po.Effect[base_subpo].SetData(-1, CL8G.E_Data.B_Result.BaseArea_CardDamage2, true, true);
                }
            }

            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                if (CL8G.E_Data.B_Result.TarIsBattle[i])
                {
                    to_po.Effect[i].SetData(-1, CL8G.E_Data.B_Result.ToArea_CardDamage[i], false, false);
                    // The extra attack effect on the target plays only when a faction other than
                    // the player attacked.
                    if (seiryoku != CL8G.PlayerSyozoku)
                    {
                        to_po.Effect[i].SetAttackEffect();
                    }
                }
            }
        }

        //ユニット削除
        public static void UnitRemove(int seiryoku, int p_num, int p_subnum)
        {
            // The marker is removed before the card is emptied in battle mode.
            CL7G.MojiController.DeleteMoji(p_num, p_subnum);
            GAMEDATA.P_Data[p_num].Card[p_subnum].ToNoUnit(seiryoku, true);
        }

        public static void AddReikaAfterBattle(CardInfo hp0_unit, CardInfo winunit, int hp0_seiryoku, int win_seiryoku)
        {
            // The base gain is 1, or 0.2 for unit type 27. A SPY gives 0.4 and a column-15 value
            // of 5 gives 2.2, and both of these override the type-27 value. The Reika_Get_Up skill
            // doubles the player's gain, so a SPY gives 0.8.
            float add_reika = 1f;
            if (hp0_unit.Type == 27) add_reika = 0.2f;
            if (MD.GetInt(DDT.UNIT, hp0_unit.Type, 15) == (int)EUniqueUnitType.SPY) add_reika = 0.4f;
            else if (MD.GetInt(DDT.UNIT, hp0_unit.Type, 15) == 5) add_reika = 2.2f;

            //プレイヤースキルチェック
            if (win_seiryoku == CL8G.PlayerSyozoku)
            {
                if (GAMEDATA.Reika_Get_Up >= 1)
                {
                    add_reika *= 2f;
                }
            }

            //レア増加
            GAMEDATA.S_Data[win_seiryoku].Reika += add_reika;
        }


        //プレイヤーターンで移動処理をしているので、あらかじめプレイヤーターンのターンエンドフラグをセット
        public static void MoveSet(int from_ponum, int from_sub, int to_ponum, int to_sub)
        {
            // The moved card takes on the source point's faction and then pays the move cost from
            // unit column 13. It ends its turn if it can no longer pay another move, and the
            // source slot is emptied.
            GAMEDATA.P_Data[to_ponum].Card[to_sub].SetData(GAMEDATA.P_Data[from_ponum].Card[from_sub], false, GAMEDATA.P_Data[from_ponum].Syozoku);
            GAMEDATA.P_Data[to_ponum].Card[to_sub].Seni -= MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[to_ponum].Card[to_sub].Type, 13);
            if (GAMEDATA.P_Data[to_ponum].Card[to_sub].Seni < MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[to_ponum].Card[to_sub].Type, 13))
            {
                GAMEDATA.P_Data[to_ponum].Card[to_sub].IsTurnEnd = true;
            }
            GAMEDATA.P_Data[from_ponum].Card[from_sub].ToNoUnit(GAMEDATA.P_Data[to_ponum].Syozoku, false);
        }
        #endregion

        //手札を補充する関数--------------------------------------

        public static void CalcSyuunyuu(int s_num)
        {
            float hanteinum = 1f;
            // On difficulty 0, AI factions gain only (10-3)/10 = 0.7 of each amount.
            if (CL8G.GameLevel == 0 && s_num != CL8G.PlayerSyozoku) hanteinum = (float)(10 - 3) / 10;
            CardInfo[] cards = GAMEDATA.S_Data[s_num].C_Data;
            for (int i = 0; i < cards.Length; i++)
            {
                // Only cards whose UnitLevel_CardList is not 0 gain Time, and cards at level 0
                // stay unchanged.
                if (cards[i].UnitLevel_CardList != 0)
                {
                    int unittype = MD.GetInt(DDT.UNIT, cards[i].Type, 19);
                    // The checks run in order: MAP type gives 4, column 19 value 1 gives 30,
                    // values 2 or 3 give 20. SOLDIER, ビロワ and all other cards give 15, 18 and 12
                    // plus Hosei. For example, an AI SOLDIER with Hosei 3 at difficulty 0 gets
                    // (int)(18*0.7) = 12, and a MAP card gets (int)2.8 = 2.
                    if (MD.GetInt(DDT.UNIT, cards[i].Type, 15) == (int)EUniqueUnitType.MAP)
                    {
                        cards[i].Time += (int)(4 * hanteinum);
                    }
                    else if (unittype == 1)
                    {
                        cards[i].Time += (int)(30f * hanteinum);
                    }
                    else if (unittype == 2 || unittype == 3)
                    {
                        cards[i].Time += (int)(20f * hanteinum);
                    }
                    else if (MD.GetInt(DDT.UNIT, cards[i].Type, 15) == (int)EUniqueUnitType.SOLDIER)
                    {
                        cards[i].Time += (int)((15 + cards[i].Hosei) * hanteinum);
                        // The player's skill bonus adds 7.5 per level, truncated, and is not
                        // scaled by the difficulty factor.
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[0] != 0)
                        {
                            cards[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[0]);
                        }
                    }
                    else if (cards[i].Type == (int)EUnit.ビロワ)
                    {
                        cards[i].Time += (int)((18 + cards[i].Hosei) * hanteinum);
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[1] != 0)
                        {
                            cards[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[1]);
                        }
                    }
                    else
                    {
                        cards[i].Time += (int)((12 + cards[i].Hosei) * hanteinum);
                        if (s_num == CL8G.PlayerSyozoku && GAMEDATA.Skill_Jyunbi_Up_Bonus[1] != 0)
                        {
                            cards[i].Time += (int)(7.5f * GAMEDATA.Skill_Jyunbi_Up_Bonus[1]);
                        }
                    }
                    // Time is capped at 100 after every gain.
                    if (cards[i].Time > 100)
                    {
                        cards[i].Time = 100;
                    }
                }
            }
        }

        public static void SetUnitSeniAtTurnEnd(int s_num)
        {
            SeiryokuData sd = GAMEDATA.S_Data[s_num];

            for (int idx = 0; idx < sd.PointNum.Count; idx++)
            {
                int p = sd.PointNum[idx];
                // A point listed for the faction is skipped unless it is still owned by that
                // faction.
                if (GAMEDATA.P_Data[p].Syozoku == s_num)
                {
                    for (int c = 0; c < ConstParam.POINT_PONUM; c++)
                    {
                        int u_kinou = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[p].Card[c].Type, 19);

                        // A slot whose unit column 19 is 1 or 3 helps the other slot of the same
                        // point (slot 1 for slot 0, otherwise slot 0), and only if that slot is
                        // occupied.
                        if (u_kinou == 1 || u_kinou == 3)
                        {
                            int arch_num = 0;
                            if (c == 0) arch_num = 1;

                            if (GAMEDATA.P_Data[p].Card[arch_num].Type != ConstParam.UNIT_NO)
                            {
                                switch (u_kinou)
                                {
                                    case 1:
                                        {
                                            // Value 1 adds 2 Seni to the partner, capped at
                                            // Seni_Max. For the player it also marks the effect on
                                            // both slots.
                                            GAMEDATA.P_Data[p].Card[arch_num].Seni += 2;
                                            if (GAMEDATA.P_Data[p].Card[arch_num].Seni >= GAMEDATA.P_Data[p].Card[arch_num].Seni_Max)
                                            {
                                                GAMEDATA.P_Data[p].Card[arch_num].Seni = GAMEDATA.P_Data[p].Card[arch_num].Seni_Max;
                                            }

                                            if (s_num == CL8G.PlayerSyozoku)
                                            {
                                                GAMEDATA.P_Data[p].Effect[arch_num].SetNaiseiKoukaData(0);
                                                GAMEDATA.P_Data[p].Effect[c].IsNaiseiKoukaBase = true;
                                            }
                                        }
                                        break;
                                    case 5:
                                        {
                                            GAMEDATA.P_Data[p].Card[arch_num].Seni += 1;
                                            if (GAMEDATA.P_Data[p].Card[arch_num].Seni >= GAMEDATA.P_Data[p].Card[arch_num].Seni_Max)
                                            {
                                                GAMEDATA.P_Data[p].Card[arch_num].Seni = GAMEDATA.P_Data[p].Card[arch_num].Seni_Max;
                                            }

                                            if (s_num == CL8G.PlayerSyozoku)
                                            {
                                                GAMEDATA.P_Data[p].Effect[arch_num].SetNaiseiKoukaData(0);
                                                GAMEDATA.P_Data[p].Effect[c].IsNaiseiKoukaBase = true;
                                            }
                                        }
                                        break;
                                    case 3:
                                        {
                                            // Value 3 adds 10 Time to the partner's deck card,
                                            // capped at 100. Units with no deck card have a
                                            // negative index and are skipped.
                                            int arrnum = GAMEDATA.P_Data[p].Card[arch_num].BaseCardListNum;
                                            if (arrnum < 0) break; //カードのないユニット（召喚・影）
                                            GAMEDATA.S_Data[s_num].C_Data[arrnum].Time += 10;
                                            if (GAMEDATA.S_Data[s_num].C_Data[arrnum].Time > 100)
                                            {
                                                GAMEDATA.S_Data[s_num].C_Data[arrnum].Time = 100;
                                            }
                                        }
                                        break;

                                    default:
                                        MessageBox.Show("判定エラーです:SetUnitSeniAtTurnEnd():" + u_kinou);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public static void NaiseiUnitCalc(int s_num, int po_num, int sub_num, float get_estimage_gijyutuget)
        {

            float Gijyuturate = 0f;
            int anotherWakusoubi = 0;
            // The partner slot is the other of the two slots, as in SetUnitSeniAtTurnEnd.
            if (sub_num == 0) anotherWakusoubi = 1;
            PointData pdata = GAMEDATA.P_Data[po_num];

            if (pdata.Card[sub_num].Type != ConstParam.UNIT_NO)
            {
                // value grows 0.35 per level from 0.75 and is used only by type 5. For example,
                // level 2 gives 1.45, so Hatten_ForExpCalc gains (int)11.6 = 11.
                float value = 1f * (0.75f + 0.35f * pdata.Card[sub_num].UnitLevel_Setted);

                switch (MD.GetInt(DDT.UNIT, pdata.Card[sub_num].Type, 19))
                {
                    case 2:
                        Gijyuturate = 1;
                        if (Gijyuturate < 1f) Gijyuturate = 1f;

                        // Type 2 sets the point's Gijyutu_ForCalc to 1. NaiseiResultSet adds it
                        // and then resets it, so this method must run before that one in the same
                        // turn.
                        GAMEDATA.P_Data[po_num].Gijyutu_ForCalc = Gijyuturate;

                        //迎撃判定
                        int syuruikate = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Type, 15);
                        // Each boost below reaches the partner only when it is a SOLDIER, MIXGENE
                        // or DANMUKI unit (column 15).
                        if (syuruikate == (int)EUniqueUnitType.SOLDIER || syuruikate == (int)EUniqueUnitType.MIXGENE || syuruikate == (int)EUniqueUnitType.DANMUKI)
                        {
                            //軍部対策で判定を入れてある

                            GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni += 2;
                            if (GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni > GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni_Max)
                            {
                                GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni = GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni_Max;
                            }

                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[anotherWakusoubi].SetNaiseiKoukaData(0);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;
                    case 3:

                        //迎撃判定
                        int syuruikate2 = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Type, 15);
                        if ((syuruikate2 == (int)EUniqueUnitType.SOLDIER || syuruikate2 == (int)EUniqueUnitType.MIXGENE || syuruikate2 == (int)EUniqueUnitType.DANMUKI)
                            && GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].BaseCardListNum >= 0)
                        {
                            CardInfo another_card = GAMEDATA.S_Data[s_num].C_Data[GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].BaseCardListNum];
                            // Type 3 adds 16 Time to the partner's deck card and type 4 adds 6,
                            // both capped at 100. A partner without a deck card is skipped.
                            another_card.Time += 16;

                            if (another_card.Time > 100)
                            {
                                another_card.Time = 100;
                            }

                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[anotherWakusoubi].SetNaiseiKoukaData(1);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;
                    case 4:

                        //迎撃判定
                        int syuruikate3 = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Type, 15);
                        if ((syuruikate3 == (int)EUniqueUnitType.SOLDIER || syuruikate3 == (int)EUniqueUnitType.MIXGENE || syuruikate3 == (int)EUniqueUnitType.DANMUKI)
                            && GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].BaseCardListNum >= 0)
                        {
                            CardInfo another_card = GAMEDATA.S_Data[s_num].C_Data[GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].BaseCardListNum];
                            another_card.Time += 6;

                            if (another_card.Time > 100)
                            {
                                another_card.Time = 100;
                            }

                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[anotherWakusoubi].SetNaiseiKoukaData(1);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;

                    case 5:
                        GAMEDATA.P_Data[po_num].Hatten_ForExpCalc += (int)(8f * value);
                        //迎撃判定
                        int syuruikate5 = MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Type, 15);
                        if (syuruikate5 == (int)EUniqueUnitType.SOLDIER || syuruikate5 == (int)EUniqueUnitType.MIXGENE || syuruikate5 == (int)EUniqueUnitType.DANMUKI)
                        {
                            // Type 5 adds 1 Seni to the partner, capped at Seni_Max. Types other
                            // than 2 to 5 do nothing.
                            GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni += 1;
                            if (GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni > GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni_Max)
                            {
                                GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni = GAMEDATA.P_Data[po_num].Card[anotherWakusoubi].Seni_Max;
                            }

                            if (s_num == CL8G.PlayerSyozoku)
                            {
                                GAMEDATA.P_Data[po_num].Effect[anotherWakusoubi].SetNaiseiKoukaData(0);
                                GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                            }
                        }
                        break;
                }
            }
        }

        //ターン終了時
        public static void NaiseiResultSet(int s_num, int po_num)
        {
            float game_level_rate = 1f;

            //ユニットの技術力獲得を行う
            if (s_num != CL8G.PlayerSyozoku)
            {
                // AI factions scale their tech gain by difficulty: 0.5, 1, 1.9 or 3. An unknown
                // difficulty shows a message box and keeps 1.
                switch (CL8G.GameLevel)
                {
                    case 0:
                        game_level_rate = 0.5f;
                        break;
                    case 1:
                        game_level_rate = 1f;
                        break;
                    case 2:
                        game_level_rate = 1.9f;
                        break;
                    case 3:
                        game_level_rate = 3f;
                        break;
                    default:
                        MessageBox.Show("設定されていないゲーム難度です");
                        break;
                }
            }


            if (s_num == CL8G.PlayerSyozoku)
            {
                if (GAMEDATA.Skill_Get_Gijyutu_Rate != 0)
                {
                    // For the player, a learned tech-rate skill replaces the rate of 1.
                    game_level_rate = GAMEDATA.Skill_Get_Gijyutu_Rate;
                }
            }


            PointData pdata = GAMEDATA.P_Data[po_num];

            if (s_num == CL8G.PlayerSyozoku)
            {
                // Each point yields (0.3×defence + 0.5)×rate, plus Gijyutu_ForCalc×rate. For
                // example, defence 3 at rate 1.9 gives 2.66, and with Gijyutu_ForCalc 1 the total
                // is 4.56. Only the first part is also added to the player's GijyutuUp_Point.
                CL8G.E_Data.GijyutuUp_Point += (0.3f * pdata.Diffence + 0.5f) * game_level_rate;
            }

            GAMEDATA.S_Data[s_num].Gijyutu += (0.3f * pdata.Diffence + 0.5f) * game_level_rate;
            GAMEDATA.S_Data[s_num].Gijyutu += pdata.Gijyutu_ForCalc * game_level_rate;

            pdata.Gijyutu_ForCalc = 0f; //もう使わないからゼロにリセット

            // Faction tech is capped at 999.
            if (GAMEDATA.S_Data[s_num].Gijyutu > 999f)
            {
                GAMEDATA.S_Data[s_num].Gijyutu = 999f;
            }
        }

        public static float CalcGetGijyutu(int s_num)
        {
            float ans = 0f;

            //リストから取得したマスを調べる化
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // All points are scanned rather than the faction's list, and each owned point adds
                // 0.3 of its Hatten plus 0.1. For example, Hatten 10 and 0 give 3.1 + 0.1 = 3.2.
                if (GAMEDATA.P_Data[i].Syozoku == s_num)
                {
                    ans += (GAMEDATA.P_Data[i].Hatten * 0.3f) + (0.1f);
                }
            }

            return ans;
        }
        #region

        private static List<int> SetOkUnitTyuusyutu(int s_num, bool isbattle)
        {
            List<int> set_ok_unit = new List<int>();
            // Every unit type below UNIT_NO whose required tech (column 2) is at most the
            // faction's Gijyutu is listed. Types with column 19 of -1 go into the battle list and
            // all other types into the non-battle list.
            for (int unitnum = 0; unitnum < ConstParam.UNIT_NO; unitnum++)
            {

                if (MD.GetInt(DDT.UNIT, unitnum, 2) <= GAMEDATA.S_Data[s_num].Gijyutu)
                {
                    int newunit = MD.GetInt(DDT.UNIT, unitnum, 19);

                    if (newunit == -1)
                    {
                        if (isbattle)
                        {
                            set_ok_unit.Add(unitnum);
                        }
                    }
                    else
                    {
                        if (!isbattle)
                        {
                            set_ok_unit.Add(unitnum);
                        }
                    }
                }
            }
            return set_ok_unit;
        }

        private static int IsNewUnit(int s_num)
        {
            // The same value 3 is returned for every faction.
            return 3;
        }

        private static int SearchLowLevelCard(int s_num, int isbattle, int gijyutu)//１か２か
        {
            CardInfo[] p_card = GAMEDATA.S_Data[s_num].C_Data;
            int minLevel = 10000;

            List<int> cardsyurui = new List<int>();
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                // This collects every card at the lowest list level among cards with Gijyutu at
                // most gijyutu, and a lower level starts the list again. If no card qualifies, the
                // list is empty and indexing it throws.
                if (p_card[i].UnitLevel_CardList < minLevel && p_card[i].Gijyutu <= gijyutu)
                {
                    cardsyurui.Clear();
                    cardsyurui.Add(i);
                    minLevel = p_card[i].UnitLevel_CardList;
                }
                else if (p_card[i].UnitLevel_CardList == minLevel)
                {
                    if (p_card[i].Gijyutu <= gijyutu)
                    {
                        cardsyurui.Add(i);
                    }
                }
            }
            return cardsyurui[CobjFunc.GetRandomNum(0, cardsyurui.Count)];
        }

        private static int ChoiseSetCard(int s_num, int isbattle, List<int> card, int gijyutu)
        {
            int ans = ConstParam.UNIT_NO;
            List<int> setokunit = new List<int>();
            // The deck's ratio steers the pick. Below 0.3, only unit types with column 1 equal to
            // 1 are chosen. Above 0.7, only those with 0. Between these, any offered type.
            float syukeirate = KihonCardRate(s_num, isbattle);

            if (isbattle == 0)//迎撃
            {
                int cardnum = ConstParam.UNIT_NO;
                if (syukeirate < 0.3f)
                {
                    //技術ユニット
                    for (int i = 0; i < card.Count; i++)
                    {
                        cardnum = card[i];
                        if (MD.GetInt(DDT.UNIT, cardnum, 1) == 1)
                        {
                            setokunit.Add(card[i]);
                        }
                    }
                }
                else if (syukeirate > 0.7f)
                {
                    //迎撃帰納ユニット
                    for (int i = 0; i < card.Count; i++)
                    {
                        cardnum = card[i];
                        if (MD.GetInt(DDT.UNIT, cardnum, 1) == 0)
                        {
                            setokunit.Add(card[i]);
                        }
                    }
                }
                else
                {
                    // setokunit refers to the caller's own list here, not a copy.
                    setokunit = card;
                }
            }
            else//戦闘
            {
                //基本ユニット
                int cardnum = ConstParam.UNIT_NO;
                if (syukeirate < 0.3f)
                {
                    //技術ユニット
                    for (int i = 0; i < card.Count; i++)
                    {
                        cardnum = card[i];
                        if (MD.GetInt(DDT.UNIT, cardnum, 1) == 1)
                        {
                            setokunit.Add(card[i]);
                        }
                    }
                }
                else if (syukeirate > 0.7f)
                {
                    //迎撃帰納ユニット
                    for (int i = 0; i < card.Count; i++)
                    {
                        cardnum = card[i];
                        if (MD.GetInt(DDT.UNIT, cardnum, 1) == 0)
                        {
                            setokunit.Add(card[i]);
                        }
                    }
                }
                else
                {
                    setokunit = card;
                }
            }

            // When no offered type fits the filter, UNIT_NO means no card is chosen.
            if (setokunit.Count == 0)
            {
                return ConstParam.UNIT_NO;
            }
            else
            {
                ans = setokunit[CobjFunc.GetRandomNum(0, setokunit.Count)];
                return ans;
            }
        }

        private static float KihonCardRate(int s_num, int isbattle)
        {
            int cardnum = 0;
            int syukeicount = 0;

            CardInfo[] p_card = GAMEDATA.S_Data[s_num].C_Data;

            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                int syurui = p_card[i].Type;
                if (syurui != ConstParam.UNIT_NO)
                {
                    // This counts the non-empty deck cards and those whose unit column 1 is 1. The
                    // count is the same for both isbattle values.
                    cardnum++;

                    if (isbattle == 0)
                    {
                        if (MD.GetInt(DDT.UNIT, syurui, 1) == 1)
                        {
                            syukeicount++;
                        }
                    }
                    else
                    {
                        if (MD.GetInt(DDT.UNIT, syurui, 1) == 1)
                        {
                            syukeicount++;
                        }
                    }
                }
            }

            // With CARD_MAX/3 (integer division) or fewer cards, the neutral value 0.5 is
            // returned, which also avoids dividing by zero. For example, 10 cards with 2 flagged
            // give 0.2, so ChoiseSetCard picks flagged types.
            if (cardnum <= ConstParam.CARD_MAX / 3)
            {
                return 0.5f;
            }
            else
            {
                return (float)syukeicount / cardnum;
            }
        }
        #endregion

        //=====調査ふりかえり関連=====

        //基地中心取得
        public static Point GetSeiryokuCenter(int s_num)
        {
            // The result is the integer average of point-table columns 0 and 1 over the faction's
            // points. For example, (100,40) and (201,60) give (150,50). A faction with no points
            // makes the integer division throw.
            Point ret_po = Point.Empty;

            for (int i = 0; i < GAMEDATA.S_Data[s_num].PointNum.Count; i++)
            {
                ret_po.X += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[i], 0);
                ret_po.Y += MD.GetInt(DDT.POINT, GAMEDATA.S_Data[s_num].PointNum[i], 1);
            }
            ret_po.X /= GAMEDATA.S_Data[s_num].PointNum.Count;
            ret_po.Y /= GAMEDATA.S_Data[s_num].PointNum.Count;

            return ret_po;
        }

        public class CurSelectDataResult
        {
            /// <summary>
            /// CursoledCard is the card-list cell under the cursor. X_CurCard and Y_CurCard give
            /// the screen position of the last cell or map slot hit. -1 means no hit in all index
            /// fields.
            /// </summary>
            public int CursoledCard;
            public int X_CurCard;
            public int Y_CurCard;

            /// <summary>
            /// Base_Po and Base_SubPo give the selectable player unit. The IncludeEnemy pair gives
            /// the unit strictly under the cursor, whatever its owner.
            /// </summary>
            public int Base_Po;
            public int Base_SubPo;
            public int Base_Po_IncludeEnemy;
            public int Base_SubPo_IncludeEnemy;

            /// <summary>
            /// Tar_Po and Tar_SubPo give the target slot. Tar_IsRinsetu tells whether it neighbours
            /// CL8G.CurSelectPoint1.
            /// </summary>
            public bool Tar_IsRinsetu;
            public int Tar_Po;
            public int Tar_SubPo;

            public bool IsPlayer;
            public bool IsOn_CardList;

            public CurSelectDataResult()
            {
                // The constructor shares Reset, so a new object and a reused one start in the same
                // state.
                this.Reset();
            }

            public void Reset()
            {
                this.CursoledCard = -1;
                this.X_CurCard = -1;
                this.Y_CurCard = -1;
                this.Base_Po = -1;
                this.Base_SubPo = -1;
                this.Base_Po_IncludeEnemy = -1;
                this.Base_SubPo_IncludeEnemy = -1;
                this.Tar_IsRinsetu = false;
                this.Tar_Po = -1;
                this.Tar_SubPo = -1;
                this.IsPlayer = false;
                this.IsOn_CardList = false;
            }
        }

        private class CardHensyuuResult : IDisposable
        {
            public int H_Type;
            public bool IsSinki = true;
            public int SetWakuNum = -1;
            public int SetUnit = ConstParam.UNIT_NO;

            public void SetCardType_Pre(int hantei)
            {
                // Values 0 to 3 map to H_Type 1, 1, 0, 0 with IsSinki true, false, true, false.
                // Any other value shows a message box and leaves both fields as they were.
                switch (hantei)
                {
                    case 0:
                        this.H_Type = 1;
                        this.IsSinki = true;
                        break;
                    case 1:
                        this.H_Type = 1;
                        this.IsSinki = false;
                        break;
                    case 2:
                        this.H_Type = 0;
                        this.IsSinki = true;
                        break;
                    case 3:
                        this.H_Type = 0;
                        this.IsSinki = false;
                        break;
                    default:
                        MessageBox.Show("実装されていない値です：HensyuuUnitList()");
                        break;
                }
            }

            public void End()
            {
                // End only calls Dispose, and Dispose has an empty body, so neither releases
                // anything.
                this.Dispose();
            }

            public void Dispose()
            {

            }
        }


    }
}
