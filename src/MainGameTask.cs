/*
 * Runs the main game as a task. MainFunc holds Load_0 and Main_1, and Load_0 switches FuncNumber
 * to 1 when it finishes. Each frame, Main_1 reads the current mode from CL8MC, handles that mode's
 * input or AI step, and then draws map marks, point info, attack effects, numbers, cards, custom
 * UI and messages in a fixed order, each on top of the last. Player moves and enemy orders both go
 * through DoOrder, so placement, movement, attack and removal follow the same checks. The enemy
 * turn is a state machine in CL8G.E_Data that advances one step per frame. After every faction has
 * acted, it runs turn-end income and internal affairs, then either returns control to the player
 * or ends the game.
 */
using System.Collections.Generic;
using System.Drawing;
using Cobj;

namespace Codex_Priledex
{
    /// <summary>
    /// メインゲームのタスク　ロードの後、毎フレーム入力と描画を行う
    /// </summary>
    public class MainGameTask : Task
    {
        public CardSystem Card_System;
        public MapPointInfo PointInfo;
        public CustomModeSystem CustomSystem;
        private Tex2D AttackTex;
        private TextDraw MessageText;
        //各周回の難易度
        private List<int> PlayLevel = new List<int>();

        public MainGameTask()
        {
            Type = TaskType.MAIN;
            // Slot 0 loads and slot 1 is the per-frame loop. Load_0 moves to slot 1 by setting
            // FuncNumber at its end.
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = new taskMainFunc(Load_0);
            MainFunc[1] = new taskMainFunc(Main_1);
        }

        /// <summary>
        /// データ、テクスチャ、サウンド、各システムのロード
        /// </summary>
        public void Load_0()
        {
            // Runs first because it loads the master tables that GAMETEXData.Load and the card
            // arrays take their sizes from.
            GAMEDATA.Load();
            CL7M.Load();
            GAMETEXData.Load();
            CL7G.MojiController = new MojiSystem();
            CL7G.SGet_Interface = new SkillGetMessage();
            // E_Data is built only when absent, so an existing enemy-turn object is kept.
            if (CL8G.E_Data == null)
            {
                CL8G.ResetForDataLoad();
            }
            CL8G.SuujiController = new SuujiSystem();
            Card_System = new CardSystem();
            PointInfo = new MapPointInfo();
            CustomSystem = new CustomModeSystem();
            AttackTex = new Tex2D(2, 1, 0, 0, 32, 32);
            AttackTex.SetTexUV(0, 480, 89, 32, 32);
            MessageText = new TextDraw(false, 16, Color.White, 10, 10, 400, false);
            CL8Func.ChangeScenario(0);
            // The first mode is only queued. It takes effect when CL8MC.Update next runs.
            CL8MC.SetNextMode(MAINMODE.GAMESTART);
            FuncNumber = 1;
        }

        /// <summary>
        /// 毎フレーム　モードの入力、その後描画
        /// </summary>
        public void Main_1()
        {
            MAINMODE m_mode = CL8MC.GetCurMMode();
            switch (m_mode)
            {
                case MAINMODE.GAMESTART:
                    Input_GameStart();
                    break;
                case MAINMODE.MAIN_MY:
                    Input_MainMy();
                    break;
                case MAINMODE.MAIN_ENEMY:
                    Proc_EnemyTurn();
                    break;
                case MAINMODE.SELECT:
                    CL8G.MainMessage = "オプション（右クリックで戻る）";
                    // Releasing the right button returns to the player's turn.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                    {
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY);
                    }
                    break;
                case MAINMODE.TITLE:
                    Input_Ending();
                    break;
            }

            //ポイント上のユニット
            Point move = GV.GD.MoveData;
            // Marks are skipped on the title/ending screen. Only the first POINT_INIT_LASTSCENARIO
            // points get marks, while the effect loop below covers all POINTNUM points.
            if (m_mode != MAINMODE.TITLE)
            {
                for (int i = 0; i < ConstParam.POINT_INIT_LASTSCENARIO; i++)
                {
                    for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                    {
                        int type = GAMEDATA.P_Data[i].Card[s].Type;
                        if (type == ConstParam.UNIT_NO) { continue; }
                        GAMETEXData.UnitMarkTex.ChangeUseVertexNum(type);
                        // Slot s is shifted 32 pixels right, so a point's two marks sit side by
                        // side. A point at (200, 100) with MoveData (0, 0) draws slot 1 at (216,
                        // 84).
                        GAMETEXData.UnitMarkTex.ChangePosition(GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + move.X + 32 * s,
                                                               GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + move.Y);
                        GAMETEXData.UnitMarkTex.Draw();
                    }
                }
            }
            PointInfo.Draw(m_mode);
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    // Effects for every slot are drawn at the point's offset corner. Each effect
                    // receives AttackTex to draw with.
                    GAMEDATA.P_Data[i].Effect[s].Draw(GAMEDATA.P_Data[i].X - ConstParam.POINT_HOSEI + move.X,
                                                      GAMEDATA.P_Data[i].Y - ConstParam.POINT_HOSEI + move.Y, AttackTex);
                }
            }
            CL7G.MojiController.Draw();
            CL8G.SuujiController.DrawMapSuuji();
            // Card input is read before the cards are drawn, so a change shows in the same frame.
            Card_System.GetInput();
            Card_System.Draw(m_mode);
            CustomSystem.Draw(m_mode);
            CL7G.SGet_Interface.Draw();

            // One TextDraw is reused for every line, with position and text reset before each. The
            // main message goes at (10, 10) and skill names start at y 32 in 20-pixel steps.
            MessageText.ChangePosition(10, 10);
            MessageText.SetMessage(CL8G.MainMessage, false);
            MessageText.Draw();
            // Skill names are shown only while choosing a faction, or during the player's first
            // turn.
            if (CL8G.SkillName != null && (m_mode == MAINMODE.GAMESTART || (m_mode == MAINMODE.MAIN_MY && GAMEDATA.Turn == 1)))
            {
                for (int i = 0; i < CL8G.SkillName.Count; i++)
                {
                    MessageText.ChangePosition(10, 32 + 20 * i);
                    MessageText.SetMessage(CL8G.SkillName[i], false);
                    MessageText.Draw();
                }
            }
        }

        /// <summary>
        /// 勢力の選択　1回目のクリックで選び、同じ勢力の2回目のクリックで開始
        /// </summary>
        private void Input_GameStart()
        {
            CL8G.MainMessage = CL8G.PlayerSyozoku == -1 ? "勢力の拠点をクリックして選んでください"
                : MD.GetName(DDT.SEIRYOKU, CL8G.PlayerSyozoku) + "：もう一度クリックで開始";
            // Nothing happens until the left button is released.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) != BUTTONSTATUS.LEFT) { return; }

            CL8Func.GetCurSelectSubPoint(CL8G.CurSelectResult);
            int p_num = CL8G.CurSelectResult.Tar_Po;
            // Clicks that hit no point, or hit a point at or beyond POINT_INIT_LASTSCENARIO, are
            // ignored.
            if (p_num == -1 || p_num >= ConstParam.POINT_INIT_LASTSCENARIO) { return; }
            int s_num = GAMEDATA.P_Data[p_num].Syozoku;
            // Factions numbered DOKURITU_SEIRYOKU − 1 and above cannot be chosen. With the
            // constant at 11, that excludes 10 and 11.
            if (s_num >= ConstParam.DOKURITU_SEIRYOKU - 1) { return; }

            // A first click, or a click on a different faction, only selects it. A second click on
            // the same faction while it is selected starts the game.
            if (s_num != CL8G.PlayerSyozoku || CL8G.CurSelectPoint1 == -1)
            {
                CL8G.PlayerSyozoku = s_num;
                CL8G.CurSelectPoint1 = p_num;
                return;
            }

            CL8G.CurSelectPoint1 = -1;
            // PlayLevel is padded with the current GameLevel until it has an entry for this play
            // count, and existing entries are kept. With a play count of 2 and one entry, two
            // copies are added.
            while (PlayLevel.Count <= GAMEDATA.AllGame_NumPlay) { PlayLevel.Add(CL8G.GameLevel); }
            CL8G.SkillName = new List<string>();
            CL8G.SkillGetTiming = new List<int>();
            CL8G.SetSkillData(CL8G.SeiryokuGekiha, CL8G.SeiryokuGekiha_PlayNum, PlayLevel.ToArray(), GAMEDATA.AllGame_NumPlay);
            //初期技術と取得済みユニット
            GAMEDATA.S_Data[s_num].Gijyutu += GAMEDATA.Skill_Syoki_Gijyutu_Up;
            foreach (CardInfo card in GAMEDATA.S_Data[s_num].C_Data)
            {
                // Cards whose unit type has the initial-hire skill and whose level is still 0 get
                // LevelSet(1, …) twice, once with the second argument false and once with it true.
                if (GAMEDATA.Skill_UnitInitKoyou[card.Type] && card.UnitLevel_CardList == 0)
                {
                    card.LevelSet(1, false, true, true, -1, s_num);
                    card.LevelSet(1, true, true, true, -1, s_num);
                }
            }
            // Drawn only after the skills have been applied to the chosen faction above.
            CL8G.DrawSkillData(CL8G.SeiryokuGekiha, CL8G.SeiryokuGekiha_PlayNum, PlayLevel.ToArray(), GAMEDATA.AllGame_NumPlay);
            CL8Func.CalcDoumeiForPlayer();
            CL8MC.SetNextMode(MAINMODE.MAIN_MY);
        }

        /// <summary>
        /// カードのユニットをポイントに置く（プレイヤーと敵のオーダー0で共通）
        /// </summary>
        public static void UnitSetFromCard(int s_num, int po_num, int sub_num, int card_num)
        {
            // CurNumUnitSetted counts the units placed from this card, and Time restarts at 0.
            // Input_MainMy only lets a card be chosen again when it has no unit placed and its
            // Time is back at 100.
            CardInfo card = GAMEDATA.S_Data[s_num].C_Data[card_num];
            GAMEDATA.P_Data[po_num].Card[sub_num].SetData(card, true, s_num);
            card.CurNumUnitSetted += 1;
            card.Time = 0;
        }

        private static void ClearSelect()
        {
            // Resets all four selection fields to -1, which every check below treats as "nothing
            // selected".
            CL8G.CurSelectPoint1 = -1;
            CL8G.CurSelectPoint2 = -1;
            CL8G.CurStatus_UnitSet = -1;
            CL8G.CurSelectedCardNum = -1;
        }

        /// <summary>
        /// プレイヤーのターン
        /// </summary>
        private void Input_MainMy()
        {
            SeiryokuData sd = GAMEDATA.S_Data[CL8G.PlayerSyozoku];
            CL8G.MainMessage = "ターン" + GAMEDATA.Turn + "　" + MD.GetName(DDT.SEIRYOKU, CL8G.PlayerSyozoku)
                + "　拠点" + sd.PointNum.Count + "　技術" + (int)sd.Gijyutu + "　霊貨" + (int)sd.Reika;

            // Sub-mode 10 is the wait after a player attack. Input is blocked until the target
            // slot's effect reports it is done, and then MAIN_MY with sub-mode 0 is queued.
            if (CL8MC.GetCurSMode() == 10)
            {
                //攻撃エフェクトが終わるまで待つ
                if (GAMEDATA.P_Data[CL8G.CurAttackToPoint1].Effect[CL8G.CurAttackToPoint2].IsOkNextEffect())
                {
                    CL8G.CurAttackToPoint1 = -1;
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY);
                }
                return;
            }
            // Only the SELECT sub-mode takes map input. Any other sub-mode returns here.
            if (CL8MC.GetCurSMode() != (int)DMAIN_MY.SELECT) { return; }

            CL8Func.CurSelectDataResult r = CL8G.CurSelectResult;
            CL8Func.GetCurSelectSubPoint(r);
            CL8G.CurCursoledCardNum = r.CursoledCard;
            // The hovered own point is cleared each frame and set only when the base under the
            // cursor belongs to the player.
            CL8G.CurOnPointNum1 = -1;
            if (r.Base_Po_IncludeEnemy != -1 && GAMEDATA.P_Data[r.Base_Po_IncludeEnemy].Syozoku == CL8G.PlayerSyozoku)
            {
                CL8G.CurOnPointNum1 = r.Base_Po_IncludeEnemy;
                CL8G.CurOnPointNum2 = r.Base_SubPo_IncludeEnemy;
            }

            //右ボタンを押している間は他勢力のカードを表示
            int on_po = r.Tar_Po != -1 ? r.Tar_Po : r.Base_Po_IncludeEnemy;
            // While the right button is held over another faction's point, EnemyCardDraw is set to
            // that faction. It is not cleared here when the button is let go.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON && on_po != -1
                && GAMEDATA.P_Data[on_po].Syozoku != CL8G.PlayerSyozoku)
            {
                CL8G.EnemyCardDraw = GAMEDATA.P_Data[on_po].Syozoku;
            }
            // Releasing the right button cancels every selection.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
            {
                ClearSelect();
                return;
            }
            //選択中のユニットが消えた（取り外し・撃破）
            if (CL8G.CurStatus_UnitSet == 1 && GAMEDATA.P_Data[CL8G.CurSelectPoint1].Card[CL8G.CurSelectPoint2].Type == ConstParam.UNIT_NO)
            {
                ClearSelect();
            }
            // Only a left release continues past here. Because && binds tighter than ||, the
            // second test alone skips releases over the card list that do not land on a card.
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) != BUTTONSTATUS.LEFT || r.IsOn_CardList && r.CursoledCard == -1) { return; }

            //カードの選択
            if (r.CursoledCard != -1)
            {
                CardInfo card = sd.C_Data[r.CursoledCard];
                ClearSelect();
                // A card is selectable only if it holds a unit, has a level above 0, has no unit
                // on the map, and its Time is 100. Clicking any card clears the earlier selection
                // even when this test fails.
                if (card.Type != ConstParam.UNIT_NO && card.UnitLevel_CardList > 0 && card.CurNumUnitSetted == 0 && card.Time == 100)
                {
                    CL8G.CurSelectedCardNum = r.CursoledCard;
                }
                return;
            }
            //カードのユニットを空きマスに置く
            if (CL8G.CurSelectedCardNum != -1)
            {
                // Placement needs an empty target slot on one of the player's own points. Any
                // other click only drops the card selection.
                if (r.Tar_Po != -1 && GAMEDATA.P_Data[r.Tar_Po].Syozoku == CL8G.PlayerSyozoku
                    && GAMEDATA.P_Data[r.Tar_Po].Card[r.Tar_SubPo].Type == ConstParam.UNIT_NO)
                {
                    UnitSetFromCard(CL8G.PlayerSyozoku, r.Tar_Po, r.Tar_SubPo, CL8G.CurSelectedCardNum);
                }
                ClearSelect();
                return;
            }
            //選択中のユニットを移動・攻撃
            if (CL8G.CurStatus_UnitSet == 1 && r.Tar_Po != -1
                && CL8Func.GetEnableMoveArea(MAINMODE.MAIN_MY, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2)[r.Tar_Po + r.Tar_SubPo * ConstParam.POINTNUM])
            {
                //自陣の空きマスへは移動(1)、他勢力へは攻撃(2)　敵のオーダーと同じ処理
                bool isattack = GAMEDATA.P_Data[r.Tar_Po].Syozoku != CL8G.PlayerSyozoku;
                // The move-area test above indexes by point + slot × POINTNUM, so point 5, slot 1
                // gives index 85. Moves and attacks go through the same DoOrder as enemy orders.
                DoOrder(CL8G.PlayerSyozoku, new CL8G.EnemyTurn.Order(isattack ? 2 : 1, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2, r.Tar_Po, r.Tar_SubPo, -1));
                // After an attack, the target slot is remembered and sub-mode 10 makes input wait
                // for its effect to finish.
                if (isattack)
                {
                    CL8G.CurAttackToPoint1 = r.Tar_Po;
                    CL8G.CurAttackToPoint2 = r.Tar_SubPo;
                    CL8MC.SetNextMode(MAINMODE.MAIN_MY, 10);
                }
                ClearSelect();
                return;
            }
            //自分の行動可能なユニットを選ぶ
            ClearSelect();
            // A left release that matched nothing above selects the unit slot under r.Base_Po, if
            // there is one.
            if (r.Base_Po != -1)
            {
                CL8G.CurSelectPoint1 = r.Base_Po;
                CL8G.CurSelectPoint2 = r.Base_SubPo;
                CL8G.CurStatus_UnitSet = 1;
            }
        }

        /// <summary>
        /// 敵のターン　1フレームに1ステップ進める
        /// </summary>
        private void Proc_EnemyTurn()
        {
            CL8G.EnemyTurn e = CL8G.E_Data;
            // The acting faction's name is shown only for factions other than the player's.
            if (e.CurSeiryoku >= 0 && e.CurSeiryoku != CL8G.PlayerSyozoku)
            {
                CL8G.MainMessage = "ターン" + GAMEDATA.Turn + "　" + MD.GetName(DDT.SEIRYOKU, e.CurSeiryoku) + "の行動";
            }
            switch (e.CurEnemyFuncNum)
            {
                // Starts from the player's faction so that SELECT_4's first increment moves to the
                // faction after it.
                case CL8G.EnemyTurn.ENEMY_TURN.INITHANTEI_0:
                    ClearSelect();
                    e.CurSeiryoku = CL8G.PlayerSyozoku;
                    e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.SELECT_4;
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.SELECT_4:
                    //次の勢力へ　プレイヤーに戻ったらターン終了
                    e.CurSeiryoku = (e.CurSeiryoku + 1) % ConstParam.SEIRYOKUNUM;
                    if (e.CurSeiryoku == CL8G.PlayerSyozoku)
                    {
                        e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.NAISEI_7;
                    }
                    else if (GAMEDATA.S_Data[e.CurSeiryoku].PointNum.Count != 0)
                    {
                        e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.PRE_3;
                    }
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.PRE_3:
                    // Readies the faction's units one frame before its AI runs.
                    SetUnitReady(e.CurSeiryoku);
                    e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.ALGO_6;
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.ALGO_6:
                    // All planning happens in this one frame: the analysis calls, then the extra
                    // card-set step only for DOKURITU_SEIRYOKU, then Think, which fills OrderList.
                    // MOVE_5 plays that list from index 0.
                    e.CalcForFirst(e.CurSeiryoku);
                    e.Hantei(e.CurSeiryoku);
                    e.Gijyutu_UseHantei(e.CurSeiryoku);
                    if (e.CurSeiryoku == ConstParam.DOKURITU_SEIRYOKU)
                    {
                        e.CalcCardSetPoint_Dokuritu();
                    }
                    e.Think(e.CurSeiryoku);
                    e.CurResultSetNum = 0;
                    e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.MOVE_5;
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.MOVE_5:
                    // When every order has been handled, control passes back to SELECT_4 for the
                    // next faction.
                    if (e.CurResultSetNum >= e.OrderList.Count)
                    {
                        e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.SELECT_4;
                        break;
                    }
                    // An executed order waits in WAITLOOP_9 for its result. A skipped order moves
                    // straight on without waiting, still at one order per frame.
                    if (DoOrder(e.CurSeiryoku, e.OrderList[e.CurResultSetNum]))
                    {
                        e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.WAITLOOP_9;
                    }
                    else
                    {
                        e.CurResultSetNum++;
                    }
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.WAITLOOP_9:
                    // Stays in this state, checking once per frame, until the order reports that
                    // its result has been handled.
                    if (e.OrderList[e.CurResultSetNum].IsResultSyoriOk())
                    {
                        e.CurResultSetNum++;
                        e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.MOVE_5;
                    }
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.NAISEI_7:
                    TurnEndCalc();
                    e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.TURNEND_8;
                    break;

                case CL8G.EnemyTurn.ENEMY_TURN.TURNEND_8:
                    // -1 from CalcGameClear means play continues: the player's units are readied,
                    // alliances are recalculated and control returns to the player. Any other
                    // value is stored in IsEnding, which Input_Ending compares with the player's
                    // faction.
                    int clear = CL8Func.CalcGameClear();
                    e.CurEnemyFuncNum = CL8G.EnemyTurn.ENEMY_TURN.INITHANTEI_0;
                    if (clear == -1)
                    {
                        SetUnitReady(CL8G.PlayerSyozoku);
                        CL8Func.CalcDoumeiForPlayer();
                        CL8MC.SetNextMode(MAINMODE.MAIN_MY);
                    }
                    else
                    {
                        CL8G.IsEnding = clear;
                        CL8MC.SetNextMode(MAINMODE.TITLE);
                    }
                    break;
            }
        }

        /// <summary>
        /// 勢力のユニットを行動可能にし、ステータスを計算
        /// </summary>
        private static void SetUnitReady(int s_num)
        {
            List<int> p_list = GAMEDATA.S_Data[s_num].PointNum;
            for (int i = 0; i < p_list.Count; i++)
            {
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    CardInfo card = GAMEDATA.P_Data[p_list[i]].Card[s];
                    if (card.Type == ConstParam.UNIT_NO) { continue; }
                    // For each occupied slot on every point the faction owns, clears the acted
                    // flag and recalculates the unit's status.
                    card.IsTurnEnd = false;
                    card.StatusCalc(false, s_num, p_list[i], s);
                }
            }
        }

        /// <summary>
        /// オーダーを一つ実行　実行したらtrue（ユニットがいない等はとばす）　プレイヤーの移動・攻撃もここを通る
        /// </summary>
        private static bool DoOrder(int s_num, CL8G.EnemyTurn.Order order)
        {
            // Types 0 and 5 place a new unit. The target slot must be set, must be on a point of
            // this faction, and must be empty. Type 0 places from a card. Type 5 sets the slot
            // from TargetCardNum directly, marks its base list number as -2, and clears IsTurnEnd.
            if (order.Type == 0 || order.Type == 5)
            {
                if (order.ToPoint2 < 0 || GAMEDATA.P_Data[order.ToPoint1].Syozoku != s_num
                    || GAMEDATA.P_Data[order.ToPoint1].Card[order.ToPoint2].Type != ConstParam.UNIT_NO)
                {
                    return false;
                }
                if (order.Type == 0)
                {
                    UnitSetFromCard(s_num, order.ToPoint1, order.ToPoint2, order.TargetCardNum);
                }
                else
                {
                    GAMEDATA.P_Data[order.ToPoint1].Card[order.ToPoint2].SetData(order.TargetCardNum, s_num);
                    GAMEDATA.P_Data[order.ToPoint1].Card[order.ToPoint2].BaseCardListNum = -2;
                    GAMEDATA.P_Data[order.ToPoint1].Card[order.ToPoint2].IsTurnEnd = false;
                }
                return true;
            }

            // Every other type needs a unit in the base slot of a point this faction owns.
            // Otherwise the order is skipped by returning false.
            if (order.BasePoint1 < 0 || order.BasePoint2 < 0 || GAMEDATA.P_Data[order.BasePoint1].Syozoku != s_num
                || GAMEDATA.P_Data[order.BasePoint1].Card[order.BasePoint2].Type == ConstParam.UNIT_NO)
            {
                return false;
            }
            switch (order.Type)
            {
                case 1:
                    // Type 1 moves a unit into an empty slot on one of the faction's own points.
                    if (order.ToPoint1 < 0 || order.ToPoint2 < 0 || GAMEDATA.P_Data[order.ToPoint1].Syozoku != s_num
                        || GAMEDATA.P_Data[order.ToPoint1].Card[order.ToPoint2].Type != ConstParam.UNIT_NO)
                    {
                        return false;
                    }
                    CL8Func.MoveSet(order.BasePoint1, order.BasePoint2, order.ToPoint1, order.ToPoint2);
                    return true;
                case 2:
                    // Type 2 may only target a point owned by another faction. The battle is
                    // computed first and its result applied afterwards.
                    if (GAMEDATA.P_Data[order.ToPoint1].Syozoku == s_num) { return false; }
                    CL8Func.BattleCalc(s_num, order, 1f);
                    CL8Func.BattleResultSet(s_num, 2, GAMEDATA.P_Data[order.BasePoint1], order.BasePoint2,
                                            GAMEDATA.P_Data[order.ToPoint1], order.ToPoint2, true, false);
                    return true;
                case 4:
                    // Type 4 removes the unit. Any type not listed in the switch returns false.
                    CL8Func.UnitRemove(s_num, order.BasePoint1, order.BasePoint2);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 全勢力の後のターン終了処理　収入、内政、ターン数
        /// </summary>
        private static void TurnEndCalc()
        {
            // Income and end-of-turn values run for every faction before any internal affairs are
            // computed. The turn counter rises only after both passes.
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
            {
                CL8Func.CalcSyuunyuu(s);
                CL8Func.SetUnitSeniAtTurnEnd(s);
            }
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
            {
                List<int> p_list = GAMEDATA.S_Data[s].PointNum;
                for (int i = 0; i < p_list.Count; i++)
                {
                    for (int sub = 0; sub < ConstParam.POINT_PONUM; sub++)
                    {
                        // Each slot's internal affairs are calculated first and then applied per
                        // point by NaiseiResultSet.
                        CL8Func.NaiseiUnitCalc(s, p_list[i], sub, 0f);
                    }
                    CL8Func.NaiseiResultSet(s, p_list[i]);
                }
            }
            GAMEDATA.Turn++;
        }

        /// <summary>
        /// エンディング　クリックで次のゲーム（撃破・占領の記録は残す）
        /// </summary>
        private void Input_Ending()
        {
            // Does nothing until an ending result has been set.
            if (CL8G.IsEnding == -1) { return; }
            // The message says game clear when the ending value equals the player's faction, and
            // game over otherwise.
            CL8G.MainMessage = (CL8G.IsEnding == CL8G.PlayerSyozoku ? "ゲームクリア" : "ゲームオーバー") + "　クリックで次のゲームへ";
            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) != BUTTONSTATUS.LEFT) { return; }

            // The play count rises before reloading, so the next Input_GameStart adds a PlayLevel
            // entry for this game. CL8G.SeiryokuGekiha and its play counts are not reset here and
            // feed SetSkillData in the next game.
            GAMEDATA.AllGame_NumPlay++;
            GAMEDATA.Load();
            // The text system is ended and rebuilt rather than reused.
            CL7G.MojiController.End();
            CL7G.MojiController = new MojiSystem();
            CL8G.IsEnding = -1;
            CL8G.PlayerSyozoku = -1;
            ClearSelect();
            CL8Func.ChangeScenario(0);
            CL8MC.SetNextMode(MAINMODE.GAMESTART);
        }

        public override void End()
        {
            // Each part is null-checked because End may run before Load_0 has created it. base.End
            // runs last.
            if (Card_System != null) { Card_System.End(); }
            if (PointInfo != null) { PointInfo.End(); }
            if (CustomSystem != null) { CustomSystem.End(); }
            if (CL7G.MojiController != null) { CL7G.MojiController.End(); }
            if (CL7G.SGet_Interface != null) { CL7G.SGet_Interface.End(); }
            if (AttackTex != null) { AttackTex.End(); }
            if (MessageText != null) { MessageText.End(); }
            base.End();
        }
    }
}
