/*
 * Builds the per-point state of the map; AreaData only holds a list of point numbers. The
 * PointData constructor reads row num of the point table for position, name, maxima, three terrain
 * values and the area, and sets Gijyutu_Max to 250. It then fills ConstParam.POINT_PONUM slots,
 * each with an empty CardInfo, a GraphEffectData and a zeroed wait timer, so the same index into
 * Card, Effect and WaitTimer refers to the same slot. AnimParam holds three animation counts.
 */
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using D3DX = Microsoft.DirectX.Direct3D.TextureLoader;

namespace Codex_Priledex
{
    /// <summary>
    /// 地形の情報を保存しておく構造体です。
    /// </summary>
    public class AreaData
    {
        public List<int> PointNum;

        public AreaData()
        {
            PointNum = new List<int>();
        }

    }

    public class PointData
    {//生成時はポイントナンバーをセットし呼ばれる
        public string Name = "";
        public int X;
        public int Y;
        public int Hatten;
        public int Hatten_Max;
        public int Gijyutu;
        public int Gijyutu_Max;
        public int Hatten_Exp;
        public int Diffence_Exp;
        public int Diffence;
        public int Diffence_Max;
        public int CardGetPoint;

        public int Syozoku = 11;//デフォルトは中立属性で作る

        public int AreaSyozoku = -1;
        public int PointNum = -1;

        /// <summary>
        /// カードゲットフラグ
        /// </summary>
        public bool IsCardGet;
        public int[] Tikei;
        public GraphEffectData[] Effect;
        public float[] WaitTimer;
        public bool IsNeedAreaClearSound;
        public int BeforeSeni;
        public int BeforeHP;
        public bool IsAttackArea;

        public int AlphaForFadeIn = 255;
        public float WaitTimer_ForAttackWaku;
        public int WaitTimer_SubPo = -1;
        public int BeforeCardType = ConstParam.UNIT_NO;

        public CardInfo[] Card;

        public int Diffence_ForExpCalc;
        public int Hatten_ForExpCalc;

        public float Gijyutu_ForCalc;
        public PointData(int num)
        {
            // Replaces the UNIT_NO field default with the last unit-table row index, which is the
            // row count minus one.
            BeforeCardType = MD.GetDataNum(DDT.UNIT) - 1;
            BeforeSeni = 0;

            PointNum = num;
            X = MD.GetInt(DDT.POINT, num, 0);
            Y = MD.GetInt(DDT.POINT, num, 1);
            Name = MD.GetName(DDT.POINT, num);
            Hatten_Max = MD.GetInt(DDT.POINT, num, 7);
            Diffence_Max = MD.GetInt(DDT.POINT, num, 9);
            Tikei = new int[3];
            Tikei[0] = MD.GetInt(DDT.POINT, num, 17);
            Tikei[1] = MD.GetInt(DDT.POINT, num, 18);
            Tikei[2] = MD.GetInt(DDT.POINT, num, 19);

            AreaSyozoku = MD.GetInt(DDT.POINT, num, 10);

            Gijyutu_Max = 250;

            Card = new CardInfo[ConstParam.POINT_PONUM];
            for (int i = 0; i < ConstParam.POINT_PONUM; i++)
            {
                // Empty slot: Type UNIT_NO with count, time and hosei all 0. StatusCalc treats a
                // UNIT_NO partner as free when adding a Type 27 unit.
                Card[i] = new CardInfo(ConstParam.UNIT_NO, 0,0,0);
            }

            Effect = new GraphEffectData[ConstParam.POINT_PONUM];
            for (int u = 0; u < ConstParam.POINT_PONUM; u++)
            {
                // Each effect is given its point number and slot index.
                Effect[u] = new GraphEffectData(num, u);
            }
            WaitTimer = new float[ConstParam.POINT_PONUM];
            for (int k = 0; k < ConstParam.POINT_PONUM; k++)
            {
                WaitTimer[k] = 0f;
            }

        }
    }
}

namespace Cobj
{
    /// <summary>
    /// Animationの情報を扱います。
    /// </summary>
    public class AnimParam
    {
        public int NumAnim;
        public int NumTex;
        public int NumEffect;
    }
}
