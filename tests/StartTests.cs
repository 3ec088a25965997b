/*
 * Checks how each program task starts by reading the mode controller and pixels of the back
 * buffer. The main task is driven through faction choice and confirmation, then a map number is
 * watched until it expires. The edit task is started directly and checked frame by frame for when
 * its start window appears.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using Cobj.Graphic;
using Codex_Priledex;
using Xunit;

namespace CodexPriledex.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Colors are compared as ARGB ints because Color equality also compares the color's name
        /// state, not just its channels.
        /// </summary>
        private static readonly int Back = Color.FromArgb(24, 40, 32).ToArgb();

        [Fact]
        public void MainTask_TwoClicksOnAFactionStartTheGame()
        {
            Game.Start();
            Assert.Equal(MAINMODE.GAMESTART, CL8MC.GetCurMMode());
            // Something other than background is drawn 20 pixels above point 0 on the start
            // screen.
            Assert.NotEqual(Back, GDevice.BackBuffer.GetPixel(GAMEDATA.P_Data[0].X, GAMEDATA.P_Data[0].Y - 20).ToArgb());

            // Point 3 cannot be chosen, so the player faction stays -1.
            Game.ClickSlot(3, 0);
            Assert.Equal(-1, CL8G.PlayerSyozoku);
            Game.ClickSlot(0, 0);
            Assert.Equal(0, CL8G.PlayerSyozoku);
            Assert.Equal(0, CL8G.CurSelectPoint1);
            // Until confirmation, (900, 20) still shows only background; after it something is
            // drawn there.
            Assert.Equal(Back, GDevice.BackBuffer.GetPixel(900, 20).ToArgb());

            Game.ClickSlot(0, 0);
            Game.Frame(0, 0);
            Assert.Equal(MAINMODE.MAIN_MY, CL8MC.GetCurMMode());
            Assert.Equal(-1, CL8G.CurSelectPoint1);
            Assert.NotEqual(Back, GDevice.BackBuffer.GetPixel(900, 20).ToArgb());

            //マップの数字は時間がたつと消える
            CL8G.SuujiController.SetSuuji(0, 12, GAMEDATA.P_Data[0].X, GAMEDATA.P_Data[0].Y, 0, true);
            // SuujiList is private, so reflection reads its count; with a cap of 30 frames at 0.1
            // each, the number must clear within that time.
            FieldInfo list = typeof(SuujiSystem).GetField("SuujiList", BindingFlags.NonPublic | BindingFlags.Instance);
            Game.RunUntil(() => ((System.Collections.IList)list.GetValue(CL8G.SuujiController)).Count == 0, 30);
        }

        [Fact]
        public void EditTask_LoadsThenDrawsItsStartWindow()
        {
            // Game.Start is not used, so statics are not reset here and the working directory is
            // set by hand.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Program.Start(new[] { "edit" });
            Game.Frame(0, 0);
            // The first frame still shows only background; the gray window appears on the second.
            Assert.Equal(Back, GDevice.BackBuffer.GetPixel(10, 10).ToArgb());
            Game.Frame(0, 0);
            Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), GDevice.BackBuffer.GetPixel(10, 10).ToArgb());
        }
    }
}
