/*
 * Builds and runs a two-panel upgrade screen, drawn only when the main mode is MAIN_MY and the sub
 * mode is UNIT_CUSTOM. The left panel lists 24 card slots from the S_Data entry chosen by
 * CL8G.PlayerSyozoku and spends its Gijyutu through UnitKyouka. The right panel lists unit types 4
 * to 15 and spends Reika to raise InitUnitLevel through UnitLvUp. Draw renders each row through
 * DrawContent or DrawShokiLvContent, which return the clicked index or -1, and it applies the
 * purchase in the same pass. The constructor must run before Draw, and End releases the textures,
 * texts and buttons it created.
 */
using System;

using Cobj;


namespace Codex_Priledex
{
    public class CustomModeSystem
    {

        public CustomModeSystem()
        {
            // This -90 shift must match num_draw_posi_X in Draw, because each button's hit area is
            // placed here while its row is drawn there. If only one is changed, clicks land on the
            // wrong rows.
            int num_posi_x = -90;
            // Only indices 0 to 23 are filled: 2 columns of 12 rows, with index j + 12 * i. For
            // example, column 1, row 3 is index 15, at x = 160 + 250 - 90 = 320 and y = 116 + 102
            // + 27 = 245.
            this.ItemButton = new CobjButton[ConstParam.CARD_MAX];
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 12; j++)
                {
                    this.ItemButton[j + 12 * i] = new CobjButton(0,
                                        160 + 250 * i + num_posi_x,
                                        116 + j * 34 + 27,
                                        256,
                                        32,
                                        240,
                                        32,
                                        CL7M.ButtonClickSound);
                    this.ItemButton[j + 12 * i].SetTexUV(CobjButton.ButtonStatus.NORMAL, 240, 120);
                    this.ItemButton[j + 12 * i].SetTexUV(CobjButton.ButtonStatus.ON, 512, 192);
                    this.ItemButton[j + 12 * i].SetTexUV(CobjButton.ButtonStatus.DOWN, 512, 192);
                    this.ItemButton[j + 12 * i].SetTexUV(CobjButton.ButtonStatus.CLICK, 512, 192);
                    this.ItemButton[j + 12 * i].SetTexUV(CobjButton.ButtonStatus.NOUSE_0, 256, 224);
                    // Every state shares the same size and alpha. Only the UV region differs, so
                    // NOUSE_0 shows a different face for rows that cannot be bought.
                    this.ItemButton[j + 12 * i].ChangeAlpha(120);
                }
            }
            // The index is a unit type, not a card slot. All 16 buttons are built, but Draw only
            // uses indices 4 to 15. Their y values start at 143 for index 4, the same as the left
            // panel's first row, and end at 517 for index 15.
            this.LvItemButton = new CobjButton[16];
            for (int i = 0; i < 16; i++)
            {
                this.LvItemButton[i] = new CobjButton(0,
                                        160 + num_posi_x + 510,
                                        116 + (i - 4) * 34 + 27,
                                        256,
                                        32,
                                        240,
                                        32,
                                        CL7M.ButtonClickSound);
                this.LvItemButton[i].SetTexUV(CobjButton.ButtonStatus.NORMAL, 240, 120);
                this.LvItemButton[i].SetTexUV(CobjButton.ButtonStatus.ON, 512, 192);
                this.LvItemButton[i].SetTexUV(CobjButton.ButtonStatus.DOWN, 512, 192);
                this.LvItemButton[i].SetTexUV(CobjButton.ButtonStatus.CLICK, 512, 192);
                this.LvItemButton[i].SetTexUV(CobjButton.ButtonStatus.NOUSE_0, 256, 224);
                this.LvItemButton[i].ChangeAlpha(120);
            }

            this.TitleBackTex = new Tex2D(4, 1, 120f, 65f, 512, 64);
            this.TitleBackTex.SetTexUV(0, 0, 152, 512, 64);
            // One vertex per unit type, so a unit type number can be passed straight to
            // ChangeUseVertexNum.
            this.UnitMarkTex = new Tex2D(2, MD.GetDataNum(DDT.UNIT), 0f, 0f, 32, 32);
            for (int i = 0; i < MD.GetDataNum(DDT.UNIT); i++)
            {
                // Icons are laid out 32 per atlas row. For example, type 33 gives column 1, row 1,
                // so u = 32 and v = 960 + 32 = 992.
                int tmp_x = i % 32;
                int tmp_y = i / 32;
                this.UnitMarkTex.SetTexUV(i, 32 * tmp_x, 960 + tmp_y * 32, 32, 32);
            }
            // Three pieces that Draw stacks vertically: vertex 0 is the top edge, vertex 1 is a
            // repeated middle strip, and vertex 2 is the bottom edge.
            this.BackTex = new Tex2D(4, 3, 150f, 80f, 512, 32);
            this.BackTex.SetTexUV(0, 0, 60, 512, 32);
            this.BackTex.SetTexUV(1, 0, 80, 512, 32);
            this.BackTex.SetTexUV(2, 0, 120, 512, 32);
            this.LvBackTex = new Tex2D(4, 3, 150f, 80f, 512, 32);
            this.LvBackTex.SetTexUV(0, 0, 316, 512, 32);
            this.LvBackTex.SetTexUV(1, 0, 336, 512, 32);
            this.LvBackTex.SetTexUV(2, 0, 376, 512, 32);
            this.MainWakuTex = new Tex2D(0, 1, 0f, 0f, 256, 32);
            this.MainWakuTex.SetTexUV(0, 256, 192, 256, 32);
            // Index 0 (white) is used for rows that can be bought, and index 1 (light gray) for
            // disabled rows. The draw methods pick the index with their tmp_flag value.
            this.ContentsText = new TextDraw[2];
            this.CostText = new TextDraw[2];
            this.ContentsText[0] = new TextDraw(false, 14, System.Drawing.Color.White, 0, 0, 200, false);
            this.ContentsText[1] = new TextDraw(false, 14, System.Drawing.Color.LightGray, 0, 0, 200, false);
            this.CostText[0] = new TextDraw(false, 16, System.Drawing.Color.White, 0, 0, 20, false);
            this.CostText[1] = new TextDraw(false, 16, System.Drawing.Color.LightGray, 0, 0, 20, false);
            this.GijyutuText = new TextDraw(false, 21, System.Drawing.Color.White, 0, 0, 15, false);
            this.SetumeiMojiTex = new Tex2D(4, 2, 0f, 0f, 256, 32);
            this.SetumeiMojiTex.SetTexUV(0, 0, 412, 256, 32);
            this.SetumeiMojiTex.SetTexUV(1, 250, 412, 256, 32);
        }

        /// <summary>
        /// Called every frame. It returns at once outside the custom screen, so none of its state
        /// is touched in other modes.
        /// </summary>
        public void Draw(MAINMODE m_mode)
        {
            int num_draw_posi_X = -90;
            if (CL8MC.GetCurSMode() != (int)DMAIN_MY.UNIT_CUSTOM || m_mode != MAINMODE.MAIN_MY)
            {
                return;
            }
            // Both selection fields are cleared each frame before the rows are drawn. A row sets
            // one of them again only while its button is hovered or pressed, so the fields always
            // describe the current frame.
            CL8G.CurSelectedCustomCardNum = -1;
            CL8G.CurSelectedReikaKyoukaCardnum = -1;
            this.TitleBackTex.Draw();

            // Each panel is one top piece at y 100, 13 middle strips at y 132 through 516 (100 +
            // 32 * 13), and one bottom piece at 548, which is 516 + 32. The left panel sits at x
            // 60 and the right one at 570.
            this.BackTex.ChangePosition(150 + num_draw_posi_X, 100f);
            this.BackTex.ChangeUseVertexNum(0);
            this.BackTex.Draw();
            this.BackTex.ChangeUseVertexNum(1);
            int j;
            for (j = 0; j < 13; j++)
            {
                this.BackTex.ChangePosition(150 + num_draw_posi_X, 100 + 32 * (j + 1));
                this.BackTex.Draw();
            }
            this.BackTex.ChangeUseVertexNum(2);
            this.BackTex.ChangePosition(150 + num_draw_posi_X, 548f);
            this.BackTex.Draw();
            this.LvBackTex.ChangePosition(150 + num_draw_posi_X + 510, 100f);
            this.LvBackTex.ChangeUseVertexNum(0);
            this.LvBackTex.Draw();
            this.LvBackTex.ChangeUseVertexNum(1);
            int k;
            for (k = 0; k < 13; k++)
            {
                this.LvBackTex.ChangePosition(150 + num_draw_posi_X + 510, 100 + 32 * (k + 1));
                this.LvBackTex.Draw();
            }
            this.LvBackTex.ChangeUseVertexNum(2);
            this.LvBackTex.ChangePosition(150 + num_draw_posi_X + 510, 548f);
            this.LvBackTex.Draw();
            this.SetumeiMojiTex.ChangePosition(70f, 118f);
            this.SetumeiMojiTex.ChangeUseVertexNum(0);
            this.SetumeiMojiTex.Draw();
            this.SetumeiMojiTex.ChangePosition(570f, 118f);
            this.SetumeiMojiTex.ChangeUseVertexNum(1);
            this.SetumeiMojiTex.Draw();
            // A purchase is applied as soon as its row reports a click. Rows drawn later in the
            // same frame already see the reduced Gijyutu or Reika and the new levels.
            int kyoukakakunin_num = -1;
            for (int m = 0; m < 2; m++)
            {
                for (int i = 0; i < 12; i++)
                {
                    kyoukakakunin_num = this.DrawContent(i + 12 * m,
                                                         160 + 250 * m + num_draw_posi_X,
                                                         116 + i * 34 + 27);
                    if (kyoukakakunin_num != -1)
                    {
                        this.UnitKyouka(kyoukakakunin_num);
                    }
                }
            }
            // Starting at 4 maps unit type 4 to the first on-screen row. Types 0 to 3 are never
            // offered here.
            for (int i = 4; i < 16; i++)
            {
                kyoukakakunin_num = this.DrawShokiLvContent(i,
                                         160 + num_draw_posi_X + 510,
                                         116 + (i - 4) * 34 + 27);
                if (kyoukakakunin_num != -1)
                {
                    this.UnitLvUp(kyoukakakunin_num);
                }
            }
        }

        /// <summary>
        /// Draws one initial-level row for unit_type and returns unit_type when a purchasable row
        /// is clicked, otherwise -1. The cost is (level + 1) * 10 Reika. For example, level 0 costs
        /// 10 and level 1 costs 20.
        /// </summary>
        public int DrawShokiLvContent(int unit_type, int x, int y)
        {
            int result = -1;
            int tmp_flag = 0;
            int lv_up_reika = (GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] + 1) * 10;
            // The row is disabled when the player cannot pay or the stored level is already above
            // 1. Only levels 0 and 1 can be raised, so the displayed level can reach 3 at most.
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].Reika < lv_up_reika || GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] > 1)
            {
                this.LvItemButton[unit_type].SetButtonStatus(CobjButton.ButtonStatus.NOUSE_0);
                tmp_flag = 1;
            }
            else
            {
                this.LvItemButton[unit_type].SetButtonStatus(CobjButton.ButtonStatus.NORMAL);
            }
            CobjButton.ButtonStatus cur_status = this.LvItemButton[unit_type].GetButtonStatusAndDraw();
            // The click is passed back only when tmp_flag shows the row is enabled.
            if (cur_status == CobjButton.ButtonStatus.CLICK && tmp_flag != 1)
            {
                result = unit_type;
            }
            if (cur_status == CobjButton.ButtonStatus.ON || cur_status == CobjButton.ButtonStatus.ON || cur_status == CobjButton.ButtonStatus.DOWN || cur_status == CobjButton.ButtonStatus.CLICK)
            {
                CL8G.CurSelectedReikaKyoukaCardnum = unit_type;
            }
            // The unit icon is hidden on disabled rows. The frame and gray text are still drawn.
            if (tmp_flag == 0)
            {
                this.UnitMarkTex.ChangePosition(x, y);
                this.UnitMarkTex.ChangeUseVertexNum(unit_type);
                this.UnitMarkTex.Draw();
            }
            this.MainWakuTex.ChangePosition(x, y);
            this.MainWakuTex.Draw();
            string syoukai_moji = MD.GetName(DDT.UNIT, unit_type);
            // Names are padded with full-width spaces so the level suffix lines up. A
            // one-character name gets two spaces, a two-character name gets one, and longer names
            // get a single half-width space.
            if (syoukai_moji.Length == 1)
            {
                // The level shown is the stored value plus one, so a stored 0 reads as level 1.
                syoukai_moji = syoukai_moji + "\u3000\u3000 ：初期レベル" + (GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] + 1).ToString();
            }
            else if (syoukai_moji.Length == 2)
            {
                syoukai_moji = syoukai_moji + "\u3000 ：初期レベル" + (GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] + 1).ToString();
            }
            else
            {
                syoukai_moji = syoukai_moji + " ：初期レベル" + (GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] + 1).ToString();
            }
            this.ContentsText[tmp_flag].ChangePosition(x + 34, y + 14);
            this.ContentsText[tmp_flag].SetMessage(syoukai_moji, false);
            this.ContentsText[tmp_flag].Draw();

            // The right-hand number is the Reika cost of the next raise, (stored level + 1) * 10.
            // It is replaced by a dash once the shown level reaches 8.
            int next_unit_lv = GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[unit_type] + 1;
            if (next_unit_lv < 8)
            {
                syoukai_moji = (next_unit_lv * 10).ToString();
            }
            else
            {
                syoukai_moji = "－";
            }
            this.ContentsText[tmp_flag].ChangePosition(x + 214, y + 14);
            this.ContentsText[tmp_flag].SetMessage(syoukai_moji, false);
            this.ContentsText[tmp_flag].Draw();

            return result;
        }

        /// <summary>
        /// Draws card slot contents_num as one row and returns contents_num when it is clicked and
        /// can be upgraded, otherwise -1. tmp_flag picks gray text and hides the icon. tmp_flag2
        /// marks rows that cannot be upgraded at all, which show a dash as the cost and ignore
        /// clicks.
        /// </summary>
        public int DrawContent(int contents_num, int x, int y)
        {
            int unit_type = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type;
            int result = -1;
            CobjButton.ButtonStatus cur_status = CobjButton.ButtonStatus.NORMAL;
            int tmp_flag = 0;
            int tmp_flag2 = 0;
            // The row is disabled when the card's Gijyutu cost is more than the player holds, when
            // the slot is empty (UNIT_NO), or when either level limit is passed. Being short of
            // Gijyutu alone leaves tmp_flag2 at 0, so the cost still shows in gray.
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Gijyutu > GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu ||
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO ||
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_tempKyouka > 4 ||
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList > 6)
            {
                this.ItemButton[contents_num].SetButtonStatus(CobjButton.ButtonStatus.NOUSE_0);
                tmp_flag = 1;
                // The unit's data column 15 holds its unique-type tag. A SPY card already at
                // card-list level 1 is locked even when the other checks also disabled it.
                if (MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type, 15) == (int)EUniqueUnitType.SPY &&
                    GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList == 1)
                {
                    tmp_flag2 = 1;
                }
            }
            else if (MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type, 15) == (int)EUniqueUnitType.MAP)
            {
                this.ItemButton[contents_num].SetButtonStatus(CobjButton.ButtonStatus.NOUSE_0);
                tmp_flag2 = 1;
                tmp_flag = 1;
            }
            else if (MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type, 15) == (int)EUniqueUnitType.SPY &&
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList == 1)
            {
                this.ItemButton[contents_num].SetButtonStatus(CobjButton.ButtonStatus.NOUSE_0);
                tmp_flag = 1;
                tmp_flag2 = 1;
            }
            else if (this.ItemButton[contents_num].GetButtonStatus() == CobjButton.ButtonStatus.NOUSE_0)
            {
                this.ItemButton[contents_num].SetButtonStatus(CobjButton.ButtonStatus.NORMAL);
            }
            // This is checked again outside the if-chain so that the level limits set tmp_flag2
            // whichever branch ran above.
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_tempKyouka > 4 || GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList > 6)
            {
                tmp_flag2 = 1;
            }
            cur_status = this.ItemButton[contents_num].GetButtonStatusAndDraw();
            if (cur_status == CobjButton.ButtonStatus.CLICK && tmp_flag2 != 1)
            {
                result = contents_num;
            }
            if (cur_status == CobjButton.ButtonStatus.ON || cur_status == CobjButton.ButtonStatus.ON || cur_status == CobjButton.ButtonStatus.DOWN || cur_status == CobjButton.ButtonStatus.CLICK)
            {
                CL8G.CurSelectedCustomCardNum = contents_num;
            }
            if (tmp_flag == 0)
            {
                this.UnitMarkTex.ChangePosition(x, y);
                this.UnitMarkTex.ChangeUseVertexNum(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type);
                this.UnitMarkTex.Draw();
            }
            // A card-list level of 0 labels the row as making the unit hireable. Any higher level
            // labels it as strengthening.
            int kyouka_num = GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].UnitLevel_CardList;
            string syoukai_moji = "";
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO)
            {
                // An empty slot shows only a padded dash in place of a name.
                syoukai_moji = "  \u3000 \u3000\u3000 －";
            }
            else
            {
                if (kyouka_num == 0)
                {
                    syoukai_moji = MD.GetName(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type) + "：雇用可能化";
                }
                else
                {
                    syoukai_moji = MD.GetName(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type) + "：強化";
                }
            }
            this.ContentsText[tmp_flag].SetMessage(syoukai_moji, false);
            this.ContentsText[tmp_flag].ChangePosition(x + 35, y + 14);
            this.ContentsText[tmp_flag].Draw();
            this.CostText[tmp_flag].ChangePosition(x + 213, y + 13);
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Type == ConstParam.UNIT_NO)
            {
                this.CostText[tmp_flag].SetMessage("－", false);
            }
            else if (tmp_flag2 == 1)
            {
                this.CostText[tmp_flag].SetMessage("－", false);
            }
            else
            {
                this.CostText[tmp_flag].SetMessage(GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Gijyutu.ToString(), false);
                // Single-digit costs are moved 5 px right so they line up with two-digit costs.
                // For example, a cost of 7 is drawn at x + 218 and a cost of 12 at x + 213.
                if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[contents_num].Gijyutu < 10)
                {
                    this.CostText[tmp_flag].ChangePosition(x + 218, y + 13);
                }
            }
            this.CostText[tmp_flag].Draw();
            this.MainWakuTex.ChangePosition(x, y);
            this.MainWakuTex.Draw();
            return result;
        }

        /// <summary>
        /// card_num is a unit type here, not a card slot. The cost is read before the increment, so
        /// raising from level 0 costs 10 Reika and leaves the level at 1.
        /// </summary>
        public void UnitLvUp(int card_num)
        {
            int lv_up_reika = (GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[card_num] + 1) * 10;
            GAMEDATA.S_Data[CL8G.PlayerSyozoku].InitUnitLevel[card_num]++;
            GAMEDATA.S_Data[CL8G.PlayerSyozoku].Reika -= lv_up_reika;
            // Every card slot holding this unit type has LevelSet applied again, so its stats take
            // on the new initial level.
            for (int i = 0; i < ConstParam.CARD_MAX; i++)
            {
                if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].Type == card_num)
                {
                    GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[i].LevelSet(-1, true, false, true, -1, CL8G.PlayerSyozoku);
                }
            }
        }

        /// <summary>
        /// Upgrades card slot card_num. A card at card-list level 0 gets LevelSet with level 1
        /// twice, with the second argument first false and then true. Any other card goes through
        /// LevelUpForCardList.
        /// </summary>
        public void UnitKyouka(int card_num)
        {
            if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList == 0)
            {
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(1, false, true, true, -1, CL8G.PlayerSyozoku);
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(1, true, true, true, -1, CL8G.PlayerSyozoku);
            }
            else if (GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList == 0)
            {
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelSet(
                    GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList + 1, true, true, true, -1, CL8G.PlayerSyozoku);
            }
            else
            {
                GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].LevelUpForCardList(true, true, true, -1, CL8G.PlayerSyozoku);
            }
            // The player pays the card's current cost before it is recalculated. Swapping these
            // two steps would charge the new, higher price.
            GAMEDATA.S_Data[CL8G.PlayerSyozoku].Gijyutu -= GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Gijyutu;
            // The new cost is the unit's base cost (data column 2) times 1 + 0.5 * level,
            // truncated to an int. For example, base 20 at level 1 gives 30, and at level 2 gives
            // 40.
            float kyouka_mag = 1f + GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].UnitLevel_CardList * 0.5f;
            GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Gijyutu = (int)(MD.GetInt(DDT.UNIT, GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Type, 2) * kyouka_mag);
            GAMEDATA.S_Data[CL8G.PlayerSyozoku].C_Data[card_num].Time = 100;
        }

        /// <summary>
        /// Each field is null-checked, so End also works on a half-built object. Elements of the
        /// two TextDraw arrays are not checked one by one.
        /// </summary>
        public void End()
        {
            if (this.TitleBackTex != null)
            {
                this.TitleBackTex.End();
            }
            if (this.BackTex != null)
            {
                this.BackTex.End();
            }
            if (this.LvBackTex != null)
            {
                this.LvBackTex.End();
            }
            if (this.UnitMarkTex != null)
            {
                this.UnitMarkTex.End();
            }
            if (this.MainWakuTex != null)
            {
                this.MainWakuTex.End();
            }
            if (this.SetumeiMojiTex != null)
            {
                this.SetumeiMojiTex.End();
            }
            if (this.ContentsText != null)
            {
                for (int i = 0; i < this.ContentsText.Length; i++)
                {
                    this.ContentsText[i].End();
                }
            }
            if (this.CostText != null)
            {
                for (int i = 0; i < this.CostText.Length; i++)
                {
                    this.CostText[i].End();
                }
            }
            if (this.GijyutuText != null)
            {
                this.GijyutuText.End();
            }
            if (this.ItemButton != null)
            {
                for (int i = 0; i < this.ItemButton.Length; i++)
                {
                    if (this.ItemButton[i] != null)
                    {
                        this.ItemButton[i].End();
                    }
                }
            }
            if (this.LvItemButton != null)
            {
                for (int i = 0; i < this.LvItemButton.Length; i++)
                {
                    if (this.LvItemButton[i] != null)
                    {
                        this.LvItemButton[i].End();
                    }
                }
            }
        }

        /// <summary>
        /// Shared draw objects. Each is moved, switched to another vertex and drawn many times per
        /// frame, so every draw sets its own position first.
        /// </summary>
        private Tex2D TitleBackTex;
        private Tex2D BackTex;
        private Tex2D LvBackTex;
        private Tex2D UnitMarkTex;
        private Tex2D MainWakuTex;
        private Tex2D SetumeiMojiTex;
        private TextDraw[] ContentsText;
        private TextDraw[] CostText;
        private TextDraw GijyutuText;
        private CobjButton[] ItemButton;
        private CobjButton[] LvItemButton;
    }
}
