/*
 * Provides the shared runtime pieces: a prioritised task list, per-frame globals for elapsed time
 * and mouse input, random numbers, a comma-splitting line reader and a DirectSound effect player.
 * TaskList keeps tasks in a doubly linked list sorted by Prio, runs them in that order each frame,
 * and unlinks finished tasks during the same pass. GV's SystemData and InputData must be updated
 * at the start of each frame, before any task reads them. InputData turns raw up/down booleans
 * into press, hold and release edges by comparing each button with its state from the previous
 * frame.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using Microsoft.DirectX.DirectSound;

namespace Cobj
{
    public enum TaskState
    {
        RUN,
        END
    }

    public enum TaskType
    {
        MAIN,
        EDIT
    }

    public enum BUTTONDATA
    {
        MOUSELEFT,
        MOUSERIGHT
    }

    /// <summary>
    /// OFF：離している PUSH：押した瞬間 ON：押し続け LEFT：離した瞬間
    /// </summary>
    public enum BUTTONSTATUS
    {
        OFF,
        PUSH,
        ON,
        LEFT
    }

    /// <summary>
    /// Taskのリスト　Prio順に毎フレームProcを呼ぶ
    /// </summary>
    public class TaskList
    {
        private Task TopTask;

        public void Add(Task task)
        {
            // A task with a lower Prio than the head becomes the new head. A task with equal Prio
            // goes after the head.
            if (TopTask == null || task.Prio < TopTask.Prio)
            {
                task.NextTask = TopTask;
                if (TopTask != null) { TopTask.PrevTask = task; }
                TopTask = task;
                return;
            }
            Task cur = TopTask;
            // Walks past every task whose Prio is less than or equal to the new one, so tasks with
            // equal priority run in insertion order. For a list 1, 3, 3, 5, a new 3 is placed
            // after the second 3.
            while (cur.NextTask != null && cur.NextTask.Prio <= task.Prio)
            {
                cur = cur.NextTask;
            }
            task.NextTask = cur.NextTask;
            task.PrevTask = cur;
            if (cur.NextTask != null) { cur.NextTask.PrevTask = task; }
            cur.NextTask = task;
        }

        public void Proc()
        {
            for (Task cur = TopTask; cur != null; cur = cur.NextTask)
            {
                // Remove does not clear cur.NextTask, so the loop still advances to the task that
                // followed the one just removed.
                if (cur.State == TaskState.END)
                {
                    Remove(cur);
                }
                else
                {
                    cur.Proc();
                }
            }
        }

        /// <summary>
        /// リストから外し、終了処理を呼ぶ
        /// </summary>
        public void Remove(Task task)
        {
            if (task.PrevTask != null) { task.PrevTask.NextTask = task.NextTask; }
            else { TopTask = task.NextTask; }
            if (task.NextTask != null) { task.NextTask.PrevTask = task.PrevTask; }
            // End is called only after the task has been unlinked. The removed task's own Prev and
            // Next links are left unchanged.
            task.End();
        }

        public void End()
        {
            // Removes tasks from the head until the list is empty, so each remaining task's End
            // runs in Prio order.
            while (TopTask != null)
            {
                Remove(TopTask);
            }
        }
    }

    /// <summary>
    /// ゲーム全体の変数
    /// </summary>
    public static class GV
    {
        public static SystemData P_System = new SystemData();
        public static InputData P_Input = new InputData();
        public static GameData GD = new GameData();

        public class SystemData
        {
            private double DeltaTime;

            /// <summary>
            /// フレームの始めに前フレームの経過秒をセット
            /// </summary>
            public void Update(double sec)
            {
                DeltaTime = sec;
            }

            /// <summary>
            /// 前フレームの経過秒　trueのときは止まった時に飛ばないよう上限をかける
            /// </summary>
            public double GetDeltaTime(bool islimit)
            {
                // The cap is 0.1 seconds: a 0.5-second frame reports 0.1 with islimit and 0.5
                // without it.
                if (islimit && DeltaTime > 0.1)
                {
                    return 0.1;
                }
                return DeltaTime;
            }
        }

        public class InputData
        {
            private Point CurPoint;
            private BUTTONSTATUS[] Status = new BUTTONSTATUS[2];

            /// <summary>
            /// フレームの始めにウィンドウのマウス状態をセット
            /// </summary>
            public void Update(Point p, bool left, bool right)
            {
                CurPoint = p;
                // Each button's new status depends on its previous one, so Update must run exactly
                // once per frame. Calling it twice would turn PUSH into ON and LEFT into OFF
                // within the same frame.
                Status[(int)BUTTONDATA.MOUSELEFT] = NextStatus(Status[(int)BUTTONDATA.MOUSELEFT], left);
                Status[(int)BUTTONDATA.MOUSERIGHT] = NextStatus(Status[(int)BUTTONDATA.MOUSERIGHT], right);
            }

            private static BUTTONSTATUS NextStatus(BUTTONSTATUS before, bool isdown)
            {
                // Transitions: up to down gives PUSH, staying down gives ON, down to up gives
                // LEFT, and staying up gives OFF. PUSH and LEFT therefore last for exactly one
                // Update.
                bool wasdown = before == BUTTONSTATUS.PUSH || before == BUTTONSTATUS.ON;
                if (isdown) { return wasdown ? BUTTONSTATUS.ON : BUTTONSTATUS.PUSH; }
                return wasdown ? BUTTONSTATUS.LEFT : BUTTONSTATUS.OFF;
            }

            public Point GetCurPoint()
            {
                return CurPoint;
            }

            public BUTTONSTATUS GetButtonData(BUTTONDATA button)
            {
                return Status[(int)button];
            }
        }

        public class GameData
        {
            /// <summary>
            /// マップのずらし量
            /// </summary>
            public Point MoveData = Point.Empty;
        }
    }

    public class CobjTimer
    {
        public float Timer;
        public int Max;
        public int Min;
        public int Speed;

        public CobjTimer(float timer, int max, int min, int speed)
        {
            Timer = timer;
            Max = max;
            Min = min;
            Speed = speed;
        }
    }

    public static class CobjFunc
    {
        private static Random Rand = new Random();

        /// <summary>
        /// min以上max未満の乱数
        /// </summary>
        public static int GetRandomNum(int min, int max)
        {
            // All calls share one Random instance. max is exclusive, min equal to max returns min,
            // and min greater than max throws.
            return Rand.Next(min, max);
        }
    }

    /// <summary>
    /// テキストファイルを一行ずつ読み、カンマで分ける
    /// </summary>
    public class CobjSR
    {
        private StreamReader SR;
        public string[] SplitData;

        public CobjSR(string path, bool iscrypt)
        {
            // Reads the file as UTF-8 and keeps it open until End closes it.
            SR = new StreamReader(path, Encoding.UTF8);
        }

        public void Read(int line)
        {
            // Each call consumes the next line of the stream. At end of file ReadLine returns
            // null, and Split then throws.
            SplitData = SR.ReadLine().Split(',');
        }

        public void End()
        {
            SR.Close();
        }
    }
}

namespace Cobj.Sound
{
    /// <summary>
    /// 効果音　DirectSoundのバッファで鳴らす
    /// </summary>
    public class CobjSound
    {
        private SecondaryBuffer Buffer;

        public CobjSound(string path)
        {
            Buffer = new SecondaryBuffer(path);
        }

        public void Play()
        {
            Buffer.Play();
        }
    }
}
