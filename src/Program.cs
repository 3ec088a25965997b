/*
 * Runs a WinForms game loop. Main points the working directory at the executable's folder, builds
 * the task list from the command line, shows MainForm until it closes, and then calls End. While
 * the form is open, its timer calls Program.Frame with the seconds elapsed and the mouse state.
 * Frame updates time, input and mode, clears the device and processes Tasks. The form then
 * repaints by copying GDevice.BackBuffer onto itself. Start has to run before the form exists,
 * because every frame uses Tasks.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cobj;
using Cobj.Graphic;

namespace Codex_Priledex
{
    public static class Program
    {
        /// <summary>
        /// Shared by Start, Frame and End, and null until Start runs.
        /// </summary>
        public static TaskList Tasks;

        [STAThread]
        public static void Main(string[] args)
        {
            // Makes relative data paths resolve against the executable's folder, whatever
            // directory the game was launched from.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Start(args);
            Application.Run(new MainForm());
            End();
        }

        /// <summary>
        /// 引数 edit のときはエディットタスク、それ以外はメインゲームタスクを動かす
        /// </summary>
        public static void Start(string[] args)
        {
            Tasks = new TaskList();
            // Only an exact, case-sensitive first argument "edit" selects the edit task, while no
            // arguments or any other value start the main game.
            if (args.Length > 0 && args[0] == "edit")
            {
                Tasks.Add(new EditModeTask());
            }
            else
            {
                Tasks.Add(new MainGameTask());
            }
        }

        /// <summary>
        /// 1フレーム分　経過時間、マウス、モード切替、タスク処理
        /// </summary>
        public static void Frame(double sec, Point mouse, bool left, bool right)
        {
            GV.P_System.Update(sec);
            GV.P_Input.Update(mouse, left, right);
            // CL8MC.Update runs before Tasks.Proc, so a mode requested during one frame's tasks
            // takes effect at the start of the next frame.
            CL8MC.Update();
            // Clearing before Tasks.Proc means each frame's tasks draw onto an empty back buffer.
            GDevice.Clear();
            Tasks.Proc();
        }

        public static void End()
        {
            Tasks.End();
            CL8G.End();
        }
    }

    /// <summary>
    /// 1024x768のウィンドウ　タイマーでフレームを回し、バックバッファを表示する
    /// </summary>
    public class MainForm : Form
    {
        private Timer FrameTimer = new Timer();
        private Stopwatch Watch = Stopwatch.StartNew();
        private Point MousePoint;
        /// <summary>
        /// Index 0 is the left button and 1 the right, as ButtonNum maps them; IsDown follows the
        /// button now, while IsPushed latches a press until the next frame consumes it.
        /// </summary>
        private bool[] IsDown = new bool[2];
        private bool[] IsPushed = new bool[2];

        public MainForm()
        {
            Text = "Codex Priledex";
            ClientSize = new Size(GDevice.WIDTH, GDevice.HEIGHT);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            DoubleBuffered = true;
            FrameTimer.Interval = 16;
            FrameTimer.Tick += OnFrame;
            FrameTimer.Start();
        }

        private static int ButtonNum(MouseButtons b)
        {
            // Any other button maps to -1, which the mouse handlers ignore.
            return b == MouseButtons.Left ? 0 : b == MouseButtons.Right ? 1 : -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            MousePoint = e.Location;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            MousePoint = e.Location;
            int n = ButtonNum(e.Button);
            if (n == -1) { return; }
            IsDown[n] = true;
            IsPushed[n] = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            MousePoint = e.Location;
            int n = ButtonNum(e.Button);
            if (n != -1) { IsDown[n] = false; }
        }

        private void OnFrame(object sender, EventArgs e)
        {
            // The first tick also counts the time since the form was built, because the stopwatch
            // starts at field initialisation.
            double sec = Watch.Elapsed.TotalSeconds;
            Watch.Restart();
            //フレームの間に押して離したクリックも1フレームは押した状態にする
            Program.Frame(sec, MousePoint, IsDown[0] || IsPushed[0], IsDown[1] || IsPushed[1]);
            // The latch is cleared only after Frame has seen it, so a quick click reaches exactly
            // one frame.
            IsPushed[0] = false;
            IsPushed[1] = false;
            // Invalidate queues OnPaint, which shows the buffer this frame just drew.
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(GDevice.BackBuffer, 0, 0);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopping the timer keeps frames from running after the window closes, before Main
            // goes on to call End.
            FrameTimer.Stop();
            base.OnFormClosed(e);
        }
    }
}
