/*
 * Tests effect billboard storage and playback, and the deferred mode switch in CL8MC. The effect
 * test writes to a new temporary folder named with a GUID, reloads it, and drives playback by
 * feeding fixed time steps to GV.P_System.Update before each Draw. It also checks that failed
 * saves and loads still leave a later save working.
 */
using System;
using System.IO;
using Cobj;
using Codex_Priledex;
using Microsoft.DirectX;
using Xunit;

namespace CodexPriledex.Tests
{
    public class EngineTests
    {
        [Fact]
        public void EffectBillboard_SavesLoadsAndPlaysFrames()
        {
            // Lets the relative texture path "data/tex/2.png" resolve from the test binaries'
            // folder.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            string path = Path.Combine(Path.GetTempPath(), "effect" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            EffectBillboard effect = new EffectBillboard(path, true);
            effect.AddTexture("data/tex/2.png");
            effect.AddNewEffectData();
            effect.AddNewEffectData();
            // Effect 0 has two frames of 0.125 s each. Over them alpha goes from 0 to 200, scale
            // from 1 to 3 and position from (0,0,0) to (2,4,0), and the next-effect numbers are -1
            // and then 1.
            effect.SetEffectData(0, 0, new[] { 0, 0 }, new[] { 0, 1 }, new[] { 0.125f, 0.125f }, new[] { 0, 200 }, new[] { 1f, 3f },
                                 new[] { -1, 1 }, new[] { new Vector3(0, 0, 0), new Vector3(2, 4, 0) });
            effect.SetEffectData(1, 0, new[] { 0 }, new[] { 2 }, new[] { 0.125f }, new[] { 100 }, new[] { 2f },
                                 new[] { -2 }, new[] { new Vector3(1, 1, 0) });
            effect.SaveData();

            EffectBillboard load = new EffectBillboard(path);
            Assert.Equal(1, load.GetNumTex());
            Assert.Equal(2, load.GetNumEffect());
            Assert.Equal(200, load.GetUseAlpha(0, 1));
            Assert.Equal(3f, load.GetUseScale(0, 1));
            Assert.Equal(4f, load.GetUsePosition(0, 1, 1));
            Assert.Equal(-2, load.GetUseNextEffectNum(1, 0));

            //フレームの途中は前後の値の間
            GV.P_System.Update(0.0625);
            Assert.Equal(0, load.Draw());
            Assert.Equal(100f, load.CurrentAlpha);
            Assert.Equal(2f, load.CurrentScale);
            Assert.Equal(1f, load.CurrentPosition.X);
            Assert.Equal(2f, load.CurrentPosition.Y);
            //次のフレームの次エフェクト番号1へ
            load.Draw();
            Assert.Equal(1, load.CurrentEffectNum);
            Assert.Equal(100f, load.CurrentAlpha);
            Assert.Equal(1f, load.CurrentPosition.X);
            //-2で停止
            load.Draw();
            Assert.Equal(0, load.Draw());
            Assert.Equal(-1, load.Draw());

            //フレームの無いエフェクトへ切り替えても描画しない
            effect.AddNewEffectData();
            // Effect 1 now points to the newly added effect 2, which has no frames, so playback
            // ends with Draw returning -1.
            effect.SetEffectData(1, 0, new[] { 0 }, new[] { 2 }, new[] { 0.125f }, new[] { 100 }, new[] { 2f },
                                 new[] { 2 }, new[] { new Vector3(1, 1, 0) });
            effect.ChangeAnimNum(1);
            effect.Draw();
            Assert.Equal(-1, effect.Draw());

            //保存や読み込みに失敗してもファイルは閉じて、次の保存ができる
            effect.SetEffectData(2, 0, new[] { 0, 0 }, new[] { 0 }, new[] { 0.125f }, new[] { 100 }, new[] { 2f },
                                 new[] { -1 }, new[] { new Vector3(1, 1, 0) });
            // The third array has two entries while the others have one, so SaveData throws
            // IndexOutOfRangeException.
            Assert.Throws<IndexOutOfRangeException>(() => effect.SaveData());
            // A second line that is not a number makes loading throw FormatException.
            File.WriteAllText(path + "/main.dat", "1\nx\n");
            Assert.Throws<FormatException>(() => new EffectBillboard(path));
            effect.SetEffectData(2, 0, new[] { 0 }, new[] { 0 }, new[] { 0.125f }, new[] { 100 }, new[] { 2f },
                                 new[] { -1 }, new[] { new Vector3(1, 1, 0) });
            effect.SaveData();
            Assert.Equal(3, new EffectBillboard(path).GetNumEffect());
        }

        [Fact]
        public void CL8MC_ModeChangesOnNextFrame()
        {
            // SetNextMode only records the request. Update applies it, keeping the previous mode
            // as the before-mode and the second argument, 3, as the sub mode.
            CL8MC.SetNextMode(MAINMODE.MAIN_MY);
            CL8MC.Update();
            CL8MC.SetNextMode(MAINMODE.MAIN_ENEMY, 3);
            Assert.Equal(MAINMODE.MAIN_MY, CL8MC.GetCurMMode());
            CL8MC.Update();
            Assert.Equal(MAINMODE.MAIN_ENEMY, CL8MC.GetCurMMode());
            Assert.Equal(3, CL8MC.GetCurSMode());
            Assert.Equal(MAINMODE.MAIN_MY, CL8MC.GetBeforeMMode());
            CL8MC.Update();
            Assert.Equal(MAINMODE.MAIN_ENEMY, CL8MC.GetBeforeMMode());
        }
    }
}
