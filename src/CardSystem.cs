/*
 * Builds the sprites, buttons, number strips and text objects for the card column on the right
 * edge of the screen, and draws that column each frame. The constructor sets up every object. End
 * releases them. GetInput handles right-click cancel and leaving the enemy-card view. Draw renders
 * up to CARD_MAX card slots from the shared GAMEDATA tables, choosing the player's list or, when
 * CL8G.EnemyCardDraw is not -1, that side's list. Draw also runs the turn-end, option, unit-create
 * and unit-remove buttons, which change modes through CL8MC. Sprites hold frame and alpha settings
 * between calls, so Draw resets them to frame 0 and alpha 255 after each special draw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.DirectInput;

namespace Codex_Priledex
{
	/// <summary>
	/// Owns the card-column sprites and the pulsing timers; Draw writes the timers each frame and
	/// uses them as alpha values from 0 to 255.
	/// </summary>
	public class CardSystem
	{
		/// <summary>
		/// カードの裏面部分のテクスチャ
		/// </summary>
		public Cobj.Tex2D CardBackTex_Base;
		/// <summary>
		/// カードの枠部分のテクスチャ
		/// </summary>
		public Cobj.Tex2D CardMarkWakuTex;
		/// <summary>
		/// カードのテキスト
		/// </summary>
		public Cobj.TextDraw[] CardText;
		/// <summary>
		/// ぎじゅつポイントをゲットするタイマー
		/// </summary>
		private Cobj.CobjTimer TimerForGetCard;
		/// <summary>
		/// コストのメータ
		/// </summary>
		private Cobj.CobjSuuji[] SuujiSystem;
		/// <summary>
		/// オプションボタン
		/// </summary>
		private Cobj.CobjButton OptionButton;
		/// <summary>
		/// ユニット作成ボタン
		/// </summary>
		private Cobj.CobjButton CustomButton;
		/// <summary>
		/// ターンエンドボタン
		/// </summary>
		private Cobj.CobjButton TurnEndButton;
		/// <summary>
		/// ユニットの取り外しボタン
		/// </summary>
		private Cobj.CobjButton UnitRemoveButton;
		/// <summary>
		/// カードの時間メータのテクスチャ
		/// </summary>
		public Cobj.Tex2D TimeGage;
		/// <summary>
		/// ユニットを配置してからの時間メーターのバー
		/// </summary>
		public Cobj.CobjGage TimeGageBar;
		/// <summary>
		/// ユニットセットするのに必要な技術ポイントの数字
		/// </summary>
		public Cobj.Tex2D UnitSetSuuji;
		/// <summary>
		/// カードが選択時、点滅するアニメーション１のタイマー
		/// </summary>
		public float TimerForWakuColorAnim1;
		/// <summary>
		/// カードが選択時、点滅するアニメーション２のタイマー
		/// </summary>
		public int TimerForWakuColorAnim2;
		/// <summary>
		/// カードを選択時、この図状を重ねて表示
		/// </summary>
		public Cobj.Tex2D TexForNuritubusi;
		/// <summary>
		/// 配置済みのカードの発光アニメーション用
		/// </summary>
		public Cobj.Tex2D SettedUnitMarkTex;
		/// <summary>
		/// パワーアップしたカードの光る奴
		/// </summary>
		public Cobj.Tex2D UnitKyoukaTex;
		/// <summary>
		/// スキルを持っているか判定するマーク
		/// </summary>
		public Cobj.Tex2D SkillMarkTex;
		/// <summary>
		/// 化石クリーチャー強化タイマー
		/// </summary>
		public int UnitKyoukaTimer;
		/// <summary>
		/// 化石クリーチャー強化タイマー２
		/// </summary>
		public bool UnitKyoukaTimer2;

		/// <summary>
		/// Each SetTexUV call stores a source region under an index, and later code picks that
		/// region with ChangeUseVertexNum. Draw depends on the index layout set up here.
		/// </summary>
		public CardSystem()
		{
			//テクスチャ----
			this.TexForNuritubusi = new Cobj.Tex2D (2, 1, 0, 0, 32, 32);
			TexForNuritubusi.SetTexUV (0, 416, 0, 32, 32);

			this.CardBackTex_Base = new Cobj.Tex2D (0, 2, 0, 0, 128, 32);
			CardBackTex_Base.SetTexUV (0, 0, 654, 128, 32);
			CardBackTex_Base.SetTexUV (1, 0, 690, 128, 32);

			// Six gauge frames: 0 and 1 in the first row, 2 and 3 offset by 48, then 4 and 5
			// offset by 96. Draw picks 0–3 from the slot's state, 4 for the blink glow of the
			// selected card, and 5 for the outline of the card under the hovered map point.
			this.TimeGage = new Cobj.Tex2D (2, 6, 0, 0, 64, 64);
			for (int i = 0; i < 2; i++)
				TimeGage.SetTexUV (0 + i, 860 + 64 * i, 0, 64, 64);
			for (int i = 0; i < 2; i++)
				TimeGage.SetTexUV (2 + i, 860 + 64 * i, 48, 64, 64);
			TimeGage.SetTexUV (4, 860, 96, 64, 64);
			TimeGage.SetTexUV (5, 924, 96, 64, 64);

			this.UnitKyoukaTex = new Cobj.Tex2D (2, 2, 0, 0, 16, 16);
			UnitKyoukaTex.SetTexUV (0, 208, 32, 16, 16);
			UnitKyoukaTex.SetTexUV (1, 224, 32, 16, 16);

			// Eight frame overlays. Index 5 reuses the same region as index 1. Draw selects 0 as
			// the plain frame, 1 as the highlight, 2 for level-0 cards, 3 for ready cards, 4 for
			// the blink overlay and 7 for turn-ended cards.
			this.CardMarkWakuTex = new Cobj.Tex2D (2, 8, 0, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (0, 0, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (1, 32, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (2, 96, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (3, 192, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (4, 224, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (5, 32, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (6, 384+32, 0, 32, 32);
			CardMarkWakuTex.SetTexUV (7, 384, 0, 32, 32);

			// Each button gets a region for every status it can report. The interface texture is a
			// separate Tex2D handed to the button, and these locals are not kept as fields.
			this.OptionButton = new Cobj.CobjButton (0, 915, 596, 128, 32, 74, 21,
				CL7M.ButtonClickSound);
			OptionButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL, 930, 329);
			OptionButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL2, 119, 782);
			OptionButton.SetTexUV (Cobj.CobjButton.ButtonStatus.ON, 930, 361);
			OptionButton.SetTexUV (Cobj.CobjButton.ButtonStatus.DOWN, 930, 361);
			OptionButton.SetTexUV (Cobj.CobjButton.ButtonStatus.CLICK, 930, 361);
			OptionButton.ChangeAlpha (200);
			Cobj.Tex2D OptionButtonInterFace = new Cobj.Tex2D (0, 1, 932, 599, 64, 16);
			OptionButtonInterFace.SetTexUV (0, 72, 444, 64, 16);
			OptionButton.SetInterfaceTex (OptionButtonInterFace);
			this.CustomButton = new Cobj.CobjButton (0,
								   888, 564, 128, 32, 95, 20,
								  CL7M.ButtonClickSound);
			CustomButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL, 914, 265);
			CustomButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL2, 0, 782);
			CustomButton.SetTexUV (Cobj.CobjButton.ButtonStatus.ON, 914, 297);
			CustomButton.SetTexUV (Cobj.CobjButton.ButtonStatus.DOWN, 914, 297);
			CustomButton.SetTexUV (Cobj.CobjButton.ButtonStatus.CLICK, 914, 297);
			CustomButton.ChangeAlpha (200);
			Cobj.Tex2D CustomButtonInterFace = new Cobj.Tex2D (0, 1, 910, 567, 64, 16);
			CustomButtonInterFace.SetTexUV (0, 128, 444, 64, 16);
			CustomButton.SetInterfaceTex (CustomButtonInterFace);
			this.TurnEndButton = new Cobj.CobjButton (0, 881, 620, 128, 64, 109, 42,
				CL7M.ButtonClickSound);
			TurnEndButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL, 910, 118);
			TurnEndButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL2, 119, 814);
			TurnEndButton.SetTexUV (Cobj.CobjButton.ButtonStatus.ON, 910, 193);
			TurnEndButton.SetTexUV (Cobj.CobjButton.ButtonStatus.DOWN, 910, 193);
			TurnEndButton.SetTexUV (Cobj.CobjButton.ButtonStatus.CLICK, 910, 193);
			TurnEndButton.ChangeAlpha (200);
			Cobj.Tex2D TurnEndButtonInterFace = new Cobj.Tex2D (0, 1, 889, 631, 128, 64);
			TurnEndButtonInterFace.SetTexUV (0, 0, 472, 128, 64);
			TurnEndButton.SetInterfaceTex (TurnEndButtonInterFace);

			// This button registers NORMAL, ON and DOWN regions only, and uses its own click
			// sound.
			this.UnitRemoveButton = new Cobj.CobjButton (0, 881, 600, 128, 64, 109, 62,
				CL7M.UnitResetSound);
			UnitRemoveButton.SetTexUV (Cobj.CobjButton.ButtonStatus.NORMAL, 910, 650);
			UnitRemoveButton.SetTexUV (Cobj.CobjButton.ButtonStatus.ON, 910, 722);
			UnitRemoveButton.SetTexUV (Cobj.CobjButton.ButtonStatus.DOWN, 910, 722);
			UnitRemoveButton.ChangeAlpha (200);
			Cobj.Tex2D UnitRemoveButtonInterFace = new Cobj.Tex2D (0, 1, 889, 611, 128, 64);
			UnitRemoveButtonInterFace.SetTexUV (0, 0, 500, 128, 64);
			UnitRemoveButton.SetInterfaceTex (UnitRemoveButtonInterFace);
			//テキスト
			CardText = new Cobj.TextDraw[6];
			// The six text drawers share size and settings and differ only in colour (black, gray,
			// red, dark red, white, pale green).
			CardText [0] = new Cobj.TextDraw (false, 10, System.Drawing.Color.Black, 0, 0,
												 23, false);

			CardText [1] = new Cobj.TextDraw (false, 10, System.Drawing.Color.Gray, 0, 0,
												 23, false);

			CardText [2] = new Cobj.TextDraw (false, 10, System.Drawing.Color.Red, 0, 0,
												 23, false);

			CardText [3] = new Cobj.TextDraw (false, 10, System.Drawing.Color.DarkRed, 0, 0,
												 23, false);

			CardText [4] = new Cobj.TextDraw (false, 10, System.Drawing.Color.White, 0, 0,
												 23, false);
			CardText [5] = new Cobj.TextDraw (false, 10, System.Drawing.Color.PaleGreen, 0, 0,
												 23, false);

			//タイマー
			TimerForGetCard = new Cobj.CobjTimer (0.0f, 255, 0, 250);
			//数字
			Cobj.Tex2D[] TexForSuujiSystem;
			TexForSuujiSystem = new Cobj.Tex2D[3];
			this.SuujiSystem = new Cobj.CobjSuuji[3];
			// Three digit strips of ten 8×8 glyphs each, where strip j reads from row j*8. For
			// example, digit 3 of strip 1 comes from x = 577 + 24 = 601, y = 8.
			for (int j = 0; j < 3; j++) {
				TexForSuujiSystem [j] = new Cobj.Tex2D (2, 10, 0, 0, 8, 8);
				for (int i = 0; i < 10; i++) {
					TexForSuujiSystem [j].SetTexUV (i, 577 + 8 * i, j * 8, 8, 8);
				}
				this.SuujiSystem [j] = new Cobj.CobjSuuji (TexForSuujiSystem [j], 8, 8,
					6);
			}



			//カードのゲージ
			TimeGageBar = new Cobj.CobjGage (2, 2, 0, 0, 40, 4, 100);
			// Frame 0 is the fill while charging and frame 1 is the fill at full time. Draw
			// switches to frame 1 when Time equals 100.
			TimeGageBar.SetTexUV (0, 224, 93, 1, 4);
			TimeGageBar.SetTexUV (1, 56, 48, 1, 4);
			//ユニットセットに必要な技術ポイントの数
			//数字
			this.UnitSetSuuji = new Cobj.Tex2D (2, 10, 0, 0, 8, 16);
			// Digit glyphs 0–9 at x = 450 + 8*i. Draw passes a card's Cost straight in as the
			// frame index, so only costs 0 to 9 map to a glyph.
			for (int i = 0; i < 10; i++) {
				UnitSetSuuji.SetTexUV (i, 450 + 8 * i, 66, 8, 16);
			}

			//カード選択時の枠線の点滅アニメ
			TimerForWakuColorAnim1 = 0.0f;
			TimerForWakuColorAnim2 = 0;

			//配置済みの発光するやつ
			this.SettedUnitMarkTex = new Cobj.Tex2D (2, 1, 0, 0, 32, 32);
			SettedUnitMarkTex.SetTexUV (0, 541, 89, 32, 32);

			//スキルを持っていることの確認ずる奴
			this.SkillMarkTex = new Cobj.Tex2D (0, 2, 0, 0, 16, 8);
			// Two stacked 16×8 skill marks: frame 0 for the init skill and frame 1 for the
			// level-up or support skill.
			for (int i = 0; i < 2; i++) {
				SkillMarkTex.SetTexUV (0 + i, 256, 832 + i * 8, 16, 8);
			}
		}

		/// <summary>
		/// Releases every owned drawable, skipping any null field. The number-strip loop runs a
		/// fixed count of 3, which matches the array the constructor fills, and does not check the
		/// elements for null.
		/// </summary>
		public void End()
		{
			//テクスチャ
			if (UnitKyoukaTex != null) {
				UnitKyoukaTex.End ();
			}
			if (TexForNuritubusi != null) {
				TexForNuritubusi.End ();
			}
			if (CardBackTex_Base != null) {
				CardBackTex_Base.End ();
			}
			if (CardMarkWakuTex != null) {
				CardMarkWakuTex.End ();
			}
			if (OptionButton != null) {
				OptionButton.End ();
			}
			if (CustomButton != null) {
				CustomButton.End ();
			}
			if (TurnEndButton != null) {
				TurnEndButton.End ();
			}
			if (TimeGage != null) {
				TimeGage.End ();
			}
			if (UnitSetSuuji != null) {
				UnitSetSuuji.End ();
			}
			if (UnitRemoveButton != null) {
				UnitRemoveButton.End ();
			}
			//文字
			if (CardText != null) {
				for (int i = 0; i < CardText.Length; i++) {
					if (CardText [i] != null) {
						CardText [i].End ();
					}
				}
			}

			//数字
			if (SuujiSystem != null) {
				for (int i = 0; i < 3; i++) {
					SuujiSystem [i].End ();
				}
			}

			if (TimeGageBar != null) {
				TimeGageBar.End ();
			}
			if (UnitSetSuuji != null) {
				UnitSetSuuji.End ();
			}
			if (SettedUnitMarkTex != null) {
				SettedUnitMarkTex.End ();
			}
			if (SkillMarkTex != null) {
				SkillMarkTex.End ();
			}
		}

		//入力拡張場
		public int GetInput()
		{
			// Returns 0 on every path. Only acts when the previous main mode was MAIN_MY.
			if (CL8MC.GetBeforeMMode () != MAINMODE.MAIN_MY) {
				return 0;
			}
			// The enemy card list stays shown only while the right-button status reads ON. Any
			// other status resets EnemyCardDraw to -1, so Draw falls back to the player's cards.
			if (Cobj.GV.P_Input.GetButtonData (Cobj.BUTTONDATA.MOUSERIGHT) != Cobj.BUTTONSTATUS.ON) {
				CL8G.EnemyCardDraw = -1;
			}
			//カードを選択している、もしくは相手を選択してたけれど、右クリックで前の画面に戻る
			if (CL8MC.GetCurSMode () == (int)DSELECT.WIN_TOMELL || CL8MC.GetCurMMode () == MAINMODE.MAIN_MY) {
				// A LEFT status on the right button returns to MAIN_MY and clears all three
				// selection indices. The -1 values mean "nothing selected" to Draw's highlight
				// checks.
				if (Cobj.GV.P_Input.GetButtonData (Cobj.BUTTONDATA.MOUSERIGHT) == Cobj.BUTTONSTATUS.LEFT) {
					CL8MC.SetNextMode (MAINMODE.MAIN_MY);
					CL8G.CurSelectedCardNum = -1;
					CL8G.CurSelectedCustomCardNum = -1;
					CL8G.CurSelectedReikaKyoukaCardnum = -1;
				}
			}

			return 0;
		}

		/// <summary>
		/// カードシステムの描画・詳細はソースコードのコメントで！
		/// </summary>
		/// <param name="m_mode">M_mode.</param>
		public void Draw(MAINMODE m_mode)
		{
			// Reset every frame, before the mode check, so it never keeps a value from an earlier
			// frame.
			GAMEDATA.IsEnemyCardDraw = -1;

			if (m_mode != MAINMODE.MAIN_MY && m_mode != MAINMODE.MAIN_ENEMY) {
				return;
			}

			//カードの描画
			CardInfo[] drawcard_info = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data;
			int draw_num = CL8G.PlayerSyozoku;
			if (CL8G.EnemyCardDraw != -1) {
				drawcard_info = GAMEDATA.S_Data[CL8G.EnemyCardDraw].C_Data;
				draw_num = CL8G.EnemyCardDraw;
			}
			CardBackTex_Base.ChangeAlpha (200);

			// Background: eighteen copies of frame 0 stacked every 32 px from y = -13 (the last
			// one at y = 531), then frame 1 at y = 563 below them.
			CardBackTex_Base.ChangeUseVertexNum (0);
			for (int i = 0; i < 18; i++) {
				CardBackTex_Base.ChangePosition (882, 32 * i - 13);
				CardBackTex_Base.Draw ();
			}
			CardBackTex_Base.ChangeUseVertexNum (1);
			CardBackTex_Base.ChangePosition (882, 563);
			CardBackTex_Base.Draw ();

			// The same sub-mode value is read twice: cast to DMAIN_MY for SELECT and UNIT_CUSTOM
			// checks, and kept as an int for comparison with DSELECT constants.
			DMAIN_MY cur_smode = (DMAIN_MY)CL8MC.GetCurSMode ();
			int cur_smode_num = CL8MC.GetCurSMode ();



			//ターンエンドボタン
			if (CL8G.EnemyCardDraw == -1 && cur_smode_num == (int)DSELECT.WIN_LOG && m_mode == MAINMODE.MAIN_MY && CL8G.CurStatus_UnitSet != 1) {
				// GetButtonStatusAndDraw is the left operand of &&, so the button is drawn every
				// frame in this branch even when cur_smode is not SELECT.
				if (TurnEndButton.GetButtonStatusAndDraw () == Cobj.CobjButton.ButtonStatus.CLICK && cur_smode == DMAIN_MY.SELECT) {
					MAINMODE m = CL8MC.GetBeforeMMode ();
					// Skips turn end when the previous main mode was MAIN_ENEMY.
					if (m != MAINMODE.MAIN_ENEMY) {
						//デッキ枚数、ストック枚数、山札を上から３枚表示し、それぞれ-1する
						GAMEDATA.CalcBeforeFrameData ();

						//ターンエンドした場合、全てのカードのターンエンドフラグをオンに立てる
						List<int> p_list = GAMEDATA.S_Data [CL8G.PlayerSyozoku].PointNum;
						// Sets IsTurnEnd on all POINT_PONUM card entries of every point the player
						// owns. Draw shows these cards with frame 7.
						for (int i = 0; i < p_list.Count; i++) {
							for (int j = 0; j < ConstParam.POINT_PONUM; j++) {
								GAMEDATA.P_Data [p_list [i]].Card [j].IsTurnEnd = true;
							}
						}

						//敵ターンの時、オプションとターンエンドのボタンは押せない
						OptionButton.SetNormalModeNum (0);
						TurnEndButton.SetNormalModeNum (0);
						CL8MC.SetNextMode (MAINMODE.MAIN_ENEMY);
					}
				}
				if (OptionButton.GetButtonStatusAndDraw () == Cobj.CobjButton.ButtonStatus.CLICK && cur_smode == DMAIN_MY.SELECT && m_mode == MAINMODE.MAIN_MY) {
					//次の状態
					CL8MC.SetNextMode (MAINMODE.SELECT, (int)DSELECT.WIN_TOMELL);
				}
				if (CustomButton.GetButtonStatusAndDraw () == Cobj.CobjButton.ButtonStatus.CLICK && cur_smode == DMAIN_MY.SELECT && m_mode == MAINMODE.MAIN_MY) {
					//ユニット作成を押したとき
					if ((m_mode == MAINMODE.MAIN_MY) || (cur_smode == DMAIN_MY.SELECT)) {
						CL8MC.SetNextMode (MAINMODE.MAIN_MY, (int)DMAIN_MY.UNIT_CUSTOM);
					}
					//選択肢
					else if ((m_mode == MAINMODE.MAIN_MY) || (cur_smode == DMAIN_MY.UNIT_CUSTOM)) {
						//前の状態に戻る
						CL8MC.SetNextMode (MAINMODE.MAIN_MY);
					}
				}
			} else if (CL8G.CurStatus_UnitSet == 1) {
				// Removes the unit at the currently selected point pair for the player's side.
				if (UnitRemoveButton.GetButtonStatusAndDraw () == Cobj.CobjButton.ButtonStatus.CLICK) {
					//ユニット削除処理
					CL8Func.UnitRemove (CL8G.PlayerSyozoku, CL8G.CurSelectPoint1, CL8G.CurSelectPoint2);
				}
			}




			//化石クリーチャー強化タイマー
			if (UnitKyoukaTimer2 == true) {
				UnitKyoukaTimer += (int)(Cobj.GV.P_System.GetDeltaTime (false) * 300);
				if (UnitKyoukaTimer >= 255) {
					UnitKyoukaTimer2 = false;
					UnitKyoukaTimer = 255;
				}
			} else {
				UnitKyoukaTimer -= (int)(Cobj.GV.P_System.GetDeltaTime (false) * 300);
				if (UnitKyoukaTimer <= 0) {
					UnitKyoukaTimer2 = true;
					UnitKyoukaTimer = 0;
				}
			}

			// Empty slots (Type UNIT_NO) are skipped. Slot i sits at y = i*47 + 5.
			for (int i = 0; i < ConstParam.CARD_MAX; i++) {
				if (drawcard_info [i].Type != ConstParam.UNIT_NO) {
					//ここからカード情報を描画していく
					int addiX = 0;
					int addiY = 0;
					///カード展開
					if (i >= 12) {
						addiX = 48;
						addiY = -564;
					}

					//カード時間メーターの中身（うち、マスの描画）
					if ((CL8G.CurCursoledCardNum == i) || (CL8G.CurSelectedCardNum == i)) {
						TimeGage.ChangeUseVertexNum (1);
					} else if (CL8G.CurSelectedCustomCardNum == i) {
						TimeGage.ChangeUseVertexNum (1);
					} else if (GAMEDATA.S_Data [draw_num].C_Data [i].UnitLevel_CardList == 0) { //カードチェンジ時のメーター
						TimeGage.ChangeUseVertexNum (3);
					} else if ((GAMEDATA.S_Data [draw_num].C_Data [i].CurNumUnitSetted == 0) && (GAMEDATA.S_Data [draw_num].C_Data [i].Time == 100)) {
						TimeGage.ChangeUseVertexNum (2);
					} else {
						TimeGage.ChangeUseVertexNum (0);
					}
					TimeGage.ChangePosition ((2) + (addiX) + (890), i * 47 + (addiY) + 5);
					TimeGage.Draw ();

					//カード時間メーターのうち、ゲージ描画
					TimeGageBar.SetMaxValue (100.0f);
					TimeGageBar.SetValue (GAMEDATA.S_Data [draw_num].C_Data [i].Time);
					if (GAMEDATA.S_Data [draw_num].C_Data [i].Time != 100) {
						TimeGageBar.ChangeUseVertexNum (0);
					} else {
						TimeGageBar.ChangeUseVertexNum (1);
					}
					TimeGageBar.SetPosition ((4) + (addiX) + (890), i * 47 + (addiY) + 37);
					TimeGageBar.Draw ();

					//ユニットセットに必要なポイント
					if ((GAMEDATA.S_Data [draw_num].C_Data [i].Cost != -1) && (GAMEDATA.S_Data [draw_num].C_Data [i].UnitLevel_tempKyouka >= 2)) {
						UnitSetSuuji.ChangeUseVertexNum (GAMEDATA.S_Data [draw_num].C_Data [i].Cost);
						UnitSetSuuji.ChangePosition (5 + 30 + (addiX) + (890), i * 47 + (addiY) + 19 + 5);
						UnitSetSuuji.Draw ();
						//化石クリーチャー強化表示
						UnitKyoukaTex.ChangePosition (5 + 29 + (addiX) + (890), i * 47 + (addiY) + 19 + 5);
						UnitKyoukaTex.ChangeUseVertexNum (0);
						UnitKyoukaTex.ChangeAlpha (255);
						UnitKyoukaTex.Draw ();
						UnitKyoukaTex.ChangeUseVertexNum (1);
						UnitKyoukaTex.ChangeAlpha (UnitKyoukaTimer);
						UnitKyoukaTex.Draw ();
					}


					//カードのマーク表示 グラフィック(1)
					GAMETEXData.UnitMarkTex.ChangeUseVertexNum (GAMEDATA.S_Data [draw_num].C_Data [i].Type);
					GAMETEXData.UnitMarkTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
					GAMETEXData.UnitMarkTex.Draw ();

					//スキル所有マーク
					if (GAMEDATA.Skill_UnitInitKoyou [drawcard_info [i].Type] == true && draw_num == CL8G.PlayerSyozoku) {
						SkillMarkTex.ChangeUseVertexNum (0);
						SkillMarkTex.ChangePosition (3 + (addiX) + (890) + +32, i * 47 + (addiY) + 19 - 6);
						SkillMarkTex.Draw ();
					}
					if (GAMEDATA.Skill_UnitLvUp [drawcard_info [i].Type] != -1 && draw_num == CL8G.PlayerSyozoku) {
						SkillMarkTex.ChangeUseVertexNum (1);
						SkillMarkTex.ChangePosition (3 + (addiX) + (890) + +32, i * 47 + (addiY) + 19 - 6 - 5);
						SkillMarkTex.Draw ();
					} else if (GAMEDATA.Skill_HojyoSkill [drawcard_info [i].Type] != -1 && draw_num == CL8G.PlayerSyozoku) {
						SkillMarkTex.ChangeUseVertexNum (1);
						SkillMarkTex.ChangePosition (3 + (addiX) + (890) + +32, i * 47 + (addiY) + 19 - 6 - 5);
						SkillMarkTex.Draw ();
					}

					//カードの体力数値 グラフィック(2)
					if ((GAMEDATA.S_Data [draw_num].C_Data [i].UnitLevel_CardList != 0)) {
						CL8G.SuujiController.OnlyDraw (GAMEDATA.S_Data [draw_num].C_Data [i].HP_Max_Next,
							19 + (addiX) + 876, i * 47 + (addiY) + 26, 255, 0, true);
					}


					//カード塗りつぶし if(モードselect) マーク通常表示
					if ((GAMEDATA.S_Data [draw_num].C_Data [i].UnitLevel_CardList == 0) && (cur_smode != DMAIN_MY.UNIT_CUSTOM)) {
						TexForNuritubusi.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						TexForNuritubusi.Draw ();
					} else if (GAMEDATA.S_Data [draw_num].C_Data [i].Time != 100) {
						TexForNuritubusi.ChangeAlpha (150);
						TexForNuritubusi.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						TexForNuritubusi.Draw ();
						TexForNuritubusi.ChangeAlpha (255);
					}

					//ユニットが設置状態か
					if (GAMEDATA.S_Data [draw_num].C_Data [i].CurNumUnitSetted != 0) {
						SettedUnitMarkTex.ChangePosition ((6) + (addiX) + (890), i * 47 + (addiY) + 9);
						SettedUnitMarkTex.Draw ();
					}



					//カード枠線通常表示
					CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
					CardMarkWakuTex.Draw ();

					//カード変更時の点滅するやつ
					if ((CL8MC.GetCurSMode () == (int)DSELECT.CARD_CHANGE) && (CL8G.CurSelectedCardNum == i)) {
						GAMETEXData.UnitMarkTex.ChangeUseVertexNum (CL8G.HensyuuUnit);

						CL8G.HensyuuUnit_Alpha += (float)(Cobj.GV.P_System.GetDeltaTime (true) * 500);
						if (CL8G.HensyuuUnit_Alpha >= 255) {
							// Clearing the selection here makes the later CurSelectedCardNum == i
							// checks false for this slot in the same frame, so no highlight or
							// blink is drawn after the commit.
							CL8G.CurSelectedCardNum = -1;
							CL8G.HensyuuUnit_Alpha = 0;

							GAMEDATA.S_Data [CL8G.PlayerSyozoku].C_Data [i].SetData (CL8G.HensyuuUnit, CL8G.PlayerSyozoku);
							GAMETEXData.UnitMarkTex.ChangeAlpha (255);
							CL8MC.SetNextMode (MAINMODE.MAIN_MY);
							GAMEDATA.S_Data [CL8G.PlayerSyozoku].Gijyutu -= MD.GetInt (DDT.UNIT, CL8G.HensyuuUnit, 2);
						} else {
							GAMETEXData.UnitMarkTex.ChangeAlpha ((int)CL8G.HensyuuUnit_Alpha);
						}

						GAMETEXData.UnitMarkTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						GAMETEXData.UnitMarkTex.Draw ();
						GAMETEXData.UnitMarkTex.ChangeAlpha (255);

					}


					//カード枠線点灯モード
					if (CL8G.CurSelectedCardNum == i) {
						CardMarkWakuTex.ChangeUseVertexNum (1);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if (CL8G.CurSelectedCustomCardNum == i) {
						CardMarkWakuTex.ChangeUseVertexNum (1);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if (CL8G.CurSelectedReikaKyoukaCardnum == drawcard_info [i].Type) {
						CardMarkWakuTex.ChangeUseVertexNum (1);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if (CL8G.CurCursoledCardNum == i) {
						CardMarkWakuTex.ChangeUseVertexNum (1);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if (GAMEDATA.S_Data [draw_num].C_Data [i].UnitLevel_CardList == 0) {
						CardMarkWakuTex.ChangeUseVertexNum (2);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if ((GAMEDATA.S_Data [draw_num].C_Data [i].CurNumUnitSetted == 0) && (GAMEDATA.S_Data [draw_num].C_Data [i].Time == 100)) {
						CardMarkWakuTex.ChangeUseVertexNum (3);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					} else if ((drawcard_info [i].IsTurnEnd == true) && (drawcard_info [i].Type != ConstParam.UNIT_NO)) {
						CardMarkWakuTex.ChangeUseVertexNum (7);
						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.ChangeAlpha (255);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);
					}

					// Blink: TimerForWakuColorAnim1 swings between 0 and 255 at 400 per unit of
					// delta, with Anim2 as the direction (0 rising, 1 falling). The timers are
					// shared, but only the selected slot advances them.
					if (CL8G.CurSelectedCardNum == i) {
						if (TimerForWakuColorAnim2 == 0) {
							TimerForWakuColorAnim1 += (float)Cobj.GV.P_System.GetDeltaTime (true) * 400;
							if (TimerForWakuColorAnim1 >= 255) {
								TimerForWakuColorAnim1 = 255;
								TimerForWakuColorAnim2 = 1;
							}
						} else {
							TimerForWakuColorAnim1 -= (float)Cobj.GV.P_System.GetDeltaTime (true) * 400;
							if (TimerForWakuColorAnim1 <= 0) {
								TimerForWakuColorAnim1 = 0;
								TimerForWakuColorAnim2 = 0;
							}
						}
						// No ChangePosition here: the frame and gauge reuse the positions set
						// earlier in this same slot iteration.
						CardMarkWakuTex.ChangeUseVertexNum (4);
						CardMarkWakuTex.ChangeAlpha ((int)TimerForWakuColorAnim1);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeAlpha (255);
						CardMarkWakuTex.ChangeUseVertexNum (0);

						//カード選択時にメーターの周りが光る処理
						TimeGage.ChangeAlpha ((int)TimerForWakuColorAnim1);
						TimeGage.ChangeUseVertexNum (4);
						TimeGage.Draw ();
						TimeGage.ChangeAlpha (255);
					}

					// The && order keeps P_Data from being indexed when no point is hovered (-1).
					// The card whose BaseCardListNum matches this slot gets the highlight frame
					// and the outer gauge glow.
					if (CL8G.CurOnPointNum1 != -1 && m_mode == MAINMODE.MAIN_MY && CL8MC.GetCurSMode () == (int)DSELECT.WIN_LOG
						&& GAMEDATA.P_Data [CL8G.CurOnPointNum1].
						Card [CL8G.CurOnPointNum2].
						BaseCardListNum == i) {

						CardMarkWakuTex.ChangePosition (2 + (addiX) + (890), i * 47 + (addiY) + 5);
						CardMarkWakuTex.ChangeUseVertexNum (1);
						CardMarkWakuTex.Draw ();
						CardMarkWakuTex.ChangeUseVertexNum (0);

						//選択しているユニット時間メーターの周辺が光る処理（外側）
						TimeGage.ChangeUseVertexNum (5);
						TimeGage.Draw ();
						// Sets the gauge back to frame 0 so the next slot's state choice starts
						// clean.
						TimeGage.ChangeUseVertexNum (0);
					}
				}
			}
		}
	}
}
