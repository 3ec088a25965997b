/*
 * Defines a task node linked into a list through PrevTask and NextTask, whose Proc runs the
 * MainFunc callback selected by FuncNumber.
 */
#nullable disable annotations
namespace Cobj;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using System;
using System.Windows.Forms;

public delegate void taskMainFunc();

public class Task : IDisposable
{
    public taskMainFunc[] MainFunc;

    public TaskState State;
    public int      Prio = 0;         // 優先度
    public TaskType   Type = 0;         // Taskの種類
    public int IsRewriteTexture = -1;
    public Task       PrevTask;         // TaskListの前のTask
    public Task       NextTask;         // TaskListの次のTask
    public int        FuncNumber;       // 呼ぶ関数の番号

    public void Dispose()
    {
    }

    /// <summary>
    /// Taskの終了処理
    /// </summary>
    public virtual void End()
    {
        Dispose();  // Disposeを呼ぶ
    }

    public virtual void Proc()
    {
        // FuncNumber must index into MainFunc; a null array or an out-of-range number throws
        // before any callback runs.
        MainFunc[FuncNumber]();
    }
}
