/*
 * Draws floating numbers and marks for one unit slot at a screen point. These are a blinking
 * attack flash, a first damage number, an optional second damage number that starts later, and
 * then either a NaiseiKoukaTex cell or a break number beside DefDownMesTex. SetData,
 * SetNaiseiKoukaData and SetAttackEffect arm three timers, and Draw advances them by the frame
 * delta, sliding and fading values over 1.5 seconds. IsUnitDamageDraw picks which group Draw
 * shows, and it flips when a timer finishes, so a damage pass is followed by a pass for the cell
 * or the break number.
 */
using Microsoft.DirectX.DirectSound;
using System;

using Cobj;
using static Codex_Priledex.CL8G;

namespace Codex_Priledex
{
    public class GraphEffectData : IDisposable
    {
        public bool AttackFlag = false;
        public int AttackTimer2 = 0;

        bool IsUnitDamageDraw { get; set; } = true;


        float Timer2 { get; set; } = -1;
        /// <summary>
        /// データ数（０ｗ７９）
        /// </summary>
        public int PointNum = -1;
        /// <summary>
        /// 領域数（０，１）
        /// </summary>
        public int SubNum = -1;
        /// <summary>
        /// 表示したいビットマップ位置　X
        /// </summary>
        public int Po_X = -1;
        /// <summary>
        /// 表示したいビットマップ位置　Y
        /// </summary>
        public int Po_Y = -1;
        /// <summary>
        /// 表示したい数字
        /// </summary>
        public int Damage_Suuji = -1;
        public int Damage_Suuji2 = -1;
        public int Break_Suuji = -1;

        /// <summary>
        /// エフェクト残り時間
        /// </summary>
        float Timer = -1f;
        int Naisei_Kouka_Type = -1;
        /// <summary>
        /// 攻撃時のふらっしゅエフェクト
        /// </summary>
        public float AttackTimer = -1;

        Tex2D DefDownMesTex;
        Tex2D NaiseiKoukaTex;

        public bool IsNaiseiKoukaBase = false;

        int KyotenDamageNum = -1;
        /// <summary>
        /// </summary>
        /// <param name="p_num"></param>
        /// <param name="sub_num"></param>
        public GraphEffectData(int p_num, int sub_num)
        {
            PointNum = p_num;
            SubNum = sub_num;

            DefDownMesTex = new Tex2D(2, 1, 0, 0, 32, 16);
            DefDownMesTex.SetTexUV(0, 450, 82, 32, 16);

            NaiseiKoukaTex = new Tex2D(2, 5, 0, 0, 64, 16);

            // NaiseiKoukaTex cells are stacked 16 pixels apart: cell i starts at (577, 25 + 16i),
            // so cell 3 is at (577, 73). Naisei_Kouka_Type selects the cell in Draw.
            for (int i = 0; i < 5; i++)
            { NaiseiKoukaTex.SetTexUV(i, 577, 25 + (16 * i), 64, 16); }
        }

        /// <summary>
        /// 与ダメージ
        /// </summary>
        /// <param name="b_suuji"></param>
        /// <param name="d_suuji"></param>
        /// <param name="issecond_dmage"></param>
        /// <param name="iskyoten_damage"></param>
        public void SetData(int b_suuji, int d_suuji, bool issecond_dmage, bool iskyoten_damage)
        {
            IsUnitDamageDraw = true;

            // KyotenDamageNum is 0 for a first damage of this kind, 1 for a second, and -1
            // otherwise; Draw only tells 0 apart from the rest when it draws Damage_Suuji.
            if(iskyoten_damage)
            {
                if (issecond_dmage) { KyotenDamageNum = 1; }
                else { KyotenDamageNum = 0; }
            }
            else
            {
                KyotenDamageNum = -1;
            }


            // 0 and -1 both mean no value; a break value restarts Timer at 0.
            if (b_suuji == 0 || b_suuji == -1)
            {
                Break_Suuji = -1;
            }
            else
            {
                Timer = 0;
                Break_Suuji = b_suuji;
            }

            // Without damage, IsUnitDamageDraw turns false, so Draw shows the break number or cell
            // straight away instead of after a damage pass.
            if (d_suuji == 0 || d_suuji == -1)
            {
                Damage_Suuji = -1;
                IsUnitDamageDraw = false;
            }
            else
            {
                // A first damage restarts Timer and clears any pending second damage. A second
                // damage only stores its value, and Draw starts Timer2 once Timer passes 0.9 s.
                if (!issecond_dmage)
                {
                    Timer = 0;
                    Damage_Suuji = d_suuji;
                    Timer2 = -1;
                    Damage_Suuji2 = -1;
                }
                else
                {
                    Timer2 = -1f;
                    Damage_Suuji2 = d_suuji;
                }
            }
        }

        public void SetNaiseiKoukaData(int naisei_kouka)
        {
            // Starting at 1.4 s with IsUnitDamageDraw true leaves 0.1 s of the damage group, which
            // draws nothing unless Damage_Suuji is set. At 1.5 s Draw flips to the other group and
            // runs a full 1.5 s cycle showing the selected cell.
            Timer = 1.4f;
            Naisei_Kouka_Type = naisei_kouka;
            IsUnitDamageDraw = true;
        }

        /// <summary>
        /// エフェクトの現在状態を取得（基本エフェクトも含める）
        /// </summary>
        /// <returns></returns>
        public bool IsOkNextEffect()
        {
            // Reports ready only when the flash timer and both number timers are idle at -1.
            if (AttackTimer != -1) { return false; }
            if (Timer != -1) { return false; }
            if (Timer2 != -1) { return false; }

            return true;
        }

        public void SetAttackEffect()
        {
            // The flash starts hidden; Draw flips its visibility every 0.05 s.
            AttackFlag = false;
            AttackTimer = 0;
        }

        /// <summary>
        /// エフェクトの描画
        /// </summary>
        public void Draw(int x, int y, Tex2D attack_tex)
        {
            float y2 = 0;
            float y3 = 0;
            int alpha = 255;
            int alpha2 = 0;
            if (AttackTimer != -1)
            {
                AttackTimer += (float)(GV.P_System.GetDeltaTime(true));

                if (AttackFlag)
                {
                    attack_tex.ChangeUseVertexNum(0);
                    // Each SubNum step shifts drawing 30 pixels right, so slots 0 and 1 of one
                    // point sit side by side.
                    attack_tex.ChangePosition(x - 9 + (30 * SubNum), y + 9);
                    attack_tex.Draw();
                }
                // Every 0.05 s the visibility flips and AttackTimer2 counts up. Starting hidden,
                // the flash shows in the 2nd, 4th and 6th intervals. When the count passes 5, the
                // flash resets to idle, about 0.3 s in all.
                if (AttackTimer >= 0.05f)
                {
                    AttackTimer2++;
                    AttackFlag = !AttackFlag;
                    AttackTimer = 0;

                    if (AttackTimer2 > 5)
                    {
                        AttackTimer2 = 0;
                        AttackFlag = false;
                        AttackTimer = -1;
                    }
                }
            }

            if (Timer != -1)
            {
                Timer += (float)(GV.P_System.GetDeltaTime(true));

                // The second damage number starts 0.9 s into the first number's timeline.
                if (Timer > 0.9f && Damage_Suuji2 > 0 && Timer2 == -1)
                {
                    Timer2 = 0;
                }



                // Both numbers share this timeline. Until 0.5 s the value rises from 10 pixels
                // below its place while alpha climbs from 55, so at 0.25 s the offset is 5 and
                // alpha is 155. From 0.5 to 1 s it holds still, with alpha left at its initial
                // 255. From 1 to 1.5 s it rises 10 more pixels and fades, so at 1.25 s the offset
                // is -5 and alpha is 155.
                if (Timer < 0.5f)
                {
                    y2 = (-Timer) * 20f + 10;
                    alpha = (int)(55 + (Timer * 400));
                }
                else if (Timer < 1)
                {
                    y2 = 0;
                }

                else if (Timer < 1.5f)
                {
                    y2 = (-Timer) * 20f + 20;
                    alpha = 255 - (int)((Timer - 1f) * 400);
                }
                else if (Damage_Suuji2 <= 0)
                {
                    // At 1.5 s with no second damage, the cycle restarts. If the damage group was
                    // showing, the flag flips and Draw returns early, giving the cell or break
                    // number its own 1.5 s pass. When that pass ends, all values clear,
                    // IsNaiseiKoukaBase is cleared on the other slot (SubNum 0 and 1 point at each
                    // other), and Timer goes idle.
                    Timer = 0;
                    if (IsUnitDamageDraw)
                    {
                        IsUnitDamageDraw = false;
                        return;
                    }
                    IsUnitDamageDraw = true;
                    Damage_Suuji = -1;
                    Break_Suuji = -1;
                    Naisei_Kouka_Type = -1;

                    if (SubNum == 0)
                    { GAMEDATA.P_Data[PointNum].Effect[1].IsNaiseiKoukaBase = false; }
                    else
                    { GAMEDATA.P_Data[PointNum].Effect[0].IsNaiseiKoukaBase = false; }
                    Timer = -1;
                }
                else
                {
                    // With a second damage number set, Timer stops at once and clears its values,
                    // while Timer2 finishes on its own.
                    Timer = -1;
                    Damage_Suuji = -1;
                    Break_Suuji = -1;
                }

                if (alpha > 255) { alpha = 255; }
                else if (alpha < 0) { alpha = 0; }
            }

            if (Timer2 != -1)
            {
                Timer2 += (float)(GV.P_System.GetDeltaTime(true));
                if (Timer2 < 0.5f)
                {
                    y3 = (-Timer2) * 20f + 10;
                    alpha2 = (int)(55 + (Timer2 * 400));
                }
                else if (Timer2 < 1)
                {
                    y3 = 0;
                    alpha2 = 255;
                }

                else if (Timer2 < 1.5f)
                {
                    y3 = (-Timer2) * 20f + 20;
                    alpha2 = 255 - (int)((Timer2 - 1f) * 400);
                }
                else
                {
                    // Same two-pass ending as Timer: the first finish flips the flag and returns
                    // early; the second clears Damage_Suuji2 and the other slot's
                    // IsNaiseiKoukaBase, then idles Timer2.
                    Timer2 = 0;
                    if (IsUnitDamageDraw)
                    {
                        IsUnitDamageDraw = false;
                        return;
                    }

                    IsUnitDamageDraw = true;

                    Damage_Suuji2 = -1;

                    if (SubNum == 0)
                    { GAMEDATA.P_Data[PointNum].Effect[1].IsNaiseiKoukaBase = false; }
                    else
                    { GAMEDATA.P_Data[PointNum].Effect[0].IsNaiseiKoukaBase = false; }

                    Timer2 = -1;
                }

                if (alpha2 > 255) { alpha2 = 255; }
                else if (alpha2 < 0) { alpha2 = 0; }
            }
            //IsUnitDamageDraw = trueのとき
            //別の機能で特殊なエフェクトが実行されるとき

           

            if (IsUnitDamageDraw)
            {
                // The first number passes 5 as its fifth argument when KyotenDamageNum is 0 and 1
                // otherwise. The second number always passes 5 and uses Timer2's offset and alpha.
                if (Damage_Suuji != -1)
                {
                    if (KyotenDamageNum == 0)
                    {
                        SuujiController.OnlyDraw(Damage_Suuji, x + (30 * SubNum), y + (int)y2, alpha, 5, false);
                    }
                    else
                    {
                        SuujiController.OnlyDraw(Damage_Suuji, x + (30 * SubNum), y + (int)y2,alpha, 1, false);
                    }
                }
                if (Damage_Suuji2 != -1)
                {
                    SuujiController.OnlyDraw(Damage_Suuji2, x + (30 * SubNum), y + (int)y3, alpha2, 5, false);
                }
            }

            //NaiseiKouka_Type
            //戦術援護・指揮防御・密集態勢・強襲射撃
            //白防・赤攻・赤防・黒防

            else
            {
                // A NaiseiKoukaTex cell takes priority over the break number, and both follow
                // Timer's offset and alpha.
                if (Naisei_Kouka_Type != -1)
                {
                    NaiseiKoukaTex.ChangeUseVertexNum(Naisei_Kouka_Type);
                    NaiseiKoukaTex.ChangePosition(x - 10 + (30 * SubNum), y + (int)y2);
                    NaiseiKoukaTex.ChangeAlpha(alpha);
                    NaiseiKoukaTex.Draw();
                }
                else if (Break_Suuji != -1)
                {
                    DefDownMesTex.ChangePosition(x - 10 + (30 * SubNum), y + (int)y2);
                    DefDownMesTex.ChangeAlpha(alpha);
                    DefDownMesTex.Draw();
                    SuujiController.OnlyDraw(Break_Suuji, x + 10 + (30 * SubNum), y + (int)y2, alpha, 2, false);
                }
            }
        }

        public void Dispose()
        {
            //データが無いよ。
        }

        public void End()
        {
            if (DefDownMesTex != null) { DefDownMesTex.End(); }
            if (NaiseiKoukaTex != null) { NaiseiKoukaTex.End(); }
            Dispose();
        }
    }
}
