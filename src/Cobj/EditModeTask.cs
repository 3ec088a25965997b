
/*
 * Runs as a two-step task: Load_0 creates a 512-pixel square texture and sets FuncNumber to 1, the
 * index of DrawInitWindow_1, which then draws that texture.
 */
namespace Cobj
{
    /// <summary>
    /// エディット専用タスク
    /// </summary>
    public class EditModeTask : Task
    {
        Tex2D SystemTex = null;

        public EditModeTask()
        {
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = new taskMainFunc(Load_0);
            MainFunc[1] = new taskMainFunc(DrawInitWindow_1);
        }
        /// <summary>
        /// ロード前の　新規　＝　既存　を選択
        /// </summary>
        public void Load_0()
        {
            SystemTex = new Tex2D(true, 1, 0, 0,512 ,512 );
            SystemTex.SetTexUV(0, 0, 0, 512, 512);

            FuncNumber = 1;
        }

        /// <summary>
        /// 開始ウィンドウを描写
        /// </summary>
        public void DrawInitWindow_1()
        {
            SystemTex.Draw();
        }

        public override void End()
        {
            // The null check covers End arriving before Load_0 has created the texture.
            if (SystemTex != null) { SystemTex.End(); }
            base.End();
        }
    }
}
