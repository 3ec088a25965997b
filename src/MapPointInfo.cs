/*
 * Draws an info panel over each map point: a frame, an optional city-name plate, the faction name
 * on a background, a number from the point's Diffence value, and a blinking highlight frame on a
 * point under attack. The constructor creates every texture and fills its UV entries once. Draw
 * walks the point table each frame and hands each eligible point to Draw_EachPoint, which picks UV
 * entry 0 or 1 for the frame-style textures by faction and mode. The blink timers are fields
 * shared by all points rather than kept per point. End releases the textures and then calls
 * Dispose.
 */
using System;
using Cobj;
using System.Drawing;

namespace Codex_Priledex
{
	/// <summary>
	/// 拠点情報の表示
	/// </summary>
	public class MapPointInfo : IDisposable
	{
		/// <summary>
		/// UV entry 0 is drawn for the player's faction and entry 1 for every other faction.
		/// </summary>
		private Tex2D InfoWakuTex; //ポイント情報枠　アンチエイリアスかけた透過枠
		private Tex2D InfoWakuTex_Flush;//ポイント情報枠　アンチエイリアスかけた透過枠　点滅用
		private Tex2D SeiryokuNameTex;
		private Tex2D HattenBackTex;
		private Tex2D SeiryokuNameBack_Tex;
		private Tex2D CityNameBackTex;
		private Tex2D CityNameTex;
		private CobjSuuji SuujiSystem;
		/// <summary>
		/// Collects delta time; each time it reaches 0.04 it resets to zero and CurBattleTimer2
		/// goes up by one.
		/// </summary>
		private float CurBattleTimer;//現在の交戦国表示のタイマー
		/// <summary>
		/// The blink frame is drawn while this count is odd, so it is shown and hidden on alternate
		/// 0.04-second steps.
		/// </summary>
		private int CurBattleTimer2;//現在の交戦国表示のタイマー
		/// <summary>
		/// Counted only on the direct-attack path; at 16 it clears the attacked point, so that
		/// blink lasts at least 16 × 0.04 = 0.64 seconds.
		/// </summary>
		private int CurBattleFlashCount;

		private TextDraw DebugText;

		public MapPointInfo()
		{
			InfoWakuTex = new Tex2D(0, 2, 501, 300, 128, 64);
			InfoWakuTex_Flush = new Tex2D(0, 2, 0, 0, 128, 128);
			HattenBackTex = new Tex2D(2, 2, 0, 0, 32, 32);

			int a;

			for (a = 0; a < 2; a++)
			{
				InfoWakuTex.SetTexUV(a, 832 - 50 * a, 50 + 64 * a, 128, 64);
				HattenBackTex.SetTexUV(a, 660 + 32 * a, 127, 32, 32);
				InfoWakuTex_Flush.SetTexUV(a, 896, 393 + 128 * a, 128, 128);
			}

			SeiryokuNameTex = new Tex2D(2, ConstParam.SEIRYOKUNUM, 0, 0, 64, 16);

			int b;
			// One 16-pixel-high name entry per faction, so a faction number can be used directly
			// as the vertex index when drawing.
			for (b = 0; b < ConstParam.SEIRYOKUNUM; b++)
			{
				SeiryokuNameTex.SetTexUV(b, 750, 16 * b, 64, 16);
			}

			SeiryokuNameBack_Tex = new Tex2D(2, 2, 0, 0, 64, 32);

			int c;
			for (c = 0; c < 2; c++)
			{
				SeiryokuNameBack_Tex.SetTexUV(c, 660, 64 + 32 * c, 64, 32);
			}

			Tex2D suuji_tex = new Tex2D(2, 10, 0, 0, 8, 16);

			for (int i = 0; i < 10; i++)
			{
				suuji_tex.SetTexUV(i, 450 + 8 * i, 66, 8, 16);
			}

			SuujiSystem = new CobjSuuji(suuji_tex, 8, 16, 6);

			CityNameBackTex = new Tex2D(2, 1, 0, 0, 128, 32);
			CityNameBackTex.SetTexUV(0, 861, 168, 128, 32);

			CityNameTex = new Tex2D(2, 11, 0, 0, 64, 16);

			// Eleven city-name entries, selected by column 23 of the point's data row.
			for (int i = 0; i < 11; i++)
			{
				CityNameTex.SetTexUV(i, 662, 172 + 16 * i, 64, 16);
			}

			DebugText = new TextDraw(false, 14, Color.Black, 0, 0, 10, false);
		}

		public void Draw(MAINMODE m_mode)
		{
			if (m_mode == MAINMODE.TITLE)
			{
				return;
			}

			for (int i = 0; i < ConstParam.POINTNUM; i++)
			{
				// Points numbered POINT_INIT_LASTSCENARIO or higher are skipped even though the
				// loop runs to POINTNUM.
				if (i < ConstParam.POINT_INIT_LASTSCENARIO)
				{
					Draw_EachPoint(i, GAMEDATA.P_Data[i].Syozoku);
				}

			}
		}

		private void Draw_EachPoint(int p_num, int seiryoku)
		{
			// Screen position is the point's table coordinates shifted by MoveData, so panels
			// follow the scrolled map; -2 + 4 is a net +2 pixels.
			int x = MD.GetInt(DDT.POINT, p_num, 0) - ConstParam.POINT_HOSEI + (GV.GD.MoveData.X) - 2 + 4;
			int y = MD.GetInt(DDT.POINT, p_num, 1) - ConstParam.POINT_HOSEI + (GV.GD.MoveData.Y) - 32;

			int uv_num = 1;

			MAINMODE m_mode = CL8MC.GetCurMMode();

			if (seiryoku == CL8G.PlayerSyozoku && m_mode != MAINMODE.GAMESTART)
			{
				uv_num = 0;
			}
			else if (m_mode == MAINMODE.GAMESTART && seiryoku == CL8G.PlayerSyozoku)
			{
				if (CL8G.CurSelectPoint1 != -1)
				{
					uv_num = 0;
				}
			}

			InfoWakuTex.ChangeUseVertexNum(uv_num);
			InfoWakuTex.ChangePosition(x - 6, y + 13);
			InfoWakuTex.Draw();

			// A value of -1 means the point has no city-name plate.
			int city_name_num = MD.GetInt(DDT.POINT, p_num, 23);
			if (city_name_num != -1)
			{
				CityNameBackTex.ChangePosition(x - 8, y + 63);
				CityNameTex.ChangeUseVertexNum(city_name_num);

				CityNameBackTex.Draw();

				CityNameTex.ChangePosition(x - 1, y + 68);
				CityNameTex.Draw();
			}

			// The frame and city name are already drawn, so independent cities still show them at
			// game start but no faction or number.
			if (m_mode == MAINMODE.GAMESTART && GAMEDATA.P_Data[p_num].Syozoku == ConstParam.DOKURITU_SEIRYOKU)
			{
				return;//ゲームスタートの時、独立都市は表示しない
			}

			SeiryokuNameBack_Tex.ChangeUseVertexNum(uv_num);
			SeiryokuNameBack_Tex.ChangePosition(x - 6, y + 3);
			SeiryokuNameBack_Tex.Draw();

			SeiryokuNameTex.ChangeUseVertexNum(seiryoku);
			SeiryokuNameTex.ChangePosition(x - 2, y + 7);

			SeiryokuNameTex.Draw();

			HattenBackTex.ChangeUseVertexNum(uv_num);
			HattenBackTex.ChangePosition(x + 50, y + 2);

			HattenBackTex.Draw();

			SuujiSystem.Draw(GAMEDATA.P_Data[p_num].Diffence, x + 56, y + 7, false);

			int battle = -1;

			if (CL8G.E_Data.B_Result != null)
			{
				battle = CL8G.E_Data.B_Result.PlayerAreaDirectAttacked_Ponum;
			}

			// The current attack target takes precedence over the direct-attack result, and it
			// blinks only in MAIN_MY with sub-mode 10.
			if (CL8G.CurAttackToPoint1 == p_num)
			{
				if (CL8MC.GetCurMMode() != MAINMODE.MAIN_MY || CL8MC.GetCurSMode() != 10)
				{
					return;
				}

				CurBattleTimer += (float)GV.P_System.GetDeltaTime(true);

				if (CurBattleTimer >= 0.04f)
				{
					CurBattleTimer = 0F;
					CurBattleTimer2++;
				}

				if (CurBattleTimer2 % 2 == 1)
				{
					InfoWakuTex_Flush.ChangeUseVertexNum(uv_num);
					InfoWakuTex_Flush.ChangePosition(x - 59, y + 3);
					InfoWakuTex_Flush.Draw();
				}
			}
			else if (battle != -1)
			{
				// Only the point recorded as directly attacked blinks; every other point stops
				// here.
				if (battle != p_num)
				{
					return;
				}

				CurBattleTimer += (float)GV.P_System.GetDeltaTime(true);

				if (CurBattleTimer >= 0.04f)
				{
					CurBattleTimer = 0F;
					CurBattleTimer2++;

					CurBattleFlashCount++;
				}

				if (CurBattleTimer2 % 2 == 1)
				{
					InfoWakuTex_Flush.ChangeUseVertexNum(uv_num);
					InfoWakuTex_Flush.ChangePosition(x - 59, y + 3);
					InfoWakuTex_Flush.Draw();
				}
				
				// For example, after the 16th 0.04-second tick the count resets and the attacked
				// point becomes -1, so later frames see battle == -1 and stop blinking.
				if (CurBattleFlashCount >= 16)
				{
					CurBattleFlashCount = 0;
					CL8G.E_Data.B_Result.PlayerAreaDirectAttacked_Ponum = -1;
				}
			}

			DebugText.ChangePosition(x, y);
			DebugText.SetMessage(p_num.ToString(), false);

		}

		/// <summary>
		/// Ends each member that is not null, then calls Dispose.
		/// </summary>
		public void End()
		{
			if (InfoWakuTex != null)
			{
				InfoWakuTex.End();
			}

			if (InfoWakuTex_Flush != null)
			{
				InfoWakuTex_Flush.End();
			}

			if (HattenBackTex != null)
			{
				HattenBackTex.End();
			}

			if (SeiryokuNameTex != null)
			{
				SeiryokuNameTex.End();
			}

			if (SeiryokuNameBack_Tex != null)
			{
				SeiryokuNameBack_Tex.End();
			}

			if (SuujiSystem != null)
			{
				SuujiSystem.End();
			}

			if (CityNameBackTex != null)
			{
				CityNameBackTex.End();
			}

			if (CityNameBackTex != null)
			{
				CityNameBackTex.End();
			}

			if (CityNameTex != null)
			{
				CityNameTex.End();
			}

			if (DebugText != null)
			{
				DebugText.End();
			}

			this.Dispose();
		}

		public void Dispose()
		{

		}
	}
}
