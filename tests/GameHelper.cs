/*
 * Drives the game from tests the way the program's own loop does. Start resets static game state,
 * calls Program.Start and runs two idle frames. Frame hands Program.Frame a fixed 0.1 step, a
 * mouse point and button flags, and Click and RightClick send one pressed frame and then one
 * released frame at the same point. ClickSlot, StartAs and RunUntil build on these, and because
 * the state is static and shared, test parallelization is turned off for the assembly.
 */
using System;
using System.Drawing;
using System.IO;
using Codex_Priledex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CodexPriledex.Tests
{
    /// <summary>
    /// プログラムと同じようにタスクを起動し、ウィンドウと同じようにマウスを渡してフレームを回す
    /// </summary>
    public static class Game
    {
        public static void Start(params string[] args)
        {
            // Relative file paths then resolve against the test assembly's folder, whatever
            // directory the runner started in.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // These statics outlive a single test, so they are reset here; -1 stands for no chosen
            // faction, as StartTests asserts.
            CL8G.PlayerSyozoku = -1;
            CL8G.IsEnding = -1;
            GAMEDATA.AllGame_NumPlay = 0;
            GAMEDATA.Skill_Syoki_Gijyutu_Up = 0;
            CL8G.ResetForDataLoad();
            Program.Start(args);
            // Two idle frames let the task get past startup before the caller reads the mode or
            // the back buffer.
            Frame(0, 0);
            Frame(0, 0);
        }

        public static void Frame(int x, int y, bool left = false, bool right = false)
        {
            Program.Frame(0.1, new Point(x, y), left, right);
        }

        public static void Click(int x, int y)
        {
            // Code watching for a button change sees the press on the first frame and the release
            // on the second.
            Frame(x, y, true);
            Frame(x, y);
        }

        public static void RightClick(int x, int y)
        {
            Frame(x, y, false, true);
            Frame(x, y);
        }

        /// <summary>
        /// ポイントのマス（0 or 1）の中心
        /// </summary>
        public static void ClickSlot(int p_num, int sub)
        {
            // Slot 1 sits 32 pixels right of slot 0; for a point at (100, 200), ClickSlot(p, 1)
            // clicks (132, 200).
            Click(GAMEDATA.P_Data[p_num].X + 32 * sub, GAMEDATA.P_Data[p_num].Y);
        }

        /// <summary>
        /// 勢力の拠点を2回クリックしてプレイヤーのターンまで進める
        /// </summary>
        public static void StartAs(int p_num)
        {
            Start();
            // The first click picks the faction owning p_num and the second confirms it; the extra
            // frame lets the mode switch before the check.
            ClickSlot(p_num, 0);
            ClickSlot(p_num, 0);
            Frame(0, 0);
            Assert.Equal(MAINMODE.MAIN_MY, CL8MC.GetCurMMode());
        }

        public static void RunUntil(Func<bool> cond, int max = 5000)
        {
            // The loop stops once cond is true or after max frames, whichever comes first.
            for (int i = 0; i < max && !cond(); i++)
            {
                Frame(0, 0);
            }
            // A timeout fails the test here instead of letting it carry on silently.
            Assert.True(cond());
        }
    }
}
