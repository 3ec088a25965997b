/*
 * Holds the game's data: constants, mode enums, the CSV master tables, per-point and per-faction
 * state, mode switching, sound effects, and the defeat/capture message. MD.Load must run before
 * anything that asks for the unit count. SeiryokuData sizes InitUnitLevel from that count, and
 * GAMEDATA.Load and GAMETEXData.Load size their arrays the same way. GAMEDATA.Load rebuilds every
 * point, faction and card from scratch and resets the turn, so it serves both the first start and
 * each new game. CL8MC only queues a mode change, which takes effect at the next Update call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Cobj;
using Cobj.Sound;

namespace Codex_Priledex
{
    public static class ConstParam
    {
        /// <summary>
        /// Each point has this many unit slots. Loops over a point's Card and Effect arrays use it
        /// as their bound.
        /// </summary>
        public const int POINT_PONUM = 2;
        public const int CARD_MAX = 24;
        public const int SEIRYOKUNUM = 12;
        public const int DOKURITU_SEIRYOKU = 11;
        public const int POINTNUM = 80;
        //マップに描くポイント（最初のシナリオのポイント）
        public const int POINT_INIT_LASTSCENARIO = 48;
        //ユニットの行数-1　ユニットなし
        public const int UNIT_NO = 30;
        /// <summary>
        /// Subtracted from a point's X and Y before a 32x32 mark is drawn there, which puts the
        /// mark's centre on the point.
        /// </summary>
        public const int POINT_HOSEI = 16;
        public const int TURN_RIMIT = 50;
    }

    public enum MAINMODE
    {
        TITLE,
        GAMESTART,
        MAIN_MY,
        MAIN_ENEMY,
        SELECT
    }

    public enum DMAIN_MY
    {
        /// <summary>
        /// These values are sub-mode numbers passed to CL8MC as plain ints. MainGameTask also uses
        /// sub-mode 10 as the wait after an attack.
        /// </summary>
        SELECT = 0,
        UNIT_CUSTOM = 3
    }

    public enum DSELECT
    {
        WIN_LOG = 0,
        WIN_TOMELL = 2,
        CARD_CHANGE = 4
    }

    public enum EUniqueUnitType
    {
        SOLDIER,
        MIXGENE,
        DANMUKI,
        SPY = 3,
        MAP = 4
    }

    public enum EUnit
    {
        キューベ, ジラード, バルティス, ビロワ, ロト, マシューエセル, ゼロ, オリヴィア, アキト, アリエッタ,
        ヘビンセント, レイカ, ハルト, グレムリン, ミューレ, フェルナンド, アクシア, イポポタマス, チトギリ, 地雷
    }

    public enum DDT
    {
        UNIT,
        POINT,
        SEIRYOKU
    }

    /// <summary>
    /// マスターデータ　data/md/表名_オプション番号.csv（1行目は見出し、各行は 名前,列0,列1,...）
    /// </summary>
    public static class MD
    {
        /// <summary>
        /// Indexed by (int)DDT, with one table per kind.
        /// </summary>
        private static string[][] Names = new string[3][];
        private static int[][][] Data = new int[3][][];

        public static void Load()
        {
            SelectOptionNum(DDT.UNIT, 0);
            SelectOptionNum(DDT.POINT, 0);
            SelectOptionNum(DDT.SEIRYOKU, 0);
        }

        /// <summary>
        /// 表のオプションnを使う（例　シナリオごとの勢力表）
        /// </summary>
        public static void SelectOptionNum(DDT ddt, int num)
        {
            // Reads data/md/<DDT name>_<num>.csv; for example, DDT.POINT with num 2 reads
            // data/md/POINT_2.csv. The first line is skipped as a heading, so a file of n lines
            // gives n − 1 rows.
            string[] lines = File.ReadAllLines("data/md/" + ddt.ToString() + "_" + num + ".csv", Encoding.UTF8);
            Names[(int)ddt] = new string[lines.Length - 1];
            Data[(int)ddt] = new int[lines.Length - 1][];
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cell = lines[i].Split(',');
                Names[(int)ddt][i - 1] = cell[0];
                // Each row's array is as long as its own cell count minus the name, so rows may
                // differ in length. Any cell after the name that is not an integer makes int.Parse
                // throw.
                Data[(int)ddt][i - 1] = new int[cell.Length - 1];
                for (int j = 1; j < cell.Length; j++)
                {
                    Data[(int)ddt][i - 1][j - 1] = int.Parse(cell[j]);
                }
            }
        }

        public static int GetInt(DDT ddt, int num, int col)
        {
            // Indexes directly with no range check, so an out-of-range row or column throws.
            return Data[(int)ddt][num][col];
        }

        public static string GetName(DDT ddt, int num)
        {
            return Names[(int)ddt][num];
        }

        public static int GetDataNum(DDT ddt)
        {
            // Returns the number of data rows, which excludes the heading line.
            return Data[(int)ddt].Length;
        }
    }

    /// <summary>
    /// 勢力の情報
    /// </summary>
    public class SeiryokuData
    {
        public List<int> PointNum = new List<int>();
        /// <summary>
        /// A new SeiryokuData has every card slot null until GAMEDATA.Load fills them.
        /// </summary>
        public CardInfo[] C_Data = new CardInfo[ConstParam.CARD_MAX];
        public float Gijyutu;
        public float Reika;
        public int Sisan;
        /// <summary>
        /// Sized from the unit table when the object is created, so MD must already be loaded. The
        /// array does not change size if a different unit table is selected later.
        /// </summary>
        public int[] InitUnitLevel = new int[MD.GetDataNum(DDT.UNIT)];
    }

    public static class GAMEDATA
    {
        public static PointData[] P_Data;
        public static SeiryokuData[] S_Data;
        //DATA0～：シナリオごとの所属ポイント　DATA5：初期技術力　DATA6：撃破時のスキル
        public static object[][,] DATA;
        public static int Turn = 1;
        public static int AllGame_NumPlay = 0;
        public static int IsEnemyCardDraw = -1;

        public static int[] Skill_UnitLvUp;
        public static int[] Skill_HojyoSkill;
        public static bool[] Skill_UnitInitKoyou;
        public static int[] Skill_UnitType_SkillGet;
        public static int[] Skill_Jyunbi_Up_Bonus = new int[2];
        public static int[] Skill_Seni_Up_Bonus = new int[2];
        public static int Skill_Syoki_Gijyutu_Up;
        public static float Skill_Get_Gijyutu_Rate;
        public static int Attack_Kuroikiri;
        public static int Diffence_Kuroikiri;
        public static int Attack_All;
        public static int Diffence_All;
        public static int Reika_Get_Up;

        /// <summary>
        /// マスターデータからポイント、勢力、カードを作る
        /// </summary>
        public static void Load()
        {
            // Loads option 0 of every master table before any unit-count-sized array below is
            // created.
            MD.Load();
            int unitnum = MD.GetDataNum(DDT.UNIT);
            Turn = 1;
            Skill_UnitLvUp = new int[unitnum];
            Skill_HojyoSkill = new int[unitnum];
            Skill_UnitInitKoyou = new bool[unitnum];
            Skill_UnitType_SkillGet = new int[unitnum];
            for (int i = 0; i < unitnum; i++)
            {
                // -1 marks that the unit has no such skill.
                Skill_UnitLvUp[i] = -1;
                Skill_HojyoSkill[i] = -1;
            }

            // There are seven slots, DATA0 to DATA6. A missing file leaves its slot null instead
            // of failing.
            DATA = new object[7][,];
            for (int k = 0; k < DATA.Length; k++)
            {
                string path = "data/DATA" + k + ".csv";
                if (!File.Exists(path)) { continue; }
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                string[] first = lines[0].Split(',');
                // The column count comes from the first line. A later line with more cells would
                // index past the array and throw, and a line with fewer cells leaves nulls. Every
                // cell is stored as a string.
                DATA[k] = new object[lines.Length, first.Length];
                for (int i = 0; i < lines.Length; i++)
                {
                    string[] cell = lines[i].Split(',');
                    for (int j = 0; j < cell.Length; j++) { DATA[k][i, j] = cell[j]; }
                }
            }

            P_Data = new PointData[ConstParam.POINTNUM];
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                P_Data[i] = new PointData(i);
                //ユニットなしの状態にする
                for (int s = 0; s < ConstParam.POINT_PONUM; s++)
                {
                    P_Data[i].Card[s].ToNoUnit(ConstParam.DOKURITU_SEIRYOKU, false);
                }
            }

            S_Data = new SeiryokuData[ConstParam.SEIRYOKUNUM];
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
            {
                S_Data[s] = new SeiryokuData();
            }
            for (int s = 0; s < ConstParam.SEIRYOKUNUM; s++)
            {
                for (int i = 0; i < ConstParam.CARD_MAX; i++)
                {
                    // Each faction gets CARD_MAX cards. Card i is configured with SetData(i, s)
                    // and remembers i as its base list number.
                    S_Data[s].C_Data[i] = new CardInfo(i, 0, 100, 0);
                    S_Data[s].C_Data[i].SetData(i, s);
                    S_Data[s].C_Data[i].BaseCardListNum = i;
                }
            }
        }

        /// <summary>
        /// 敵ターン前の各ポイントの状態を記録
        /// </summary>
        public static void CalcBeforeFrameData()
        {
            for (int i = 0; i < ConstParam.POINTNUM; i++)
            {
                // Only slot 0 of each point is recorded.
                P_Data[i].BeforeCardType = P_Data[i].Card[0].Type;
                P_Data[i].BeforeHP = P_Data[i].Card[0].HP;
                P_Data[i].BeforeSeni = P_Data[i].Card[0].Seni;
            }
        }
    }

    /// <summary>
    /// モード管理　次のモードは次フレームの始めに切り替わる
    /// </summary>
    public static class CL8MC
    {
        private static MAINMODE CurMMode = MAINMODE.TITLE;
        private static MAINMODE BeforeMMode = MAINMODE.TITLE;
        private static MAINMODE NextMMode = MAINMODE.TITLE;
        private static int CurSMode;
        private static int NextSMode;
        private static bool IsNext;

        /// <summary>
        /// s_mode defaults to 0. A second call in the same frame overwrites the first one.
        /// </summary>
        public static void SetNextMode(MAINMODE m_mode, int s_mode = 0)
        {
            NextMMode = m_mode;
            NextSMode = s_mode;
            IsNext = true;
        }

        /// <summary>
        /// フレームの始めに呼ぶ
        /// </summary>
        public static void Update()
        {
            // BeforeMMode is set on every call, so after a switch it holds the old mode for
            // exactly one frame and then equals the current mode.
            BeforeMMode = CurMMode;
            if (IsNext)
            {
                CurMMode = NextMMode;
                CurSMode = NextSMode;
                IsNext = false;
            }
        }

        public static MAINMODE GetCurMMode()
        {
            return CurMMode;
        }

        public static int GetCurSMode()
        {
            return CurSMode;
        }

        public static MAINMODE GetBeforeMMode()
        {
            return BeforeMMode;
        }
    }

    /// <summary>
    /// 効果音
    /// </summary>
    public static class CL7M
    {
        public static CobjSound ButtonClickSound;
        public static CobjSound SkillGetSound;
        public static CobjSound UnitResetSound;
        public static CobjSound ConfuseSound;

        public static void Load()
        {
            // The paths are relative to the current directory, and each sound is loaded once here.
            ButtonClickSound = new CobjSound("data/sound/ButtonClick.wav");
            SkillGetSound = new CobjSound("data/sound/SkillGet.wav");
            UnitResetSound = new CobjSound("data/sound/UnitReset.wav");
            ConfuseSound = new CobjSound("data/sound/Confuse.wav");
        }
    }

    public static class CL7G
    {
        public static MojiSystem MojiController;
        public static SkillGetMessage SGet_Interface;
    }

    /// <summary>
    /// 勢力撃破・都市占領のメッセージを数秒表示
    /// </summary>
    public class SkillGetMessage
    {
        /// <summary>
        /// Bold 24-pixel white text at (260, 360), capped at 60 characters.
        /// </summary>
        private TextDraw MessageText = new TextDraw(true, 24, Color.White, 260, 360, 60, false);
        private float Timer;

        public void SetSkillGetMessage(bool isseiryoku, int num)
        {
            string name = "";
            if (isseiryoku)
            {
                name = MD.GetName(DDT.SEIRYOKU, num);
            }
            else
            {
                // Scans all POINTNUM points for one whose column 23 equals num. If several match,
                // the last one wins. If none matches, the name stays empty and only the suffix is
                // shown.
                for (int i = 0; i < ConstParam.POINTNUM; i++)
                {
                    if (MD.GetInt(DDT.POINT, i, 23) == num) { name = MD.GetName(DDT.POINT, i); }
                }
            }
            MessageText.SetMessage(name + (isseiryoku ? " を撃破しました" : " を占領しました"), false);
            // The message is shown for 3 seconds of capped frame time.
            Timer = 3f;
        }

        public void Draw()
        {
            if (Timer <= 0f) { return; }
            // Uses the capped delta, so a long pause consumes at most 0.1 seconds of the timer.
            // The frame that drops Timer to 0 or below still draws once.
            Timer -= (float)GV.P_System.GetDeltaTime(true);
            MessageText.Draw();
        }

        public void End()
        {
            MessageText.End();
        }
    }

    public static class GAMETEXData
    {
        public static Tex2D UnitMarkTex;

        public static void Load()
        {
            UnitMarkTex = new Tex2D(2, MD.GetDataNum(DDT.UNIT), 0f, 0f, 32, 32);
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // Marks are laid out 32 per row starting at atlas y 960: unit 33 maps to u 32, v
                // 992.
                UnitMarkTex.SetTexUV(i, 32 * (i % 32), 960 + 32 * (i / 32), 32, 32);
            }
        }
    }
}
