/*
 * Keeps the game-wide static state for the map screen (cursor and selection indices, scenario
 * number, difficulty, clear and defeat records) and the nested EnemyTurn class that plans each
 * computer-controlled faction's turn. SetSkillData turns the defeat and clear records of earlier
 * playthroughs into carry-over bonuses written into GAMEDATA. EnemyTurn works in a fixed order:
 * CalcForFirst snapshots the faction's cards and points into SeiryokuForCalc and PointForCalc,
 * Hantei scores each point's best attack target and worst threat, and Think fills OrderList with
 * Order objects. Those objects carry numeric type codes: 0 and 5 for placements, 1 for moves, 2
 * for attacks, and 4 from CalcUnitDelete. ClearMatiNum starts null and only Init creates it, so
 * Init or ResetForDataLoad has to run before SetSkillData.
 */
using System;
using System.Collections.Generic;
using Microsoft.DirectX;
using Cobj;
using Cobj.Graph;
using Codex_Priledex;

namespace Codex_Priledex
{
    /// <summary>
    /// Every member is static, so values persist across scenes until overwritten; Init resets only
    /// a subset of them.
    /// </summary>
    public static class CL8G
    {
        /// <summary>
        /// Plain accessors over the private backing fields below; -1 in any of these index
        /// properties means nothing is selected, which is both the field default and what Init
        /// writes.
        /// </summary>
        public static int CurSelectPoint1
        {
            get{ return _CurSelectPoint1;}
            set{ _CurSelectPoint1 = value;}
        }
        public static int CurSelectPoint2
        {
            get{ return _CurSelectPoint2;}
            set{_CurSelectPoint2 = value;}
        }
        public static int CurCursoledCardNum
        {
            get { return _CurCursoledCardNum; }
            set { _CurCursoledCardNum = value; }
        }
        public static int CurSelectedCardNum
        {
            get { return _CurSelectedCardNum; }
            set { _CurSelectedCardNum = value; }
        }
        public static int SelectablePointNum
        {
            get { return _SelectablePointNum; }
            set { _SelectablePointNum = value; }
        }
        public static int SelectablePointSubNum
        {
            get { return _SelectablePointSubNum; }
            set { _SelectablePointSubNum = value; }
        }
        public static int CurSelectedCustomCardNum
        {
            get { return _CurSelectedCustomCardNum; }
            set { _CurSelectedCustomCardNum = value; }
        }
        public static int CurSelectedReikaKyoukaCardnum
        {
            get { return _CurSelectedReikaKyoukaCardnum; }
            set { _CurSelectedReikaKyoukaCardnum = value; }
        }

        public static int CurOnPointNum1
        {
            get { return _CurOnPointNum1; }
            set 
            {
                _CurOnPointNum1 = value;
                // Setting the primary point to -1 also clears the secondary one, so a secondary
                // point never outlives its primary; any other value leaves CurOnPointNum2 as it
                // was.
                if( value == -1 )
                    _CurOnPointNum2 = -1;
            }
        }
        public static int CurOnPointNum2
        {
            get { return _CurOnPointNum2; }
            set { _CurOnPointNum2 = value; }
        }

        /// <summary>
        /// ハードモードにてクリア時、次回プレイのスタートが可能となったかを記録するフラグです 
        /// -1：もともと不可能 0：まだ不可能→ゲームをクリアすれば可能になる 1：可能
        /// </summary>
        public static int IsHardModeOK
        {
            get { return _IsHardModeOK; }
            set { _IsHardModeOK = value; }
        }

        public static int ScenarioNum
        {
            get { return _ScenarioNum;}
            set{ _ScenarioNum = value;}
        }

        /// <summary>
        /// Resets selection state, the message, and the scenario number, and replaces the four
        /// record lists with fresh empty lists, discarding earlier records. E_Data, GameLevel,
        /// SkillName, SkillGetTiming and the Kage counters are left untouched.
        /// </summary>
        public static void Init()
        {
            CurSelectPoint1 = -1;   //クリッカブル状態で選ばれている地点
            CurSelectPoint2 = -1;
            CurOnPointNum1 = -1;    //クリッカブル状態でなくても選んでいる
            CurOnPointNum2 = -1;
            // CurCursoledCardNum, CurSelectedCustomCardNum and CurSelectedReikaKyoukaCardnum are
            // not reset here and keep their earlier values.
            CurSelectedCardNum = -1;
            MainMessage = "";

            //シナリオを進める際にこの値はセットしなおされる
            ScenarioNum = -1;
            //---------------------

            ClearMatiNum = new List<int>();
            // ClearMatiNum and ClearMatiNum_PlayNum are parallel lists indexed together in
            // SetSkillData, so any code that appends to one must append to the other.
            ClearMatiNum_PlayNum = new List<int>();
            // SeiryokuGekiha and SeiryokuGekiha_PlayNum are likewise a parallel pair: a defeated
            // faction row and the playthrough number it was defeated in.
            SeiryokuGekiha = new List<int>();
            SeiryokuGekiha_PlayNum = new List<int>();

            // A new empty selection result replaces any previous one, so references to the old
            // object held elsewhere no longer match CL8G.CurSelectResult.
            CurSelectResult = new CL8Func.CurSelectDataResult();
        }

        /// <summary>
        /// Used when a save is loaded: builds a fresh enemy-turn planner and then resets selection
        /// state and records.
        /// </summary>
        public static void ResetForDataLoad()
        {
            // The EnemyTurn constructor copies CL8G.PlayerSyozoku into CurSeiryoku, so
            // PlayerSyozoku should already hold the loaded player's faction before this call.
            E_Data = new CL8G.EnemyTurn();
            Init();
        }

        /// <summary>
        /// 既に持っている激破スキルレベルは参照。
        /// スキルの取得を試みるレベルが現レベルより高い時のみ変更
        /// 
        /// 処理後は
        /// GAMEDATA.Skill_UnitLvUp
        /// GAMEDATA.Skill_HojyoSkill
        /// GAMEDATA.Skill_UnitType_SkillGet
        /// を参照可能です。
        /// curplaynum……現在のゲームの周回数を渡してください。
        /// 以前のゲームの周回数の結果の時のみスキルを取得します
        /// </summary>
        public static void SetSkillData(List<int> gekiha_seiryoku, List<int> gekiha_playnum, int[] nanido, int curplaynum)
        {
            // Two passes. The first turns defeat records from earlier rounds into skill levels and
            // counters. The second marks units as initially hired for each town cleared in an
            // earlier round.
            int i;
            // Resetting to -1 rather than 0 lets a level-0 reward register, because the
            // keep-the-highest test below compares with strict less-than.
            for (i = 0; i < GAMEDATA.Skill_UnitLvUp.Length; i++)
                GAMEDATA.Skill_UnitLvUp[i] = -1;

            //ここも初期化
            GAMEDATA.Attack_Kuroikiri = 0;
            // The four attack and defence counters restart at zero and are rebuilt purely from the
            // records passed in.
            GAMEDATA.Diffence_Kuroikiri = 0;
            GAMEDATA.Attack_All = 0;
            GAMEDATA.Diffence_All = 0;


            // gekiha_seiryoku and gekiha_playnum are read at the same index, and each play number
            // is also an index into nanido. nanido therefore needs an entry for every play number
            // that appears in the list.
            for (int j = 0; j < gekiha_seiryoku.Count; j++)
            {
                //今のゲームより前の周回の時のみスキル取得
                if (gekiha_playnum[j] != curplaynum)
                {
                    //七元老スキル特別処理
                    if (nanido[gekiha_playnum[j]] == 3)
                    {

                        // Difficulty 3 rewards are chosen by the text in column 6 of the faction
                        // row; each matching defeat adds 1, so two matching defeats give a counter
                        // of 2. Text with no matching case shows a message box and adds nothing.
                        switch ((string)GAMEDATA.DATA[6][gekiha_seiryoku[j], 6])
                        {
                            case "黒い霧へのダメージ増":
                                GAMEDATA.Attack_Kuroikiri++;
                                break;
                            case "黒い霧耐性の向上":
                                GAMEDATA.Diffence_Kuroikiri++;
                                break;
                            case "敵へのダメージ増":
                                GAMEDATA.Attack_All++;
                                break;
                            case "敵からのダメージ減":
                                GAMEDATA.Diffence_All++;
                                break;
                            case "霊貨取得量2倍":
                                GAMEDATA.Reika_Get_Up++;
                                break;
                            default:
                                System.Windows.Forms.MessageBox.Show("実装されていない最高レベル処理です：SetSkillData()");
                                break;
                        }
                    }
                    else
                    {
                        // For other difficulties, column 0 must parse as an integer, and int.Parse
                        // throws on anything else. Category values outside 0 to 8 fall through the
                        // switch and grant nothing.
                        switch (int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[j], 0]))
                        {

                            case 0://UNIT
                                // Column 1 is the unit index. Only a higher level replaces the
                                // stored one, so defeats at difficulties 0, 2 and 1 leave the unit
                                // at 2.
                                int tmp_unitnum = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[j], 1]);
                                int tmp_lv = nanido[gekiha_playnum[j]];
                                if (GAMEDATA.Skill_UnitLvUp[tmp_unitnum] < tmp_lv)
                                    GAMEDATA.Skill_UnitLvUp[tmp_unitnum] = tmp_lv;

                                break;
                            case 1:
                                // Same keep-the-highest rule as the unit case, applied to the
                                // assist-skill array indexed by column 1.
                                int tmp_hojyounum = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[j], 1]);
                                int tmp_hojyoulv = nanido[gekiha_playnum[j]];
                                if (GAMEDATA.Skill_HojyoSkill[tmp_hojyounum] < tmp_hojyoulv)
                                    GAMEDATA.Skill_HojyoSkill[tmp_hojyounum] = tmp_hojyoulv;

                                break;

                            case 2:
                                // The bonus is (difficulty + 1) × 40: difficulties 0, 1 and 2 give
                                // 40, 80 and 120. The extra 30 applies only when difficulty + 1
                                // exceeds 3, and difficulty 3 already took the branch above. Later
                                // records overwrite earlier ones here instead of keeping the
                                // highest.
                                int tmp_rvlv = nanido[gekiha_playnum[j]] + 1;
                                GAMEDATA.Skill_Syoki_Gijyutu_Up = tmp_rvlv * 40;
                                // Example: difficulty 4 gives 5 × 40 = 200, plus 30 = 230.
                                if (tmp_rvlv > 3)
                                    GAMEDATA.Skill_Syoki_Gijyutu_Up = GAMEDATA.Skill_Syoki_Gijyutu_Up + 30;
                                break;
                            case 3:
                                int tmp_thelv = nanido[gekiha_playnum[j]];
                                // Slot 0 of the preparation bonus becomes difficulty + 1; the last
                                // matching record wins.
                                GAMEDATA.Skill_Jyunbi_Up_Bonus[0] = tmp_thelv + 1;
                                break;
                            case 4:

                                int tmp_getlv = nanido[gekiha_playnum[j]];
                                // Rate is 1.0 plus 0.5 per difficulty step: difficulty 0 gives 1.0
                                // and difficulty 2 gives 2.0. The last matching record wins.
                                GAMEDATA.Skill_Get_Gijyutu_Rate = 1.0f + (tmp_getlv * 0.5f);
                                break;
                            case 5:

                                int tmp_senilv = nanido[gekiha_playnum[j]];
                                // Slot 0 of the Seni bonus becomes difficulty + 1; the last
                                // matching record wins.
                                GAMEDATA.Skill_Seni_Up_Bonus[0] = tmp_senilv + 1;
                                break;
                            case 6:

                                int tmp_ransenilv = nanido[gekiha_playnum[j]];
                                // Slot 1 of the Seni bonus, same rule as slot 0.
                                GAMEDATA.Skill_Seni_Up_Bonus[1] = tmp_ransenilv + 1;
                                break;
                            case 7:

                                int tmp_thelv2 = nanido[gekiha_playnum[j]];
                                // Slot 1 of the preparation bonus, same rule as slot 0.
                                GAMEDATA.Skill_Jyunbi_Up_Bonus[1] = tmp_thelv2 + 1;
                                break;
                            case 8:
                                // Column 1 picks the unit type and the stored value is difficulty
                                // + 1, overwritten by any later matching record.
                                int tmp_s13unitnum = int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[j], 1]);
                                int tmp_s13lv = nanido[gekiha_playnum[j]];
                                GAMEDATA.Skill_UnitType_SkillGet[tmp_s13unitnum] = tmp_s13lv + 1;
                                break;
                        }
                    }
                    //---

                    if (SkillGetTiming == null)
                        SkillGetTiming = new List<int>();

                    // One timing flag is appended per rewarding defeat: 1 if the defeat came from
                    // the immediately preceding round (curplaynum - 1), else 0. Nothing in this
                    // class clears the list, so entries build up across calls, and DrawSkillData
                    // appends to the same list.
                    if (gekiha_playnum[j] == curplaynum - 1)
                        SkillGetTiming.Add(1);
                    else
                        SkillGetTiming.Add(0);
                }
            }


            //ここから取得済みユニットの処理
            for (i = 0; i < GAMEDATA.Skill_UnitInitKoyou.Length; i++)
                GAMEDATA.Skill_UnitInitKoyou[i] = false;


            // This pass reads the static ClearMatiNum lists, not the parameters, and compares
            // against GAMEDATA.AllGame_NumPlay rather than curplaynum.
            for (i = 0; i < ClearMatiNum.Count; i++)
            {

                // Clears from the current round are skipped; clears from any other round unlock
                // their units.
                if (ClearMatiNum_PlayNum[i] != GAMEDATA.AllGame_NumPlay)
                {
                    // Each town number 0 to 10 sets one or two EUnit entries to true. Repeated
                    // clears of the same town set the same flags again with no further effect, and
                    // unknown numbers show a message box.
                    switch (ClearMatiNum[i])
                    {

                        case 0://リーフ
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.キューベ] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ジラード] = true;
                            break;
                        case 1://ゲルティーニ
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.バルティス] = true;
                            break;
                        case 2://ホワイトゴスペル
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ビロワ] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ロト] = true;
                            break;
                        case 3://ブリストパーヴレ
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.マシューエセル] = true;
                            break;
                        case 4://オリヴィア
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ゼロ] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.オリヴィア] = true; 
                            break;
                        case 5://ストロキ環礁
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.アキト] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.アリエッタ] = true;
                            break;
                        case 6://ヒュプノフレイダール
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ヘビンセント] = true;
                            break;
                        case 7://フォクセリーフ多元宇宙論終端観測塔
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.レイカ] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ハルト] = true;
                            break;
                        case 8://オリジン
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.グレムリン] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.ミューレ] = true;
                            break;
                        case 9://アフリミティラング
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.フェルナンド] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.アクシア] = true;
                            break;
                        case 10://ユーフォレキシカ
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.イポポタマス] = true;
                            GAMEDATA.Skill_UnitInitKoyou[(int)EUnit.チトギリ] = true;
                            break;
                        default:
                            System.Windows.Forms.MessageBox.Show("実装されていない都市番号です");
                            break;
                    }
                } 
            }
        }

        /// <summary>
        /// Builds display strings for defeat rewards. Only category 0 (unit level) produces a
        /// SkillName entry, while every record appends a SkillGetTiming flag, so the two lists are
        /// not index-aligned when other categories are present. Unlike SetSkillData, current-round
        /// records are not skipped.
        /// </summary>
        public static void DrawSkillData(List<int> gekiha_seiryoku, List<int> gekiha_playnum, int[] nanido, int curplaynum)
        {

            // Each loop pass reads gekiha_seiryoku, gekiha_playnum and nanido at the same index,
            // following the same parallel-list rule as SetSkillData.
            for (int i = 0; i < gekiha_seiryoku.Count; i++)
            {
                //スキル発生種類取得
                switch (int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 0]))
                {
                    case 0://ユニットのレベル上昇
                        // Column 1 of the faction row is passed as the unit index to MD.GetName to
                        // obtain the unit's display name.
                        string tmp_unitname = MD.GetName(DDT.UNIT, int.Parse((string)GAMEDATA.DATA[6][gekiha_seiryoku[i], 1]));
                        int tmpnum = -1;
                        // Difficulty 0, 1 and 2 become +1, +2 and +3. Any other value shows a
                        // message box and leaves tmpnum at -1, producing text such as "Lv+-1".
                        switch (nanido[gekiha_playnum[i]])
                        {
                            case 0:
                                tmpnum = 1;
                                break;
                            case 1:
                                tmpnum = 2;
                                break;
                            case 2:
                                tmpnum = 3;
                                break;
                            default:
                                System.Windows.Forms.MessageBox.Show("未実装のレベルです：SetSkillData");
                                break;
                        }
                        // SkillName is created on first use and never cleared here, so repeated
                        // calls keep appending.
                        if(SkillName == null)
                            SkillName = new List<string>();
                        SkillName.Add(tmp_unitname + "Lv+" + tmpnum.ToString());
                        break;

                }
                //---

                if (SkillGetTiming == null)
                    SkillGetTiming = new List<int>();

                // Same timing rule as SetSkillData: 1 for the round just before curplaynum, 0
                // otherwise.
                if (gekiha_playnum[i] == curplaynum - 1)
                    SkillGetTiming.Add(1);
                else
                    SkillGetTiming.Add(0);
            }
        }


        /// <summary>
        /// Shuts down the number display controller if one exists; the reference itself is kept, so
        /// a second call calls End again.
        /// </summary>
        public static void End()
        {
            if (SuujiController != null)
            {
                SuujiController.End();
            }
        }


        /// <summary>
        /// Defaults of -1 mean nothing is under the cursor or selected.
        /// </summary>
        private static int _CurCursoledCardNum = -1;
        private static int _CurSelectedCardNum = -1;
        private static int _CurOnPointNum1 = -1;
        private static int _CurOnPointNum2 = -1;
        //ハイライト処理をする担当。色味も。
        private static int _SelectablePointNum = -1;
        private static int _SelectablePointSubNum = -1;
        //クリックして予定に組み込んだ時のを消す担当
        private static int _CurSelectPoint1 = -1;
        private static int _CurSelectPoint2 = -1;
        private static int _CurSelectedCustomCardNum = -1;

        ///シナリオ番号 -1の時は登場しない
        private static int _ScenarioNum = -1;
        /// <summary>
        /// This backing field is public, so code can write it directly without going through
        /// IsHardModeOK; the values follow the property's documented -1, 0, 1 meaning.
        /// </summary>
        public static int _IsHardModeOK = -1;
        private static int _CurSelectedReikaKyoukaCardnum = -1;

        /// <summary>
        /// -1 until a faction is assigned. EnemyTurn's constructor, Hantei, CalcCardSetPoint and
        /// Order all read it, so it must be set before planning begins.
        /// </summary>
        public static int PlayerSyozoku = -1;
        public static string MainMessage = "";

        /// <summary>
        /// Null until ResetForDataLoad runs. CalcForFirst, CalcCardSetPoint_Dokuritu and
        /// Order.IsResultSyoriOk reach this static instance directly rather than through "this", so
        /// planning has to run on the instance stored here.
        /// </summary>
        public static CL8G.EnemyTurn E_Data = null;

        public static int CurStatus_UnitSet = -1;
        
        /// <summary>
        /// Replaced with a new object by Init.
        /// </summary>
        public static CL8Func.CurSelectDataResult CurSelectResult = null;


        /// <summary>
        /// Target point and attack-mode indices, -1 when unset.
        /// </summary>
        public static int CurMoveToPoint = -1;
        public static int CurAttackToPoint1 = -1;
        public static int CurAttackToPoint2 = -1;
        public static int CurAttackMode = -1;

        /// <summary>
        /// Edited unit index and its alpha value for the editing display.
        /// </summary>
        public static int HensyuuUnit = 0;
        public static float HensyuuUnit_Alpha = 0.0f;
        public static int LevelUpUnitNum = -1;
        

        /// <summary>
        /// Null until assigned elsewhere; End checks for null before shutting it down.
        /// </summary>
        public static SuujiSystem SuujiController = null;
        
        public static int IsEnding = -1;
        public static int EnemyCardDraw = -1;

        /// <summary>
        /// Cap and running count of units placed by the shadow faction in CalcCardSetPoint.
        /// KageUnitSet only grows there, and with the default limit of -1 the check limit &lt;=
        /// count is already true at count 0, so placements stop at once except where the turn-1
        /// exception applies.
        /// </summary>
        public static int KageUnitSetLimit = -1;
        public static int KageUnitSet = 0;

        //難易度がいじれる個所において
        //0：カジュアル 1：スタンダード 2：ハード
        //と設定します
        public static int GameLevel = 1;

        //追加シナリオが遊べる状況になっていればtrue 
        //一回見ればアイコンが出て遊べるようになります
        public static bool IsAddScenario = false;

        //追加シナリオ遊べる状況だったなら、
        //旧ユークリッドの頭文字を数字で記した数を記録
        //新ユークリッドの頭文字を数字で記した時は+50して記録
        public static int NumScenario_Next = -1;

        //七元老撃破済み情報
        public static List<int> SeiryokuGekiha = null;
        /// <summary>
        /// Parallel to SeiryokuGekiha: entry i is the playthrough in which faction row
        /// SeiryokuGekiha[i] was defeated.
        /// </summary>
        public static List<int> SeiryokuGekiha_PlayNum = null;
        /// <summary>
        /// Town numbers cleared, paired by index with ClearMatiNum_PlayNum; SetSkillData maps
        /// numbers 0 to 10 to units.
        /// </summary>
        public static List<int> ClearMatiNum = null;
        public static List<int> ClearMatiNum_PlayNum = null;
        /// <summary>
        /// Display strings filled by DrawSkillData; null until its first use.
        /// </summary>
        public static List<string> SkillName = null;
        /// <summary>
        /// Shared by SetSkillData and DrawSkillData: 1 marks a reward earned in the previous round,
        /// 0 an older one.
        /// </summary>
        public static List<int> SkillGetTiming = null;

        public static bool IsRengeki = false;


        //--------------------- ここから敵のデータ
        public class EnemyTurn
        {

            /// <summary>
            /// Factions treated as allies for this turn. CalcForFirst rebuilds it from points
            /// holding MAP-type units, CalcAttack refuses to order attacks on these factions, and
            /// CalcCardSetPoint_ForDoumei skips them as invasion targets.
            /// </summary>
            public System.Collections.Generic.List<int> DoumeiSeiryokuList;


            /// <summary>
            /// Set from CL8G.PlayerSyozoku when the planner is constructed.
            /// </summary>
            public int CurSeiryoku;

            //初期化を呼ぶか否か
            public bool IsInit;

            /// <summary>
            /// Sets the planner's starting state. S_Data, PoList and OrderList stay null until
            /// CalcForFirst creates them, so no Calc method can run before it.
            /// </summary>
            public EnemyTurn()
            {
                // CurEnemyFuncNum holds the current stage of the enemy turn and begins at the
                // initial check stage.
                CurEnemyFuncNum = ENEMY_TURN.INITHANTEI_0;
                IsInit = false;
                CurSeiryoku = CL8G.PlayerSyozoku;
                IsFuncLoop = true;
                IsToPlayerTurn = false;
                // One NaiseiResult per map point, indexed by point number, so the array length
                // matches ConstParam.POINTNUM.
                N_Result = new NaiseiResult[ConstParam.POINTNUM];
                for(int i = 0; i < N_Result.Length; i++)
                    N_Result[i] = new NaiseiResult(i);
                // Starts at (-10000, -10000) until a real target is assigned.
                MapMoveTarget = new System.Drawing.Point(-10000, -10000);
                DoumeiSeiryokuList = new System.Collections.Generic.List<int>();

            }

            /// <summary>
            /// Ends each NaiseiResult and empties the alliance list. PoList, S_Data and OrderList
            /// are left alone; CalcForFirst ends those when it rebuilds them.
            /// </summary>
            public void End()
            {
                for (int i = 0; i < N_Result.Length; i++)
                    N_Result[i].End();
                DoumeiSeiryokuList.Clear();
            }

            /// <summary>
            /// -1 until a timer is started.
            /// </summary>
            public float Timer = -1.0f;
            //これがたつときメインスレッドに制御を戻します
            public bool IsFuncLoop = true;


            /// <summary>
            /// Order.IsResultSyoriOk counts this down each frame and holds every order until it
            /// reaches zero.
            /// </summary>
            public float WaitTimer 
            {
                get 
                { 
                    return _WaitTimer; 
                }
                set
                {
                    _WaitTimer = value;
                }
            }

            //プレイの結果を処理する際にウェイトをかける
            private float _WaitTimer = 0.0f;
            
            //次で主人公ターンに返すなら、このフラグをたてます
            public bool IsToPlayerTurn;

            
            //ここから敵陣の情報を扱う

            //データ
            public SeiryokuForCalc S_Data;
            /// <summary>
            /// Snapshots of every point owned by the planned faction, rebuilt by CalcForFirst.
            /// </summary>
            public System.Collections.Generic.List<PointForCalc> PoList;

            //オーダー
            public System.Collections.Generic.List<Order> OrderList;


            //戦闘の処理結果
            public AttackResult B_Result;

            //内政の処理結果
            public NaiseiResult[] N_Result;


            //ここから戦闘処理のために用意された変数
            public int CurResultSetNum;

            /// <summary>
            /// Holds (-10000, -10000) from the constructor until another value is assigned.
            /// </summary>
            public System.Drawing.Point MapMoveTarget;

            public bool IsPlayerTurnEndWait;


            //技術売りによって受ける内政ボーナス
            public float GijyutuUp_Gijyutu;
            public float GijyutuUp_Mati;
            public float GijyutuUp_Point;


            public bool IsPlayTurnSound = true;


            /// <summary>
            /// No explicit values are given, so each member's numeric value equals its suffix,
            /// running from 0 to 12.
            /// </summary>
            public enum ENEMY_TURN
            {
                INITHANTEI_0,//初期化処理
                OUT_1,//サウンドを鳴らす
                WIN_2,//敵陣の勝利判定
                PRE_3,//公私特化フラグを作る
                SELECT_4,//敵陣の行動選出
                MOVE_5,//行軍
                ALGO_6,//攻防判断メイン
                NAISEI_7,//内政
                TURNEND_8,//終端
                WAITLOOP_9,//Waitloop命令
                WIN_10,//戦闘判定
                END_11,//行動終了
                TO_SYUJIN_12,//陣営ターンに
            }


            //-------------------------------------- ここから計算用構造体クラス

            //陣営の計算に必要な情報を保持します
            public class SeiryokuForCalc : IDisposable
            {
                public int Sisan;

                //使える態勢所属カードを格納します
                public System.Collections.Generic.List<CardForCalc> C_Data;

                /// <summary>
                /// -1 until the constructor stores the faction index.
                /// </summary>
                public int SeiryokuNum = -1;

                /// <summary>
                /// Copies the faction's Sisan and collects every card ready to be played. A card
                /// qualifies only if it has a unit type, is not currently placed, has a card-list
                /// level other than 0, and has Time of exactly 100.
                /// </summary>
                public SeiryokuForCalc(int s_num)
                {
                    SeiryokuNum = s_num;
                    // Sisan is copied once here; later changes to the faction's value are not seen
                    // by this snapshot.
                    Sisan = GAMEDATA.S_Data[s_num].Sisan;
                    
                    C_Data = new System.Collections.Generic.List<CardForCalc>();
                    CardInfo[] card = GAMEDATA.S_Data[s_num].C_Data;

                    // The scan runs to ConstParam.CARD_MAX, so the faction's card array must hold
                    // at least that many entries.
                    for (int i = 0; i < ConstParam.CARD_MAX; i++)
                    {
                        if (card[i].Type != ConstParam.UNIT_NO && card[i].CurNumUnitSetted == 0 && 
                            card[i].UnitLevel_CardList != 0 && card[i].Time == 100)
                            C_Data.Add(new CardForCalc(s_num, i, card[i].Type));
                    }


                }

                /// <summary>
                /// Ends each card snapshot; Dispose has no body, so nothing else is released.
                /// </summary>
                public void End()
                {
                    for (int i = 0; i < C_Data.Count; i++)
                        C_Data[i].End();
                    Dispose();
                }

                /// <summary>
                /// Has no body; End is the method that releases the card snapshots.
                /// </summary>
                public void Dispose()
                {
                    
                }

                //カードの使用可能判定をします
                public class CardForCalc : IDisposable
                {
                    public int S_Num = -1;
                    public int CardNum = -1;
                    public int CardType = -1;
                    public int Cost = -1;
                    public int Power = -1;


                    /// <summary>
                    /// Snapshot of one playable card. Power is Attack + HP at construction, for
                    /// example 30 + 120 = 150, and later stat changes are not reflected.
                    /// </summary>
                    public CardForCalc(int s_num, int cardnum, int type)
                    {
                        S_Num = s_num;
                        CardNum = cardnum;
                        CardType = type;
                        Cost = GAMEDATA.S_Data[s_num].C_Data[cardnum].Cost;
                        // CalcCardSetPoint sorts cards by this sum, so it is the only strength
                        // measure the placement logic uses.
                        Power = 
                            (GAMEDATA.S_Data[s_num].C_Data[cardnum].Attack + GAMEDATA.S_Data[s_num].C_Data[cardnum].HP);
                    }

                    public void End()
                    {
                        Dispose();
                    }

                    public void Dispose()
                    {
                       
                    }


                }

            }

            //特定ポイントにおける、各陣営からの影響などを記録するクラスです
            public class PointForCalc : IDisposable
            {

                //隣接する他陣のポイントがあればtrue
                public bool IsEPoLinsetu;

                //隣接している自陣のポイント
                public System.Collections.Generic.List<PointForCalc> RP_My;

                //隣接している他陣のポイント
                public System.Collections.Generic.List<PointForCalc> RP_Enemy;



                //ここから、このポイントにあるユニットの能力を図ります
                public int Power_AttackSingle;
                public int Power_DiffenceSingle;
                public int Power_AttackAll;
                public int Power_DiffenceAll;


                //自分のポイントから攻撃し、隣接先の地点が受けるダメージの割合
                public float AttackTarget_Rate;

                //隣接先の地点から攻撃され、自分のポイントが受けるダメージの割合
                public float DiffenceTarget_Rate;


                //この地点に隣接しているすべてのポイントから受ける影響から
                //この地点の能力を考慮し、
                //一番HPを削られるポイント
                public int AttackTarget = -1;

                //より有利なポイントを考慮し、
                //一番HPが減らないポイント
                public int DiffenceTarget = -1;

                /// <summary>
                /// PointNum and SeiryokuNum default to -1 and are set by both constructors.
                /// </summary>
                public int PointNum = -1;

                public int SeiryokuNum = -1;


                /// <summary>
                /// Development, technology and defence values and their maximums are copied from
                /// the live point data at construction.
                /// </summary>
                public int Hatten;
                public int Max_Hatten;

                public int Gijyutu;
                public int Max_Gijyutu;

                public int Diffence;
                public int Max_Diffence;



                public bool IsUnitSet_Yotei;
                public bool IsNaiseiUnitSet_Yotei;

                /// <summary>
                /// Unit types of each slot captured at construction. Methods that need the current
                /// occupancy read GAMEDATA.P_Data instead, so the two can differ once orders are
                /// carried out.
                /// </summary>
                public int[] UnitType;

                public CardInfo Card_Link;

                /// <summary>
                /// Builds the snapshot for one owned point and, through the private constructor,
                /// its neighbours and their neighbours, two levels deep. Only this root level and
                /// its direct neighbours get an RP_Enemy list.
                /// </summary>
                public PointForCalc(int po_num, int seiryoku)
                {
                    IsNaiseiUnitSet_Yotei = false;
                    IsUnitSet_Yotei = false;
                    Power_AttackSingle = 0;
                    Power_AttackAll = 0;
                    Power_DiffenceSingle = 0;
                    Power_DiffenceAll = 0;
                    
                    PointNum = po_num;
                    SeiryokuNum = seiryoku;

                    // Copies the type of every slot from the live point data into UnitType.
                    UnitType = new int[ConstParam.POINT_PONUM];
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                        UnitType[i] = GAMEDATA.P_Data[po_num].Card[i].Type;

                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;

                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;

                    PointData p = GAMEDATA.P_Data[po_num];
                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;

                    RP_My = new System.Collections.Generic.List<PointForCalc>();
                    RP_Enemy = new System.Collections.Generic.List<PointForCalc>();

                    // Up to four values at columns 2 to 5 are used as neighbouring point numbers;
                    // the first -1 ends the scan, so any entry after a -1 is ignored.
                    for (int i = 0; i < 4; i++)
                    {
                        // The value read here is then used directly as an index into
                        // GAMEDATA.P_Data.
                        int num = MD.GetInt(DDT.POINT, po_num, 2 + i);
                        if (num == -1)
                            break;

                        // A neighbour of the same faction goes to RP_My; any other owner goes to
                        // RP_Enemy and marks IsEPoLinsetu. An enemy neighbour is built with its
                        // owner's faction, so its own RP_My holds that owner's points.
                        if (GAMEDATA.P_Data[num].Syozoku == seiryoku)
                            RP_My.Add(new PointForCalc(num, seiryoku, true, true));
                        else
                        {
                            IsEPoLinsetu = true;
                            // The enemy neighbour is built with isrinsetu_calc true, so its
                            // RP_Enemy list exists and Hantei can read its neighbours.
                            RP_Enemy.Add(new PointForCalc(num, GAMEDATA.P_Data[num].Syozoku, false, true));
                        }
                    }


                    // Each occupied slot adds HP + Attack to attack power and HP + Deffence to
                    // defence power, and the point's own defence then adds three times its value.
                    // Example: units with (HP 100, Atk 20, Def 10) and (HP 50, Atk 40, Def 5) on a
                    // point with defence 10 give attack 120 + 90 = 210 and defence 110 + 55 + 30 =
                    // 195.
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (p.Card[i].Type != ConstParam.UNIT_NO)
                        {
                            Power_AttackSingle += (p.Card[i].HP + p.Card[i].Attack);
                            Power_DiffenceSingle += (p.Card[i].HP + p.Card[i].Deffence);
                        }
                    }
                    // Defence is weighted three times compared with unit stats.
                    Power_DiffenceSingle = Power_DiffenceSingle + (p.Diffence * 3);

                    // The All totals add the Single values of each same-faction neighbour to this
                    // point's own, so a cluster of friendly points scores higher than a lone one.
                    Power_AttackAll += Power_AttackSingle;
                    Power_DiffenceAll += Power_DiffenceSingle;
                    for (int i = 0; i < RP_My.Count; i++)
                    {
                        Power_AttackAll += RP_My[i].Power_AttackSingle;
                        Power_DiffenceAll += RP_My[i].Power_DiffenceSingle;
                    }
                }

                /// <summary>
                /// Neighbour version of the snapshot. When isrinsetu_calc is false, RP_Enemy stays
                /// null and the recursion stops, which limits the snapshot tree to two levels below
                /// the root.
                /// </summary>
                private PointForCalc(int po_num, int seiryoku, bool ismy, bool isrinsetu_calc)
                {
                    Power_AttackSingle = 0;
                    Power_AttackAll = 0;
                    Power_DiffenceSingle = 0;
                    Power_DiffenceAll = 0;
                    PointNum = po_num;
                    SeiryokuNum = seiryoku;
                    UnitType = new int[ConstParam.POINT_PONUM];
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                        UnitType[i] = GAMEDATA.P_Data[po_num].Card[i].Type;

                    Hatten = GAMEDATA.P_Data[po_num].Hatten;
                    Max_Hatten = GAMEDATA.P_Data[po_num].Hatten_Max;

                    Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu;
                    Max_Gijyutu = GAMEDATA.P_Data[po_num].Gijyutu_Max;

                    Diffence = GAMEDATA.P_Data[po_num].Diffence;
                    Max_Diffence = GAMEDATA.P_Data[po_num].Diffence_Max;

                    PointData p = GAMEDATA.P_Data[po_num];

                    RP_My = new System.Collections.Generic.List<PointForCalc>();
                    // Only the first level of neighbours builds its own neighbour lists; those
                    // inner neighbours are built with isrinsetu_calc false.
                    if (isrinsetu_calc)
                    {
                        RP_Enemy = new System.Collections.Generic.List<PointForCalc>();
                        for (int i = 0; i < 4; i++)
                        {
                            int num = MD.GetInt(DDT.POINT, po_num, 2 + i);
                            if (num == -1)
                                break;
                            if (GAMEDATA.P_Data[num].Syozoku == seiryoku)
                                RP_My.Add(new PointForCalc(num, seiryoku, true, false));
                            else
                            {
                                IsEPoLinsetu = true;
                                RP_Enemy.Add(new PointForCalc(num, GAMEDATA.P_Data[num].Syozoku, false, false));
                            }
                        }
                    }
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (p.Card[i].Type != ConstParam.UNIT_NO)
                        {
                            Power_AttackSingle += (p.Card[i].HP + p.Card[i].Attack);
                            Power_DiffenceSingle += (p.Card[i].HP + p.Card[i].Deffence);
                        }
                    }
                    Power_DiffenceSingle = Power_DiffenceSingle + (p.Diffence * 3);

                    Power_AttackAll += Power_AttackSingle;
                    Power_DiffenceAll += Power_DiffenceSingle;
                    for (int i = 0; i < RP_My.Count; i++)
                    {
                        Power_AttackAll += RP_My[i].Power_AttackSingle;
                        Power_DiffenceAll += RP_My[i].Power_DiffenceSingle;
                    }
                }

                /// <summary>
                /// Scores each enemy neighbour twice: as a target (own attack / their defence) and
                /// as a threat (their attack / own defence). The highest of each is kept; ties keep
                /// the earlier neighbour because of the strict less-than. RP_Enemy must not be
                /// null, so this only works on root and first-level snapshots. Targets start at -1
                /// and are never reset, so calling it twice on one object keeps the earlier bests.
                /// </summary>
                public void Hantei()
                {
                    // Each enemy neighbour is scored as an attack target first, then as a threat.
                    for (int i = 0; i < RP_Enemy.Count; i++)
                    {
                        int num = RP_Enemy[i].PointNum;
                        float status = 0;

                        // Example: own attack 300 against defence 200 gives 1.5. Against a
                        // player-owned point at GameLevel 2 or higher the ratio is tripled to 4.5,
                        // so the player becomes the preferred target on hard.
                        if (RP_Enemy[i].Power_DiffenceAll != 0)
                        {
                            if (GAMEDATA.P_Data[RP_Enemy[i].PointNum].Syozoku == CL8G.PlayerSyozoku && CL8G.GameLevel >= 2)
                            {
                                status = ((float)this.Power_AttackSingle * 3) / RP_Enemy[i].Power_DiffenceSingle;
                            }
                            else
                            {
                                status = this.Power_AttackSingle / (float)RP_Enemy[i].Power_DiffenceSingle;
                            }
                        }
                        else
                        {
                            if (GAMEDATA.P_Data[RP_Enemy[i].PointNum].Syozoku == CL8G.PlayerSyozoku && CL8G.GameLevel >= 2)
                            {
                                status = this.Power_AttackSingle * 3;
                            }
                            else
                            {
                                status = this.Power_AttackSingle;
                            }
                        }
                        // The first scored neighbour always becomes the target; later ones replace
                        // it only with a strictly higher ratio.
                        if (AttackTarget == -1)
                        {
                            AttackTarget = num;
                            AttackTarget_Rate = status;
                        }
                        else
                        {
                            if (AttackTarget_Rate < status)
                            {
                                AttackTarget = num;
                                AttackTarget_Rate = status;
                            }
                        }

                        // Only neighbours whose attack at least matches this point's defence count
                        // as threats. Example: enemy attack 400 against own defence 200 gives a
                        // rate of 2.0.
                        if (RP_Enemy[i].Power_AttackSingle >= this.Power_DiffenceSingle)
                        {
                            int num2 = RP_Enemy[i].PointNum;
                            float status2 = 0;
                            if (this.Power_DiffenceAll != 0)
                                status2 = RP_Enemy[i].Power_AttackSingle / (float)this.Power_DiffenceSingle;
                            else
                                status2 = RP_Enemy[i].Power_AttackSingle;
                            if (DiffenceTarget == -1)
                            {
                                DiffenceTarget = num2;
                                DiffenceTarget_Rate = status2;
                            }
                            else
                            {
                                if (DiffenceTarget_Rate < status2)
                                {
                                    DiffenceTarget = num2;
                                    DiffenceTarget_Rate = status2;
                                }
                            }

                        }
                        else
                        {
                            // With no attack power of its own, the point falls back to the first
                            // enemy neighbour as its threat, with a token rate of 0.3 (player on
                            // hard) or 0.1. This overwrites any threat chosen in an earlier pass
                            // of the loop.
                            if (this.Power_AttackSingle == 0 && RP_Enemy.Count != 0)
                            {
                                DiffenceTarget = RP_Enemy[0].PointNum;
                                if (GAMEDATA.P_Data[RP_Enemy[0].PointNum].Syozoku == CL8G.PlayerSyozoku && CL8G.GameLevel >= 2)
                                    DiffenceTarget_Rate = 0.3f;
                                else
                                    DiffenceTarget_Rate = 0.1f;
                            }
                        }
                    }
                }

                //空きのあるサブポイントがあれば番号が返ります
                //無ければ-1が返ります
                public int GetEmptySubPoint()
                {
                    int ret = -1;
                    // Reads the live slots rather than UnitType and returns the first empty slot
                    // index, or -1 when every slot is filled.
                    for (int i = 0; i < ConstParam.POINT_PONUM; i++)
                    {
                        if (GAMEDATA.P_Data[this.PointNum].Card[i].Type == ConstParam.UNIT_NO)
                            return i;
                    }

                    return ret;
                }

                //近くに敵陣があればその距離を返します
                //無ければ99を返します
                public int NearEnemyPointDistanse()
                {
                    // Returns 0 if any direct neighbour belongs to another faction, 1 if one is
                    // two steps away, 2 if three steps away, and 99 otherwise. A later branch can
                    // only lower a result of 2 to 1, never raise it, so the value is the shortest
                    // distance found.
                    int distanse = 99;

                    for (int i = 0; i < 4; i++)
                    {
                        int num = MD.GetInt(DDT.POINT, this.PointNum, 2 + i);
                        if (num != -1)
                        {
                            // A foreign direct neighbour ends the search at once with 0.
                            if (this.SeiryokuNum != GAMEDATA.P_Data[num].Syozoku)//1つとなり
                                return 0;
                            else
                            {
                                for (int j = 0; j < 4; j++)
                                {
                                    if (distanse == 1)
                                        break;
                                    int num2 = MD.GetInt(DDT.POINT, num, 2 + j);
                                    if (num2 != -1)
                                    {
                                        // Once distance 1 is found, the checks at the start of the
                                        // inner loops stop all deeper searching.
                                        if (this.SeiryokuNum != GAMEDATA.P_Data[num2].Syozoku)//2つとなり
                                        {
                                            distanse = 1;
                                            break;
                                        }
                                        else
                                        {
                                            for (int l = 0; l < 4; l++)
                                            {
                                                if (distanse == 1)
                                                    break;
                                                int num3 = MD.GetInt(DDT.POINT, num2, 2 + l);
                                                if (num3 != -1)
                                                    if (this.SeiryokuNum != GAMEDATA.P_Data[num3].Syozoku)//3つとなり
                                                    {
                                                        // Three steps away is recorded but the scan goes on,
                                                        // since another branch may still find a two-step
                                                        // enemy.
                                                        distanse = 2;
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }

                            }
                        }

                    }

                    return distanse;
                }

                //すでに行動している地点ならtrueを返します
                public bool IsAreadyOrder(System.Collections.Generic.List<Order> order)
                {
                    // Only ToPoint1 is compared, so any order type that targets this point counts,
                    // whether placement, attack or move.
                    for (int i = 0; i < order.Count; i++)
                    {
                        if (this.PointNum == order[i].ToPoint1)
                            return true;
                    }
                    return false;
                }

                //隣に敵陣があればその攻撃力の合計を返します
                //無ければ-1を返します
                public float IsNextEnemyArea()
                {
                    // Null RP_Enemy (inner snapshots) and an empty list both return -1. With
                    // neighbours present the result is their summed attack, which can legitimately
                    // be 0.
                    float num = -1;
                    if (this.RP_Enemy == null)
                        return -1;

                    // The -1 is replaced by 0 before the first addition, so the sum is not off by
                    // one.
                    for (int i = 0; i < this.RP_Enemy.Count; i++)
                    {
                        if (num == -1)
                            num = 0;
                        num += RP_Enemy[i].Power_AttackSingle;
                    }

                    return num;
                }



                /// <summary>
                /// Ends neighbour snapshots recursively, then empties both lists.
                /// </summary>
                public void End()
                {
                    if (RP_My != null)
                    {
                        for (int i = 0; i < RP_My.Count; i++)
                            RP_My[i].End();
                        RP_My.Clear();
                    }

                    if (RP_Enemy != null)
                    {
                        for (int i = 0; i < RP_Enemy.Count; i++)
                            RP_Enemy[i].End();
                        RP_Enemy.Clear();

                    }

                    Dispose();
                }

                public void Dispose()
                {
                    
                }

            }


            //-------------------------------------- ここからユニットの使用に必要な計算処理
            public void CalcCardSetPoint_Dokuritu()
            {
                // Turn-1 seeding for the independent faction. Each empty slot of its points gets a
                // type-0 order when GetRandomNum(0, 2) returns 1, with the card value taken from
                // GetRandomNum(0, 3). The orders go into the static E_Data's list, and Think does
                // not call this method.
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == ConstParam.DOKURITU_SEIRYOKU)
                    {
                        for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                        {
                            if (GAMEDATA.P_Data[i].Card[j].Type == ConstParam.UNIT_NO)
                            {
                                // On any other turn this method adds nothing.
                                if (GAMEDATA.Turn == 1)   //1ターン目は初期セットをやっときます
                                {
                                    if (Cobj.CobjFunc.GetRandomNum(0, 2) == 1)
                                    {
                                        int num = Cobj.CobjFunc.GetRandomNum(0, 3);
                                        // The order is added to CL8G.E_Data.OrderList, not to this
                                        // instance's list.
                                        E_Data.OrderList.Add(new Order(0, -1, -1, i, j, num));
                                    }
                                }
                            }
                        }
                    }
                }


            }

            /// <summary>
            /// Placement planning. It ranks playable cards by Power and ranks points with a free
            /// slot by threat rate and by attack rate, then either runs the shadow faction's random
            /// rules or assigns cards greedily, defence first. It reads the DiffenceTarget and rate
            /// values that Hantei sets, so Hantei must run first.
            /// </summary>
            public void CalcCardSetPoint(int seiryoku)
            {
                // ユニット論理…最大HPと攻撃力の和の最大になるようにセットポイントを決定する

                // 1.使用可能なユニット
                // 2.生成元ポイント、二つが取得できている。この二つから命令がたつ

                // 予定地点を取得
                System.Collections.Generic.List<PointForCalc> PointOrder_List_Diffence = new System.Collections.Generic.List<PointForCalc>();
                System.Collections.Generic.List<PointForCalc> PointOrder_List_Attack = new System.Collections.Generic.List<PointForCalc>();

                System.Collections.Generic.List<SeiryokuForCalc.CardForCalc> CardList = new System.Collections.Generic.List<SeiryokuForCalc.CardForCalc>();

                int i, j;

                //手持ちのユニット詰め込み
                for (i = 0; i < S_Data.C_Data.Count; i++)
                {
                    // Column 15 of the unit data is compared against EUniqueUnitType.
                    int UNum = S_Data.C_Data[i].CardType;
                    // MAP and SPY units are left out here; CalcCardSetPoint_ForNaisei handles SPY
                    // cards and CalcCardSetPoint_ForDoumei handles invasion.
                    if (MD.GetInt(DDT.UNIT, UNum, 15) != (int)EUniqueUnitType.MAP && MD.GetInt(DDT.UNIT, UNum, 15) != (int)EUniqueUnitType.SPY)
                    {
                        // The first card starts the ranked list; later cards are inserted by
                        // Power.
                        if (CardList.Count == 0)
                            CardList.Add(this.S_Data.C_Data[i]);
                        else
                        {
                            for (j = 0; j < CardList.Count; j++)
                            {
                                // Insertion keeps the list in descending Power order, and equal
                                // powers go after existing ones. Example: [150, 90] plus a card of
                                // 120 becomes [150, 120, 90].
                                if (CardList[j].Power < this.S_Data.C_Data[i].Power)
                                {
                                    CardList.Insert(j, S_Data.C_Data[i]);
                                    break;
                                }
                                else
                                {
                                    if (j == CardList.Count - 1)
                                    {
                                        CardList.Add(this.S_Data.C_Data[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }


                //防御優先ポイントのソート

                for (i = 0; i < PoList.Count; i++)
                {
                    // Free slots are read from live point data, not from the UnitType snapshot.
                    bool emp = false;
                    for (j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card[j].Type == ConstParam.UNIT_NO)
                            emp = true;
                    }

                    // Only points with a free slot and a recorded threat are ranked for defence,
                    // with the highest DiffenceTarget_Rate first.
                    if (emp && PoList[i].DiffenceTarget != -1)
                    {
                        if (PointOrder_List_Diffence.Count == 0)
                            PointOrder_List_Diffence.Add(PoList[i]);
                        else
                        {
                            for (j = 0; j < PointOrder_List_Diffence.Count; j++)
                            {
                                // Same insertion pattern as the card ranking: descending, with
                                // ties after existing entries.
                                if (PointOrder_List_Diffence[j].DiffenceTarget_Rate < PoList[i].DiffenceTarget_Rate)
                                {
                                    PointOrder_List_Diffence.Insert(j, PoList[i]);
                                    break;
                                }
                                else
                                {
                                    if (j == PointOrder_List_Diffence.Count - 1)
                                    {
                                        PointOrder_List_Diffence.Add(PoList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }

                //攻撃優先ポイントのソート

                for (i = 0; i < PoList.Count; i++)
                {
                    bool emp = false;
                    for (j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        if (GAMEDATA.P_Data[PoList[i].PointNum].Card[j].Type == ConstParam.UNIT_NO)
                            emp = true;
                    }

                    // Points with no enemy neighbour keep the default rate of 0 and are left out
                    // of attack ranking.
                    if (emp && PoList[i].AttackTarget_Rate != 0)
                    {
                        if (PointOrder_List_Attack.Count == 0)
                            PointOrder_List_Attack.Add(PoList[i]);
                        else
                        {
                            for (j = 0; j < PointOrder_List_Attack.Count; j++)
                            {
                                if (PointOrder_List_Attack[j].AttackTarget_Rate < PoList[i].AttackTarget_Rate)
                                {
                                    PointOrder_List_Attack.Insert(j, PoList[i]);
                                    break;
                                }
                                else
                                {
                                    if (j == PointOrder_List_Attack.Count - 1)
                                    {
                                        PointOrder_List_Attack.Add(PoList[i]);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }



                //影の陣営はユニット数と主人公の拠点数を見てユニットセット

                if (seiryoku == ConstParam.DOKURITU_SEIRYOKU - 1)
                {
                    // The faction just below DOKURITU_SEIRYOKU follows its own rules. If it
                    // already holds more than 22 units across the map, it places nothing this
                    // turn.
                    int kage_unitnum = 0;
                    int kage_unitmax = 22;
                    for (int k = 0; k < ConstParam.POINTNUM; k++)
                    {
                        if (GAMEDATA.P_Data[k].Syozoku == ConstParam.DOKURITU_SEIRYOKU - 1)
                        {
                            for (int l = 0; l < ConstParam.POINT_PONUM; l++)
                            {
                                if (GAMEDATA.P_Data[k].Card[l].Type != ConstParam.UNIT_NO)
                                    kage_unitnum++;
                            }
                        }
                    }
                    // The count covers all of this faction's occupied slots on the whole map, not
                    // only the ranked points.
                    if (kage_unitnum > kage_unitmax)
                        return;

                    // The player's point count drives which units GetYamiSeiryokuUnitList may
                    // choose from.
                    int cur_poponum = GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count;

                    //PointOrder_List_Diffenceの場合
                    for (i = 0; i < PointOrder_List_Diffence.Count; i++)
                    {
                        for (j = 0; j < ConstParam.POINT_PONUM; j++)
                        {

                            // In the defence pass the placement cap is ignored on turn 1. The
                            // attack pass below has no such exception.
                            if (CL8G.KageUnitSetLimit <= CL8G.KageUnitSet && GAMEDATA.Turn != 1)
                                return;

                            int po_num = PointOrder_List_Diffence[i].PointNum;
                            bool cur_judge = false;

                            if (GAMEDATA.P_Data[po_num].Card[j].Type == ConstParam.UNIT_NO)
                            {

                                // On turns 0 and 1 slot 0 is always filled; otherwise a random
                                // draw above 7 is needed.
                                if ((GAMEDATA.Turn == 0 || GAMEDATA.Turn == 1) && j == 0)
                                {
                                    cur_judge = true;
                                }
                                else
                                {
                                    // The draw is compared against a fixed threshold, so a higher
                                    // threshold makes a placement rarer.
                                    int num = Cobj.CobjFunc.GetRandomNum(0, 10);
                                    if (num > 7)
                                        cur_judge = true;
                                }

                                if (cur_judge)
                                {
                                    // The value returned is a unit-data index rather than a
                                    // faction card index, and it is carried in a type-5 order.
                                    int card_num = GetYamiSeiryokuUnitList(cur_poponum);
                                    // Orders are only recorded; GAMEDATA is not updated here, so
                                    // the slot still reads as empty until the order is carried
                                    // out.
                                    OrderList.Add(new Order(5, -1, -1, PointOrder_List_Diffence[i].PointNum, j, card_num));
                                    CL8G.KageUnitSet++;
                                }

                            }


                        }
                    }

                    //ここからPointOrder_List_Attackの場合
                    for (i = 0; i < PointOrder_List_Attack.Count; i++)
                    {
                        for (j = 0; j < ConstParam.POINT_PONUM; j++)
                        {

                            // Once KageUnitSet reaches the limit, no further attack-side
                            // placements are made this turn.
                            if (CL8G.KageUnitSetLimit <= CL8G.KageUnitSet)
                                return;

                            int po_num = PointOrder_List_Attack[i].PointNum;
                            bool cur_judge = false;

                            if (GAMEDATA.P_Data[po_num].Card[j].Type == ConstParam.UNIT_NO)
                            {
                                if (GAMEDATA.Turn == 0 || GAMEDATA.Turn == 1)
                                {
                                    cur_judge = true;
                                }
                                else
                                {
                                    int num = Cobj.CobjFunc.GetRandomNum(0, 10);
                                    // Needed draw: above 8 while the player holds fewer than 3
                                    // points, above 7 once the faction has more than 10 units, and
                                    // above 6 otherwise.
                                    if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].PointNum.Count < 3)
                                    {
                                        if (num > 8)
                                            cur_judge = true;
                                    }
                                    else
                                    {
                                        if (kage_unitnum > 10)
                                        {
                                            if (num > 7)
                                                cur_judge = true;
                                        }
                                        else
                                        {
                                            if (num > 6)
                                                cur_judge = true;
                                        }
                                    }
                                }

                                if (cur_judge)
                                {
                                    int card_num = GetYamiSeiryokuUnitList(cur_poponum);
                                    OrderList.Add(new Order(5, -1, -1, PointOrder_List_Attack[i].PointNum, j, card_num));
                                    CL8G.KageUnitSet++;
                                }


                            }
                        }
                    }
                    return;
                }



                // ここからは通常処理

                System.Collections.Generic.List<int> UseCardNum_ByAttackJudge = new System.Collections.Generic.List<int>();       //判定によって出たcardListを入れておくリスト
                System.Collections.Generic.List<int> UseTarget_ByAttackJudge = new System.Collections.Generic.List<int>();      //カードを組んだポイントを格納しておくリスト



                //防御を優先にしつつ
                for (i = 0; i < PointOrder_List_Diffence.Count; i++)
                {
                    // Each defence point takes the strongest card not yet used, one card per
                    // point. Example: cards [A 150, B 120, C 90], defence [P1, P2], attack [P2,
                    // P3] gives P1 A, P2 B, then P3 C, with P2 skipped in the attack pass.
                    for (int j2 = 0; j2 < CardList.Count; j2++)
                    {
                        bool Is_CheckUseCardnum = false;
                        //使用済みリストの確認
                        for (int k = 0; k < UseCardNum_ByAttackJudge.Count; k++)
                        {
                            if (UseCardNum_ByAttackJudge[k] == j2)
                            {
                                Is_CheckUseCardnum = true;
                                break;
                            }
                        }

                        if (Is_CheckUseCardnum == false)
                        {
                            // The slot is the first empty one in the UnitType snapshot, or -1 if
                            // the snapshot shows none.
                            int pnum = -1;
                            for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                            {
                                if (PointOrder_List_Diffence[i].UnitType[k] == ConstParam.UNIT_NO)
                                {
                                    pnum = k;
                                    break;
                                }
                            }
                            // Marking the card as used and recording the point keeps the attack
                            // pass from reusing either.
                            UseCardNum_ByAttackJudge.Add(j2);
                            UseTarget_ByAttackJudge.Add(PointOrder_List_Diffence[i].PointNum);
                            // Type 0 carries the faction card index (CardNum), not a unit-data
                            // index as in the shadow faction's type-5 orders.
                            OrderList.Add(new Order(0, -1, -1, PointOrder_List_Diffence[i].PointNum, pnum, CardList[j2].CardNum));
                            break;
                        }

                    }
                }



                //防御を優先した後の余りを攻撃に
                for (i = 0; i < PointOrder_List_Attack.Count; i++)
                {
                    // A point already reinforced for defence gets no second card in the attack
                    // pass.
                    bool IsAppry = true;
                    for (j = 0; j < UseTarget_ByAttackJudge.Count; j++)
                    {
                        if (PointOrder_List_Attack[i].PointNum == UseTarget_ByAttackJudge[j])
                        {
                            IsAppry = false;
                            break;
                        }
                    }

                    if (IsAppry)
                    {
                        for (int j2 = 0; j2 < CardList.Count; j2++)
                        {
                            bool Is_CheckUseCardnum = false;
                            //使用済みリストの確認
                            for (int k = 0; k < UseCardNum_ByAttackJudge.Count; k++)
                            {
                                if (UseCardNum_ByAttackJudge[k] == j2)
                                {
                                    Is_CheckUseCardnum = true;
                                    break;
                                }
                            }

                            if (Is_CheckUseCardnum == false)
                            {
                                int pnum = -1;
                                for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                                {
                                    if (PointOrder_List_Attack[i].UnitType[k] == ConstParam.UNIT_NO)
                                    {
                                        pnum = k;
                                        break;
                                    }
                                }
                                UseCardNum_ByAttackJudge.Add(j2);
                                OrderList.Add(new Order(0, -1, -1, PointOrder_List_Attack[i].PointNum, pnum, CardList[j2].CardNum));
                                break;
                            }

                        }
                    }
                }

            }

            /// <summary>
            /// Builds a weighted pool of unit indices and returns a random entry. The tier upi is
            /// the player's point count divided by 5 with integer division, so 12 points give tier
            /// 2 and 27 points give tier 5.
            /// </summary>
            public int GetYamiSeiryokuUnitList(int p_ponum)
            {
                // Integer division, so 0 to 4 points give tier 0, 5 to 9 give tier 1, and so on.
                int upi = p_ponum / 5;

                System.Collections.Generic.List<int> pre_cardlist = new System.Collections.Generic.List<int>();

                // Every row of unit data is considered; columns 1, 15 and 19 are read for each.
                for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
                {
                    int tmp_level = MD.GetInt(DDT.UNIT, i, 1);
                    int tmp_getFlag = MD.GetInt(DDT.UNIT, i, 19);
                    int tmp_Unique = MD.GetInt(DDT.UNIT, i, 15);

                    // SPY and MAP units and any unit with a nonzero column 19 never enter the
                    // pool.
                    if (tmp_Unique != (int)EUniqueUnitType.SPY && tmp_Unique != (int)EUniqueUnitType.MAP && tmp_getFlag == 0)
                    {
                        // The else-if chain puts each unit into at most one branch. Tiers 0 to 2
                        // take units whose column 1 is 1, tiers 1 to 4 take units whose column 1
                        // is 0, and only units matching neither reach the column-15 = 5 branch.
                        // From tier 5 on, the first two branches close, leaving only column-15 = 5
                        // units.
                        if (upi < 3 && tmp_level == 1 && tmp_Unique != (int)EUniqueUnitType.SPY)
                        {
                            pre_cardlist.Add(i);
                        }
                        else if (upi > 0 && upi < 5 && tmp_level == 0)
                        {
                            pre_cardlist.Add(i);
                        }
                        else if (tmp_Unique == 5)
                        {
                            // Units that pass get three copies, tripling their chance: all of them
                            // from tier 5, only indices 28 and 29 at tier 4, and only 28 at tier
                            // 3.
                            if (upi >= 5)
                            {
                                pre_cardlist.Add(i);
                                pre_cardlist.Add(i);
                                pre_cardlist.Add(i);
                            }
                            else if (upi >= 4)
                            {
                                if (i == 28 || i == 29)
                                {
                                    pre_cardlist.Add(i);
                                    pre_cardlist.Add(i);
                                    pre_cardlist.Add(i);
                                }
                            }
                            else if (upi >= 3 && i == 28)
                            {
                                pre_cardlist.Add(i);
                                pre_cardlist.Add(i);
                                pre_cardlist.Add(i);
                            }
                        }

                    }
                }

                // The random index drawn from 0 to the pool size selects the unit returned.
                return pre_cardlist[Cobj.CobjFunc.GetRandomNum(0, pre_cardlist.Count)];
            }

            //特異なユニットは特別です
            public void CalcCardSetPoint_ForNaisei(int seiryoku)
            {
                // SPY placement. Free points get a score, sorted ascending. Each point is then
                // given the first unused spy whose column 19 matches a code derived from the units
                // already there, and leftover spies go to the first unassigned point.
                CardInfo[] card = GAMEDATA.S_Data[seiryoku].C_Data;
                System.Collections.Generic.List<CardInfo> using_card_list = new System.Collections.Generic.List<CardInfo>();
                System.Collections.Generic.List<bool> using_card_tf = new System.Collections.Generic.List<bool>();
                System.Collections.Generic.List<PointForCalc> using_point_list = new System.Collections.Generic.List<PointForCalc>();
                System.Collections.Generic.List<int> using_point_data = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<bool> using_point_tf = new System.Collections.Generic.List<bool>();

                int i, i2;
                //手持ちのスパイのみ詰め込み
                for (i = 0; i < S_Data.C_Data.Count; i++)
                {
                    // Only SPY-type cards from the ready snapshot are collected; the list stores
                    // the live CardInfo entries.
                    if (MD.GetInt(DDT.UNIT, S_Data.C_Data[i].CardType, 15) == (int)EUniqueUnitType.SPY)
                    {
                        using_card_list.Add(card[(S_Data.C_Data[i].CardNum)]);
                        using_card_tf.Add(false);
                    }
                }


                //ポイントのレア度
                for (i = 0; i < this.PoList.Count; i++)
                {
                    //他陣営に隣接しているか
                    int cur_rare = 0;
                    // Score +1 if any neighbour belongs to another faction; one such neighbour is
                    // enough, so the scan stops there.
                    for (i2 = 0; i2 < 4; i2++)
                    {
                        int cur_num = MD.GetInt(DDT.POINT, this.PoList[i].PointNum, 2 + i2);
                        if (cur_num != -1)
                        {
                            if (GAMEDATA.P_Data[cur_num].Syozoku != seiryoku)
                            {
                                cur_rare++;
                                break;
                            }
                        }
                    }

                    //空きカウント
                    int cur_syozoku = 0;
                    // Score +2 for exactly one empty slot. Points with two empty slots are
                    // skipped, and points with none stay in the list with their current score.
                    for (i2 = 0; i2 < ConstParam.POINT_PONUM; i2++)
                    {
                        if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[i2].Type == ConstParam.UNIT_NO)
                            cur_syozoku++;
                    }
                    // Example: a border point with one empty slot scores 3; an interior full point
                    // scores 0.
                    if (cur_syozoku == 1)
                        cur_rare += 2;
                    else if (cur_syozoku == 2)
                        continue;


                    //まだオーダーに所属していない
                    bool IsAller = true;

                    // Points already targeted by an earlier order (ToPoint1) are excluded, so
                    // placements from CalcCardSetPoint take priority.
                    for (i2 = 0; i2 < OrderList.Count; i2++)
                    {
                        if (this.PoList[i].PointNum == OrderList[i2].ToPoint1)
                        {
                            IsAller = false;
                            break;
                        }
                    }
                    if (IsAller)
                    {
                        if (using_point_list.Count == 0)
                        {
                            using_point_list.Add(this.PoList[i]);
                            using_point_data.Add(cur_rare);
                            using_point_tf.Add(false);
                        }
                        else
                        {
                            // The three using_point lists are parallel: point, score and assigned
                            // flag. They must be inserted at the same index.
                            for (i2 = 0; i2 < using_point_data.Count; i2++)
                            {
                                // A new point goes before the first entry with an equal or higher
                                // score, keeping the order ascending with new ties first. Example:
                                // scores [1, 3] plus a new 1 become [new 1, 1, 3].
                                if (using_point_data[i2] >= cur_rare)
                                {

                                    using_point_list.Insert(i2, this.PoList[i]);
                                    using_point_data.Insert(i2, cur_rare);
                                    using_point_tf.Insert(i2, false);
                                    break;
                                }
                                else
                                {
                                    if (i2 == using_point_data.Count - 1)
                                    {
                                        using_point_list.Add(this.PoList[i]);
                                        using_point_data.Add(cur_rare);
                                        using_point_tf.Add(false);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Scores are only needed for sorting; using_point_list and using_point_tf stay
                // aligned after this clear.
                using_point_data.Clear();

                //ドロップ性のもの
                for (i = 0; i < using_point_list.Count; i++)
                {
                    // Slots 0 and 1 are read directly, so this assumes every point has at least
                    // two slots.
                    int cur_point1 = GAMEDATA.P_Data[using_point_list[i].PointNum].Card[0].Type;
                    int cur_point2 = GAMEDATA.P_Data[using_point_list[i].PointNum].Card[1].Type;

                    // The spy goes to slot 1 when slot 0 is occupied, otherwise to slot 0.
                    int most_type = 0;
                    if (cur_point1 != ConstParam.UNIT_NO)
                        most_type = 1;


                    // Match code: 1 if either slot holds a DANMUKI unit, 2 if both slots are empty
                    // and the threat rate is at least 1, 3 if slot 0 holds a SOLDIER or MIXGENE
                    // unit, 0 otherwise. The first rule that applies wins.
                    int cur_on = 0;

                    if (MD.GetInt(DDT.UNIT, cur_point1, 15) == (int)EUniqueUnitType.DANMUKI || MD.GetInt(DDT.UNIT, cur_point2, 15) == (int)EUniqueUnitType.DANMUKI)
                        cur_on = 1;
                    else if(cur_point1 == ConstParam.UNIT_NO && cur_point2 == ConstParam.UNIT_NO && using_point_list[i].DiffenceTarget_Rate >= 1)
                        cur_on = 2;
                    else if(MD.GetInt(DDT.UNIT, cur_point1, 15) == (int)EUniqueUnitType.SOLDIER || MD.GetInt(DDT.UNIT, cur_point1, 15) == (int)EUniqueUnitType.MIXGENE)
                        cur_on = 3;


                    // The first unused spy whose column 19 equals the code is ordered here, and
                    // both the spy and the point are marked so neither is reused.
                    for (i2 = 0; i2 < using_card_list.Count; i2++)
                    {
                        if (MD.GetInt(DDT.UNIT, using_card_list[i2].Type, 19) == cur_on && using_card_tf[i2] == false)
                        {
                            using_point_tf[i] = true;
                            using_card_tf[i2] = true;
                            // The order carries the card's BaseCardListNum as its card value.
                            OrderList.Add(new Order(0, -1, -1, using_point_list[i].PointNum, most_type, using_card_list[i2].BaseCardListNum));
                            break;
                        }
                    }
                }



                //ドロップ性優先例外を取り除く
                for (i = 0; i < using_card_list.Count; i++)
                {
                    // Each spy left unmatched goes to the first point, in score order, that has no
                    // assignment yet. A spy with no unassigned point left gets no order.
                    if (using_card_tf[i] == false)
                    {
                        for (i2 = 0; i2 < using_point_list.Count; i2++)
                        {
                            int most_type = 0;
                            if (GAMEDATA.P_Data[using_point_list[i2].PointNum].Card[0].Type != ConstParam.UNIT_NO)
                                most_type = 1;

                            if (using_point_tf[i2] == false)
                            {
                                using_point_tf[i2] = true;
                                using_card_tf[i] = true;
                                OrderList.Add(new Order(0, -1, -1, using_point_list[i2].PointNum, most_type, using_card_list[i].BaseCardListNum));
                                break;
                            }
                        }
                    }
                }


            }


            //難民は特別です
            //ちょっと低い確率で七元老以外の陣営に侵略してきます
            public void CalcCardSetPoint_ForDoumei(int seiryoku)
            {
                // Invasion planning. It only acts when exactly one non-allied, non-independent
                // faction borders this one and that faction holds more than twice as many points.
                // In that case it places one ready card on a random free border point facing that
                // faction.
                CardInfo[] card = GAMEDATA.S_Data[seiryoku].C_Data;
                System.Collections.Generic.List<int> using_card_list = new System.Collections.Generic.List<int>();


                int i, i2;
                //手持ちの難民チェック
                for (i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // If any MAP-type card of this faction is already placed, nothing further is
                    // planned this turn.
                    CardInfo cur_card = GAMEDATA.S_Data[seiryoku].C_Data[i];
                    if (MD.GetInt(DDT.UNIT, cur_card.Type, 15) == (int)EUniqueUnitType.MAP && cur_card.CurNumUnitSetted >= 1)
                        return;
                }

                //使えるカードを取り出す
                for (i = 0; i < S_Data.C_Data.Count; i++)
                {
                    // The break keeps at most one card: the first ready, unplaced, non-MAP card in
                    // snapshot order.
                    if (MD.GetInt(DDT.UNIT, S_Data.C_Data[i].CardType, 15) != (int)EUniqueUnitType.MAP && card[S_Data.C_Data[i].CardNum].CurNumUnitSetted < 1 && card[S_Data.C_Data[i].CardNum].Time == 100)
                    {
                        using_card_list.Add(S_Data.C_Data[i].CardNum);
                        break;
                    }
                }

                // Without a usable card there is nothing to place.
                if (using_card_list.Count == 0)
                    return;

                //どの陣営を攻める？
                //出現できる侵略相手を検索し、一番れありてぃが高い場所を攻める
                //なんて形でこの難民は動きます
                System.Collections.Generic.List<int> seiryoku_list = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<int> seiryoku_list_cnt = new System.Collections.Generic.List<int>();
                System.Collections.Generic.List<int> seiryoku_list_cnt2 = new System.Collections.Generic.List<int>();
                // Collects bordering factions other than the independent one, counting border
                // contacts per faction; allied factions are never added.
                for (i = 0; i < PoList.Count; i++)
                {
                    for (i2 = 0; i2 < this.PoList[i].RP_Enemy.Count; i2++)
                    {
                        // Points of the independent faction are never counted as candidates.
                        if (this.PoList[i].RP_Enemy[i2].SeiryokuNum != ConstParam.DOKURITU_SEIRYOKU)
                        {
                            int cur_seiryoku = -1;
                            // A faction already in the list gets its contact count raised and is
                            // marked as seen.
                            for (int i3 = 0; i3 < seiryoku_list.Count; i3++)
                            {
                                if (PoList[i].RP_Enemy[i2].SeiryokuNum == seiryoku_list[i3])
                                {
                                    cur_seiryoku = this.PoList[i].RP_Enemy[i2].SeiryokuNum;
                                    seiryoku_list_cnt[i3]++;
                                    break;
                                }
                            }
                            // An allied faction is marked as seen without being counted, so the
                            // add step below skips it.
                            for (int i3 = 0; i3 < DoumeiSeiryokuList.Count; i3++)
                            {
                                if (PoList[i].RP_Enemy[i2].SeiryokuNum == DoumeiSeiryokuList[i3])
                                {
                                    cur_seiryoku = this.PoList[i].RP_Enemy[i2].SeiryokuNum;
                                    break;
                                }
                            }

                            // A new candidate starts with 1 contact; its point total is filled in
                            // afterwards.
                            if (cur_seiryoku == -1)
                            {
                                seiryoku_list.Add(this.PoList[i].RP_Enemy[i2].SeiryokuNum);
                                seiryoku_list_cnt.Add(1);
                                seiryoku_list_cnt2.Add(0);
                            }
                        }
                    }
                }

                // Each candidate's total point count is read from the faction data.
                for (i = 0; i < seiryoku_list.Count; i++)
                {
                    seiryoku_list_cnt2[i] = GAMEDATA.S_Data[seiryoku_list[i]].PointNum.Count;
                }

                int target_seiryoku = -1;

                int target_seiryoku_num = -1;

                // Two or more candidate factions stop the planning, so the comparison below only
                // ever sees one candidate.
                if (seiryoku_list.Count > 1)
                    return;

                // The candidate becomes the target only if its point count is more than double
                // this faction's. Example: 3 own points and a neighbour with 7 qualifies (7 > 6);
                // a neighbour with 6 does not.
                for (i = 0; i < seiryoku_list.Count; i++)
                {
                    if (target_seiryoku == -1)
                    {
                        // The faction's PointNum list gives its total number of points.
                        if (seiryoku_list_cnt2[i] > GAMEDATA.S_Data[seiryoku].PointNum.Count * 2)
                        {
                            target_seiryoku = seiryoku_list[i];
                            target_seiryoku_num = seiryoku_list_cnt[i];
                        }
                    }
                    else if (target_seiryoku_num < seiryoku_list_cnt[i])
                    {
                        target_seiryoku = seiryoku_list[i];
                        target_seiryoku_num = seiryoku_list_cnt[i];
                    }
                }

                if (target_seiryoku == -1)
                    return;



                //もう一度ポイントをチェックし、さっきの陣営に一番近い所を選別する
                System.Collections.Generic.List<int> fr_pnum_list = new System.Collections.Generic.List<int>();

                // Origins are own points bordering the target that no earlier order targets and
                // that have slot 0 or 1 empty.
                for (i = 0; i < PoList.Count; i++)
                {
                    // The test looks at whether any enemy neighbour of this point belongs to the
                    // chosen faction.
                    if (PoList[i].RP_Enemy.Exists(p => p.SeiryokuNum == target_seiryoku))
                    {
                        //自陣に軍隊出していなく
                        bool IsAller = true;

                        for (i2 = 0; i2 < OrderList.Count; i2++)
                        {
                            if (OrderList[i2].ToPoint1 == this.PoList[i].PointNum)
                                IsAller = false;
                        }

                        //移動元のポイントの選択肢の何れかに空きが存在ならば
                        if (IsAller)
                        {
                            // Only slots 0 and 1 are tested for space.
                            if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[0].Type == ConstParam.UNIT_NO ||
                                GAMEDATA.P_Data[this.PoList[i].PointNum].Card[1].Type == ConstParam.UNIT_NO)
                            {
                                fr_pnum_list.Add(this.PoList[i].PointNum);
                            }
                        }
                    }
                }

                int target_point = -1;

                //場所がみつからなければ終了
                if (fr_pnum_list.Count == 0)
                {
                    return;
                }
                else
                    target_point = fr_pnum_list[Cobj.CobjFunc.GetRandomNum(0, fr_pnum_list.Count)];

                //最後に侵略するカードの番号から空白地帯を探して侵略だー
                int syoki_syuiji = 0;
                // The card goes to slot 1 if slot 0 is occupied, otherwise slot 0. One random
                // point is chosen from the candidates.
                if (GAMEDATA.P_Data[target_point].Card[0].Type != ConstParam.UNIT_NO)
                    syoki_syuiji = 1;

                // With the single-card list the random pick always returns that card; its
                // BaseCardListNum goes into the order.
                int card_num = card[using_card_list[Cobj.CobjFunc.GetRandomNum(0, using_card_list.Count)]].BaseCardListNum;
                this.OrderList.Add(new Order(0, -1, -1, target_point, syoki_syuiji, card_num));

            }

            /// <summary>
            /// Per point, decides whether its units attack the best target, counter the main
            /// threat, or do nothing. The decision uses the Hantei scores and three inputs from the
            /// units present: the highest Time among combat units, a wound percentage, and two
            /// skill flags. Each chosen unit gets its own type-2 order.
            /// </summary>
            public void CalcAttack(int seiryoku)
            {
                for (int i = 0; i < this.PoList.Count; i++)
                {
                    // True only when every slot is empty.
                    bool isnounit = true;
                    for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                    {
                        if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[k].Type != ConstParam.UNIT_NO)
                        {
                            isnounit = false;
                        }
                    }

                    // True when at least one slot has not finished its turn.
                    bool taikikensaku = false;
                    for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                    {
                        if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[k].IsTurnEnd == false)
                        {
                            taikikensaku = true;
                        }
                    }


                    // Example: a SOLDIER with Time 80 and HP 60 of 80 gives time 80 and woundsrate
                    // 75. With several such units, time is the maximum and woundsrate comes from
                    // the last one scanned.
                    int time = 0;
                    bool IsSkillTime = false;
                    bool IsSkillAtaHea = false;
                    float woundsrate = 0;
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        // Slots marked -4 are skipped. For -5 and -2 the point's own CardInfo is
                        // used; any other value indexes the faction's card array.
                        if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].BaseCardListNum != -4)
                        {
                            bool IsNoCard = false;
                            if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].BaseCardListNum == -2)
                                IsNoCard = true;

                            CardInfo cur_card;
                            // A -5 marker always uses the card stored on the point, even when it
                            // is also not -2.
                            if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].BaseCardListNum == -5)
                                cur_card = GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j];
                            else
                            {
                                if (IsNoCard == false)
                                    cur_card = GAMEDATA.S_Data[seiryoku].C_Data[GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].BaseCardListNum];
                                else
                                    cur_card = GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j];
                            }


                            if (cur_card.IsTurnEnd == false)
                            {
                                int cur_utype = MD.GetInt(DDT.UNIT, cur_card.Type, 15);
                                // Only SOLDIER, MIXGENE and DANMUKI units feed time and
                                // woundsrate.
                                if (cur_utype == (int)EUniqueUnitType.SOLDIER || cur_utype == (int)EUniqueUnitType.MIXGENE || cur_utype == (int)EUniqueUnitType.DANMUKI)
                                {
                                    if (time < cur_card.Time)
                                        time = cur_card.Time;
                                    // HP is taken from the point's own card even when cur_card
                                    // came from the faction array.
                                    woundsrate = GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].HP * 100 / (float)(GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].HP_Max);
                                }
                                // Column 7 >= 1 sets the timed-skill flag; column 9 >= 1 sets the
                                // other flag only while the unit is at full HP.
                                if (MD.GetInt(DDT.UNIT, cur_card.Type, 7) >= 1)
                                    IsSkillTime = true;
                                if (MD.GetInt(DDT.UNIT, cur_card.Type, 9) >= 1)
                                {
                                    if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].HP == GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].HP_Max)
                                        IsSkillAtaHea = true;
                                }
                            }
                        }
                    }

                    //ここから攻撃しようかどうかの判断をする
                    //検索ユニットを持っているか
                    //まだユニットに攻撃指示を出していないか
                    //時間的に攻撃できるか
                    //攻撃対象のカードが存在するか 

                    //防御対象のカードが存在するか
                    //防御対象を攻撃してもいいのか

                    /*
                    オーダーが確定するのは、
                    1.主人公陣の都市がある
                    2.主人公以外の都市が周囲に並んでいなく、むしろ侵略するチャンスである
                            距離が0か1
                    3.絶対防御する必要性がない

                    すると判定が二つ成立する
                    
                    攻撃判定
                    1.主人公陣の都市がある
                    2.防御対象が侵略に適切である。 
                            侵略の時はだいたい主人公が襲い掛かるようなサインを送ってくるので防御する必要がなくなります。

                    防御判定
                    1.適切な防御ユニットを使えた際定義
                    2.最もぴんちなポイント
                     * 
                     */

                    bool IsOrderAtack = false;
                    bool IsOrderDiffence = false;

                    // The attack path needs units, at least one unit still active, and a target.
                    // The threat tests then allow an attack when there is no threat, when the
                    // threat is the target itself at rate 2.0 or less, or when the rate is 2.3 or
                    // less.
                    if (isnounit == false && taikikensaku != false && this.PoList[i].AttackTarget != -1)
                    {
                        // No recorded threat means an attack is always allowed.
                        if (this.PoList[i].DiffenceTarget == -1)//安心
                            IsOrderAtack = true;
                        else if (this.PoList[i].DiffenceTarget == this.PoList[i].AttackTarget && this.PoList[i].DiffenceTarget_Rate <= 2.0f)
                            IsOrderAtack = true;
                        else if (this.PoList[i].DiffenceTarget_Rate <= 1.3f && CL8G.GameLevel < 2)
                            IsOrderAtack = true;
                        else if (this.PoList[i].DiffenceTarget_Rate <= 2.3f)
                            IsOrderAtack = true;

                        // Any skill flag, time of 75 or more, or 55 percent HP or more forces the
                        // attack whatever the threat. Example: threat rate 3.0 with time 80 still
                        // attacks.
                        if (IsSkillTime || IsSkillAtaHea || time >= 75 || woundsrate >= 55.0f || time > 80)
                            IsOrderAtack = true;
                    }
                    else if (isnounit == false)
                    {
                        // Without an attack target, the point skips when every unit has finished
                        // or there is no threat. Otherwise it counters the threat under stricter
                        // triggers: time of 80 or more or 60 percent HP or more.
                        if (taikikensaku == false)
                            continue;
                        if (this.PoList[i].DiffenceTarget == -1)
                            continue;
                        // Either skill flag also triggers the counter, the same as on the attack
                        // path.
                        if (IsSkillTime || IsSkillAtaHea || time >= 80 || woundsrate >= 60.0f || time > 80)
                            IsOrderDiffence = true;
                    }

                    // Attacks on an allied faction's point are never ordered.
                    if (IsOrderAtack)
                    {
                        bool a = false;
                        // The owner of the target point is looked up in the alliance list.
                        for (int k = 0; k < this.DoumeiSeiryokuList.Count; k++)
                        {
                            if (this.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[this.PoList[i].AttackTarget].Syozoku)
                            {
                                a = true;
                                break;
                            }
                        }

                        if (!a)
                        {
                            // Every slot holding a unit that is still active and is not a SPY gets
                            // its own type-2 order against the same target.
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                if (this.PoList[i].UnitType[j] != ConstParam.UNIT_NO)
                                {
                                    if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].IsTurnEnd == false)
                                    {
                                        if (MD.GetInt(DDT.UNIT, this.PoList[i].UnitType[j], 15) != (int)EUniqueUnitType.SPY)
                                        {

                                            // The target slot is the lower-HP one. If only one
                                            // slot is occupied, that slot is used; if both are,
                                            // slot 1 is used when slot 0 has more HP, otherwise
                                            // slot 0. Example: HP 50 and 30 gives slot 1.
                                            int subpoint = 0;
                                            int sub1 = GAMEDATA.P_Data[this.PoList[i].AttackTarget].Card[0].Type;
                                            int sub2 = GAMEDATA.P_Data[this.PoList[i].AttackTarget].Card[1].Type;
                                            if (sub1 == ConstParam.UNIT_NO && sub2 == ConstParam.UNIT_NO)
                                                subpoint = 0;
                                            else if (sub1 == ConstParam.UNIT_NO && sub2 != ConstParam.UNIT_NO)
                                                subpoint = 1;
                                            else if (sub1 != ConstParam.UNIT_NO && sub2 == ConstParam.UNIT_NO)
                                                subpoint = 0;
                                            else if (GAMEDATA.P_Data[this.PoList[i].AttackTarget].Card[0].HP > GAMEDATA.P_Data[this.PoList[i].AttackTarget].Card[1].HP)
                                                subpoint = 1;
                                            else
                                                subpoint = 0;
                                            this.OrderList.Add(new Order(2, this.PoList[i].PointNum, j, this.PoList[i].AttackTarget, subpoint, -1));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (IsOrderDiffence)
                    {
                        // Counter-attacks on allied faction points are skipped just as attacks
                        // are.
                        bool a = false;
                        for (int k = 0; k < this.DoumeiSeiryokuList.Count; k++)
                        {
                            if (this.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Syozoku)
                            {
                                a = true;
                                break;
                            }
                        }

                        if (!a)
                        {

                            // IsMine marks a mine-type unit (EUnit.地雷) in slot 0, IsMine2 one in
                            // slot 1. They are only checked when the timed-skill flag is set or
                            // time is below 70.
                            bool IsMine = false;
                            bool IsMine2 = false;

                            // Outside that condition both flags stay false and mines do not change
                            // the slot choice.
                            if (IsSkillTime || time < 70)
                            {

                                CardInfo[] tar_info_card = GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Card;

                                for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                                {
                                    if (tar_info_card[j].Type == (int)EUnit.地雷)
                                    {
                                        if (j == 0)
                                            IsMine = true;
                                        else
                                            IsMine2 = true;
                                    }
                                }
                            }

                            // Slot choice follows the attack path but steers away from mined
                            // slots. Example: both slots occupied, slot 0 stronger and slot 1
                            // mined, so slot 0 is used. When every candidate slot is mined,
                            // IsMine3 blocks the order.
                            for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                            {
                                bool IsMine3 = false;
                                if (this.PoList[i].UnitType[j] != ConstParam.UNIT_NO)
                                {
                                    if (GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].IsTurnEnd == false)
                                    {
                                        if (MD.GetInt(DDT.UNIT, this.PoList[i].UnitType[j], 15) != (int)EUniqueUnitType.SPY)
                                        {
                                            int subpoint = 0;
                                            int target1 = GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Card[0].Type;
                                            int target2 = GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Card[1].Type;
                                            // With both slots empty there is nothing to avoid, so
                                            // slot 0 is used.
                                            if (target1 == ConstParam.UNIT_NO && target2 == ConstParam.UNIT_NO)
                                                subpoint = 0;
                                            else if (target1 == ConstParam.UNIT_NO && target2 != ConstParam.UNIT_NO)
                                            {
                                                if (!IsMine2)
                                                    subpoint = 1;
                                                else
                                                    IsMine3 = true;
                                            }

                                            else if (target1 != ConstParam.UNIT_NO && target2 == ConstParam.UNIT_NO)
                                            {
                                                if (!IsMine)
                                                    subpoint = 0;
                                                else
                                                    IsMine3 = true;
                                            }
                                            else if (GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Card[0].HP > GAMEDATA.P_Data[this.PoList[i].DiffenceTarget].Card[1].HP)
                                            {
                                                if (!IsMine2)
                                                    subpoint = 1;
                                                else if (!IsMine)
                                                    subpoint = 0;
                                                else
                                                    IsMine3 = true;
                                            }
                                            else
                                            {
                                                if (!IsMine)
                                                    subpoint = 0;
                                                else if (!IsMine2)
                                                    subpoint = 1;
                                                else
                                                    IsMine3 = true;
                                            }

                                            // An order is added only when a mine-free slot was
                                            // found.
                                            if (!IsMine3)
                                                this.OrderList.Add(new Order(2, this.PoList[i].PointNum, j, this.PoList[i].DiffenceTarget, subpoint, -1));


                                        }
                                    }
                                }
                            }
                        }

                    }
                }

            }

            /// <summary>
            /// Moves units from interior points (no enemy neighbour) toward friendly neighbours
            /// that border an enemy. Each unit gets at most one type-1 order.
            /// </summary>
            public void CalcUnitMove(int seiryoku)
            {

                //危険と判定されているポイントにあるユニットを、いい感じに移動させよう
                for (int i = 0; i < this.PoList.Count; i++)
                {
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        int cur_cardnum = MD.GetInt(DDT.UNIT, this.PoList[i].UnitType[j], 15);
                        // Eligible slots hold a non-MAP unit whose column-15 lookup is not -1 and
                        // that has not finished its turn, on a point where IsNextEnemyArea returns
                        // -1, meaning no enemy neighbour.
                        if (cur_cardnum != (int)EUniqueUnitType.MAP && cur_cardnum != -1 && GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].IsTurnEnd == false && this.PoList[i].IsNextEnemyArea() == -1.0f)
                        {
                            int tar = -1;
                            float tar_status = -1;

                            // RP_My entries are first-level snapshots with their own RP_Enemy, so
                            // IsNextEnemyArea on them gives real results.
                            for (int i2 = 0; i2 < this.PoList[i].RP_My.Count; i2++)
                            {
                                // A neighbour needs a free slot and no existing order targeting
                                // it. This includes an order just added for another slot of this
                                // same point, so two units spread to different neighbours.
                                if (this.PoList[i].RP_My[i2].GetEmptySubPoint() != -1 && this.PoList[i].RP_My[i2].IsAreadyOrder(this.OrderList) == false)
                                {
                                    float status = this.PoList[i].RP_My[i2].IsNextEnemyArea();

                                    // The first neighbour that borders an enemy is used.
                                    // tar_status starts at -1, so tar is always set before the
                                    // order is built.
                                    if (status != -1)
                                    {
                                        if (tar_status < status)
                                        {
                                            tar = this.PoList[i].RP_My[i2].PointNum;
                                            tar_status = status;
                                        }

                                        // The destination slot is the neighbour's first free slot
                                        // at the moment of planning.
                                        this.OrderList.Add(new Order(1, this.PoList[i].PointNum, j, tar, this.PoList[i].RP_My[i2].GetEmptySubPoint(), -1));
                                        break;

                                    }
                                }
                            }
                        }
                    }
                }

            }

            /// <summary>
            /// Gives a type-4 order to at most one unit per point on points not directly bordering
            /// an enemy, meaning distance 1 or more.
            /// </summary>
            public void CalcUnitDelete(int seiryoku)
            {
                for (int i = 0; i < this.PoList.Count; i++)
                {
                    //敵が近づいてきていないならば、
                    if (this.PoList[i].NearEnemyPointDistanse() >= 1)
                    {

                        //ポイント保持カードが攻撃や防御を停止し なおかつ 終了指示が出されていない 場合、
                        for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                        {
                            // Same eligibility test as CalcUnitMove: not MAP, lookup not -1, and
                            // not finished for the turn.
                            int cur_cardnum = MD.GetInt(DDT.UNIT, this.PoList[i].UnitType[j], 15);
                            if (cur_cardnum != (int)EUniqueUnitType.MAP && cur_cardnum != -1 && GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].IsTurnEnd == false)
                            {
                                int cur_base = GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].BaseCardListNum;
                                // Slot markers below -1 are skipped; the value is then used as an
                                // index into the faction's cards.
                                if (cur_base >= -1)
                                {
                                    // Only a unit whose faction card shows Time of exactly 100 is
                                    // chosen.
                                    if (GAMEDATA.S_Data[seiryoku].C_Data[cur_base].Time == 100)
                                    {
                                        // The break limits each point to one such order.
                                        this.OrderList.Add(new Order(4, this.PoList[i].PointNum, j, -1, -1, -1));
                                        break;
                                    }
                                }

                            }
                        }


                    }
                }
            }


            //関連付けるデータたちの初期化から敵陣の選別まで行う
            public void CalcForFirst(int seiryoku)
            {

                // Previous snapshots and orders are ended first, then everything is rebuilt from
                // live data for the given faction.
                if (this.S_Data != null)
                    this.S_Data.End();

                if (this.OrderList != null)
                {
                    for (int i = 0; i < this.OrderList.Count; i++)
                    {
                        this.OrderList[i].End();
                    }
                    this.OrderList.Clear();
                }
                // A new list replaces the cleared one, so references to the old list held
                // elsewhere are not updated.
                this.OrderList = new System.Collections.Generic.List<Order>();


                //主人公陣営データ作成
                this.S_Data = new SeiryokuForCalc(seiryoku);



                //陣営にあるポイントを格納
                if (this.PoList == null)
                    this.PoList = new System.Collections.Generic.List<PointForCalc>();
                else
                {
                    for (int i = 0; i < this.PoList.Count; i++)
                        this.PoList[i].End();
                    this.PoList.Clear();
            
                }
                // The alliance list of the static E_Data is emptied, not this instance's, so this
                // must run on the instance stored in CL8G.E_Data.
                CL8G.E_Data.DoumeiSeiryokuList.Clear();

                // One snapshot per owned point, each with its own neighbour tree.
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (GAMEDATA.P_Data[i].Syozoku == seiryoku)
                        this.PoList.Add(new PointForCalc(i, seiryoku));
                }

                // Alliances are inferred from MAP-type units, and duplicates are never added.
                for (int i = 0; i < this.PoList.Count; i++)
                {
                    bool rintai = false;
                    for (int j = 0; j < ConstParam.POINT_PONUM; j++)
                    {
                        if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[this.PoList[i].PointNum].Card[j].Type, 15) == (int)EUniqueUnitType.MAP)
                            rintai = true;
                    }

                    // If an own point holds a MAP unit, every bordering faction except the
                    // independent one is recorded.
                    if (rintai)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            int cur = MD.GetInt(DDT.POINT, this.PoList[i].PointNum, 2 + j);
                            if (cur != -1)
                            {
                                if (GAMEDATA.P_Data[cur].Syozoku != ConstParam.DOKURITU_SEIRYOKU)
                                {
                                    bool alart = true;
                                    for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
                                    {
                                        if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[cur].Syozoku)
                                        {
                                            alart = false;
                                            break;
                                        }
                                    }
                                    if (alart)
                                    {
                                        CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[cur].Syozoku);
                                    }
                                }
                            }
                        }
                    }

                    // If an enemy neighbour holds a MAP unit, that neighbour's owner is recorded,
                    // including the independent faction.
                    for (int j = 0; j < this.PoList[i].RP_Enemy.Count; j++)
                    {
                        int num = this.PoList[i].RP_Enemy[j].PointNum;
                        rintai = false;
                        for (int k = 0; k < ConstParam.POINT_PONUM; k++)
                        {
                            if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[num].Card[k].Type, 15) == (int)EUniqueUnitType.MAP)
                                rintai = true;
                        }

                        if (rintai)
                        {

                            bool alart = true;
                            for (int k = 0; k < CL8G.E_Data.DoumeiSeiryokuList.Count; k++)
                            {
                                if (CL8G.E_Data.DoumeiSeiryokuList[k] == GAMEDATA.P_Data[num].Syozoku)
                                {
                                    alart = false;
                                    break;
                                }
                            }

                            if (alart)
                            {
                                CL8G.E_Data.DoumeiSeiryokuList.Add(GAMEDATA.P_Data[num].Syozoku);
                            }
                        }
                    }
                }


            }


            /// <summary>
            /// Scores every owned point. It must run after CalcForFirst and before Think, since
            /// placement and attack planning read the targets and rates set here.
            /// </summary>
            public void Hantei(int seiryoku)
            {
                for (int i = 0; i < this.PoList.Count; i++)
                {
                    this.PoList[i].Hantei();
                }
            }

            //このCPUが技術を消費できているならばfalse 消費する予定のカードがなければtrue
            public bool Gijyutu_UseHantei(int seiryoku)
            {
                // Spends the faction's technology on one random card. Cards at level 0 come first;
                // otherwise any affordable, unplaced, non-MAP, non-SPY card not at level 50
                // qualifies. Returns true only when nothing qualifies.
                CardInfo[] card = GAMEDATA.S_Data[seiryoku].C_Data;
                System.Collections.Generic.List<int> cardnum_list = new System.Collections.Generic.List<int>();

                System.Collections.Generic.List<int> not_setcardnum_list = new System.Collections.Generic.List<int>();

                // First pass: level-0, non-MAP cards with a type whose upgrade cost is within the
                // faction's technology.
                for (int i = 0; i < card.Length; i++)
                {
                    int cur_uunq = MD.GetInt(DDT.UNIT, card[i].Type, 15);
                    if (card[i].Type != ConstParam.UNIT_NO && cur_uunq != (int)EUniqueUnitType.MAP && card[i].UnitLevel_CardList == 0 && card[i].Gijyutu <= GAMEDATA.S_Data[seiryoku].Gijyutu)
                    {
                        cardnum_list.Add(i);
                        if (cur_uunq != (int)EUniqueUnitType.SPY)
                        {
                            not_setcardnum_list.Add(i);
                        }
                    }
                }
                // The fallback list is only built when the first pass finds nothing.
                if (cardnum_list.Count == 0)//もし候補がなければ、値段の高いが自分が知っている中では最大のユニットを探そう
                {
                    for (int i = 0; i < card.Length; i++)
                    {
                        if (card[i].Type != ConstParam.UNIT_NO && MD.GetInt(DDT.UNIT, card[i].Type, 15) != (int)EUniqueUnitType.MAP && MD.GetInt(DDT.UNIT, card[i].Type, 15) != (int)EUniqueUnitType.SPY && card[i].UnitLevel_CardList != 50 && card[i].Gijyutu <= GAMEDATA.S_Data[seiryoku].Gijyutu && card[i].CurNumUnitSetted == 0)
                        {
                            if (card[i].UnitLevel_CardList <= 0 || MD.GetInt(DDT.UNIT, card[i].Type, 15) != (int)EUniqueUnitType.SPY)
                            {
                                cardnum_list.Add(i);
                            }


                        }
                    }

                    if (cardnum_list.Count == 0)//もし候補がなければ、終了
                    {
                        return true;
                    }
                }

                //候補からランダムに選んで、コストを消費し、ユニットレベルを上げる

                int num3 = cardnum_list[Cobj.CobjFunc.GetRandomNum(0, cardnum_list.Count)];
                // A level-0 card gets LevelSet(1, ...) twice, once with true and once with false
                // as the second argument; any other card gets its level plus one.
                if (GAMEDATA.S_Data[seiryoku].C_Data[num3].UnitLevel_CardList == 0)
                {
                    GAMEDATA.S_Data[seiryoku].C_Data[num3].LevelSet(1, true, true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);

                    GAMEDATA.S_Data[seiryoku].C_Data[num3].LevelSet(1, false, true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);
                }
                else
                {
                    GAMEDATA.S_Data[seiryoku].C_Data[num3].LevelSet(GAMEDATA.S_Data[seiryoku].C_Data[num3].UnitLevel_CardList + 1, true, true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);
                }
                //もう一回使用可能にする
                GAMEDATA.S_Data[seiryoku].C_Data[num3].Time = 100;

                // The cost paid is the card's price before the recalculation below.
                GAMEDATA.S_Data[seiryoku].Gijyutu = GAMEDATA.S_Data[seiryoku].Gijyutu - GAMEDATA.S_Data[seiryoku].C_Data[num3].Gijyutu;

                // The new price is column 2 × (1 + 0.5 × level), using the level the card holds
                // after LevelSet. Example: base 100 at level 1 gives 150, and at level 2 gives
                // 200.
                float kyouka_mag = 1.0f + (GAMEDATA.S_Data[seiryoku].C_Data[num3].UnitLevel_CardList * 0.5f);
                GAMEDATA.S_Data[seiryoku].C_Data[num3].Gijyutu = (int)(MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[seiryoku].C_Data[num3].Type, 2) * kyouka_mag);

                return false;

            }


            /// <summary>
            /// Runs the planners in a fixed order, so later ones see earlier orders. Placement, spy
            /// placement and invasion run for every faction except the independent one; attack,
            /// move and withdrawal run for all. Spy placement, invasion and CalcUnitMove skip
            /// points already targeted by earlier orders.
            /// </summary>
            public void Think(int seiryoku)
            {
                // The independent faction skips all three placement planners.
                if (seiryoku != ConstParam.DOKURITU_SEIRYOKU)
                {
                    this.CalcCardSetPoint(seiryoku);
                    this.CalcCardSetPoint_ForNaisei(seiryoku);
                    this.CalcCardSetPoint_ForDoumei(seiryoku);
                }

                //到着地点を決める
                this.CalcAttack(seiryoku);
                //増援部隊を送る
                this.CalcUnitMove(seiryoku);
                //不要ポイントのユニットを削る
                this.CalcUnitDelete(seiryoku);


            }


            //-------------------------------------- ここから計算終了の後の構造体クラス

            //すべての情報が終わった後で確定される行動オーダーを格納していきます。
            public class Order : IDisposable
            {
                /// <summary>
                /// Type -1 until set by the constructor.
                /// </summary>
                public int Type = -1;

                public int BasePoint1 = -1;
                public int BasePoint2 = -1;
                public int ToPoint1 = -1;
                public int ToPoint2 = -1;
                public int TargetCardNum = -1;

                /// <summary>
                /// 0 means a type-2 order targets a player-owned point; -1 for everything else.
                /// </summary>
                public int IsNeedMove = -1;

                /// <summary>
                /// Stores the two source and two target indices plus a card value, whose meaning
                /// depends on the type. Type 4 passes -1 as the target point.
                /// </summary>
                public Order(int type, int po_base1, int po_base2, int po_target1, int po_target2, int card)
                {
                    Type = type;
                    BasePoint1 = po_base1;
                    BasePoint2 = po_base2;
                    ToPoint1 = po_target1;
                    ToPoint2 = po_target2;
                    TargetCardNum = card;

                    // The && short-circuits, so P_Data is indexed only for type 2; other types may
                    // pass -1 as the target without an out-of-range index.
                    if (type == 2 && GAMEDATA.P_Data[po_target1].Syozoku == CL8G.PlayerSyozoku)
                        IsNeedMove = 0;//マップ中央への行軍、が必要だわ。
                    else
                        IsNeedMove = -1;



                }

                public void Dispose()
                {
                    
                }

                public void End()
                {
                    Dispose();
                }

                /// <summary>
                /// Returns false while the shared WaitTimer is still counting down, decreasing it
                /// by the frame delta on each call. After that, type 2 waits until the target
                /// slot's effect reports ready. Example: 0.5 with deltas of 0.2 goes to 0.3 and
                /// 0.1, returning false both times; the third call clamps it to 0 and continues.
                /// </summary>
                public bool IsResultSyoriOk()
                {
                    bool ret = true;

                    // The timer belongs to the static E_Data, so one wait holds back every order
                    // checked during it.
                    if (CL8G.E_Data.WaitTimer != 0.0f)
                    {
                        CL8G.E_Data.WaitTimer -= (float)Cobj.GV.P_System.GetDeltaTime(true);
                        if (CL8G.E_Data.WaitTimer <= 0.0f)
                            CL8G.E_Data.WaitTimer = 0.0f;
                        else
                            return false;
                    }
                    // Types 0, 1, 3, 4 and 5 are ready at once; unknown types show a message box
                    // and still return true.
                    switch (this.Type)
                    {
                        case 2:
                            if (GAMEDATA.P_Data[this.ToPoint1].Effect[this.ToPoint2].IsOkNextEffect())
                                ret = true;
                            else
                                ret = false;
                            break;
                        case 3:
                            ret = true;
                            break;
                        case 0:
                            
                            break;
                        case 1:

                            break;
                        case 4:
                            break;
                        case 5:
                            break;
                        default:
                            System.Windows.Forms.MessageBox.Show("実装されていない処理です：IsResultSyoriOK");
                            break;
                    }

                    return ret;
                }



            }

            //戦闘の随時処理を元にした結果たちです
            public class AttackResult : IDisposable
            {
                //AllySyoukyoDamageの後に実行する防御有りでのダメージ
                public int ToArea_Diffence;
                /// <summary>
                /// These values are copied from the constructor arguments; the lists are stored by
                /// reference.
                /// </summary>
                public int ToArea_DiffenceDown;
                public System.Collections.Generic.List<int> ToArea_CardHP;
                public int BaseArea_CardHP;
                public int BaseArea_CardDamage2
                {
                    get
                    {
                        return _BaseArea_CardDamage2;
                    }
                    set
                    {
                        _BaseArea_CardDamage2 = value;
                    }
                }
                private int _BaseArea_CardDamage2;

                public System.Collections.Generic.List<int> ToArea_CardSeni;
                public int BaseArea_CardSeni;
                public System.Collections.Generic.List<int> ToArea_CardDamage;

                //攻撃する側の、二枚同時攻撃における生HP減少量
                public int BaseArea_CardDamage;
                public System.Collections.Generic.List<bool> TarIsBattle;
                public bool IsAreaChange;
                public int Status = -1;
                public bool IsKyoten_Damage;
                public int PlayerAreaDirectAttacked_Ponum = -1;


                /// <summary>
                /// Stores every argument as given. The lists are the caller's own objects, since
                /// List is a reference type.
                /// </summary>
                public AttackResult(int diffence, int diffencedown, System.Collections.Generic.List<bool> tar_isbattle, 
                    System.Collections.Generic.List<int> tocard_hp, int basecard_hp, 
                    System.Collections.Generic.List<int> tocard_seni, int basecard_seni, 
                    System.Collections.Generic.List<int> tocard_damage, int basecard_damage,
                    int basecard_damage2, int status, bool issyozokuchange, int isplayerareadirectattack, bool iskyoten_damage)
                {
                    this.ToArea_DiffenceDown = diffencedown;
                    this.ToArea_Diffence = diffence;
                    this.TarIsBattle = tar_isbattle;
                    this.ToArea_CardHP = tocard_hp;
                    this.ToArea_CardSeni = tocard_seni;
                    this.ToArea_CardDamage = tocard_damage;
                    this.BaseArea_CardHP = basecard_hp;
                    this.BaseArea_CardSeni = basecard_seni;
                    this.BaseArea_CardDamage = basecard_damage;
                    this.BaseArea_CardDamage2 = basecard_damage2;
                    this.Status = status;
                    this.IsAreaChange = issyozokuchange;
                    PlayerAreaDirectAttacked_Ponum = isplayerareadirectattack;
                    IsKyoten_Damage = iskyoten_damage;
                }

                public void Dispose()
                {

                }

                /// <summary>
                /// Clearing the three lists empties the same list objects the caller passed to the
                /// constructor.
                /// </summary>
                public void End()
                {
                    this.ToArea_CardHP.Clear();
                    this.ToArea_CardSeni.Clear();
                    this.ToArea_CardDamage.Clear();
                    this.Dispose();
                }


            }

            //内政の計算結果です
            public class NaiseiResult : IDisposable
            {
                /// <summary>
                /// Per-point domestic result fields, filled and read outside the code shown here.
                /// </summary>
                public int ZeiSyuunyuu;
                public int HattenExpUpPoint;
                public int HattenUpPoint;
                public int GijyutuUpPoint;
                public int DiffenceUpPoint;
                public int HPUp;
                public int ExpUp;
                public int Support;

                public int PointNum = -1;

                /// <summary>
                /// Only the point number is set; the other fields start at 0.
                /// </summary>
                public NaiseiResult(int pointnum)
                {
                    PointNum = pointnum;
                }

                /// <summary>
                /// Zeroes the gain fields but leaves ZeiSyuunyuu and PointNum unchanged.
                /// </summary>
                public void Reset()
                {
                    this.HattenUpPoint = 0;
                    this.HattenExpUpPoint = 0;
                    this.GijyutuUpPoint = 0;
                    this.DiffenceUpPoint = 0;
                    this.HPUp = 0;
                    this.ExpUp = 0;
                    this.Support = 0;
                }

                public void SetNaiseiResult(int s_num)
                {



                }

                public void Dispose()
                {

                }

                public void End()
                {

                }
            }


            //-------------------------------------- ここから処理に必要な変数クラス



            public ENEMY_TURN CurEnemyFuncNum;






        }
    }
}
