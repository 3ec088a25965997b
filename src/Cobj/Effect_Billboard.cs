/*
 * Plays and edits a camera-facing billboard effect stored in a directory. main.dat holds the
 * texture count, the animation count, a dest flag and then every animation's frames, and numbered
 * .png files hold the textures. The loading constructor reads main.dat through the shared reader
 * SR, calling SetEffectData(int) once per animation, and SaveData writes the same lines back in
 * the same order, so the two must change together. Each EffectFrame keeps parallel per-frame
 * arrays. Draw advances a clock, steps and chains animations, and interpolates alpha, scale and
 * position towards the following frame before drawing one billboard.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

using Cobj;

using Microsoft.DirectX;




//これはエフェクトクラスだよん


namespace Cobj
{
    /// <summary>
    /// ビルボードエフェクトのクラス
    /// カメラに常に正面を向くので行ってみれば3Dエフェクト
    /// ビルボードのフレームを別々に描写。
    /// それらを覆うように表示する2Dエフェクトもできるよ
    /// ビルボード本体のフレームとは別にビルボードテクスチャのフレームを作成可能
    ///目の前に敵がいぜ！
    ///※2Dエフェクトはビルボードの[0]番のテクスチャ情報を使用するので、0番には画像を用意して置いてねん
    /// </summary>
    public class EffectBillboard : IDisposable
    {
        /// <summary>
        /// 攻撃位置
        /// </summary>
        Vector3 AttackTargetPosition = Vector3.Empty;
        /// <summary>
        /// エフェクトの位置
        /// </summary>
        Vector3 BasePosition;
        /// <summary>
        /// 攻撃指定のベクトル位置
        /// </summary>
        Vector3 AttackVecPosition;
        /// <summary>
        /// 攻撃指定しているかどうか
        /// </summary>
        bool IsAttack;
        /// <summary>
        /// 保存先
        /// </summary>
        public string Path = "";
        /// <summary>
        /// 使用テクスチャ郡
        /// </summary>
        public BillBoard[] EffectTex;
        /// <summary>
        /// データの読み込みのためのストリームリーダー
        /// </summary>
        protected StreamReader SR;
        /// <summary>
        /// フレームデータフレーム＝エフェクトアニメーションの区切りなんだよん
        /// フレームは＋の方向に読み込んでいくね
        /// つまりエフェクトデータ[0].フレームデータ[0] - [n]　を指すよん
        /// </summary>
        public List<EffectFrame> EffectData;
        /// <summary>
        /// エフェクトデータフレームの配列番号なんだよん
        /// </summary>
        public int CurrentEffectNum;
        /// <summary>
        /// エフェクトデータの内　エフェクトフレームのどの位置にいるのか確認しやがれこのヤロー
        /// </summary>
        public int CurrentEffectFrameNum;
        /// <summary>
        /// エフェクトフレームの時間をトラックする。
        /// ３秒２０とかデータで登録されたらこいつを比較してね
        /// つまりこいつが３.２０を超えたら次のエフェクトフレーム位置か終了するよん
        /// </summary>
        public float CurrentEffectTime;
        /// <summary>
        /// エフェクトの位置
        /// Vector（3つ）で可変できるいかす表現よ
        /// </summary>
        public Vector3 CurrentPosition;
        /// <summary>
        /// 破棄フラグ
        /// </summary>
        protected bool IsDest;
        /// <summary>
        /// 描画時に色情報を加味する
        /// </summary>
        public float CurrentAlpha = 255;
        /// <summary>
        /// 描画時に大きさを継ぐ無する
        /// </summary>
        public float CurrentScale = 1f;
        /// <summary>
        /// エフェクト状態
        /// </summary>
        protected int EffectState = 1;
        /// <summary>
        /// 指定したデイレクトリがなかったら作成、あるなら読み込む
        /// </summary>
        public EffectBillboard(string path,bool isempty)
        {
            // Draw places the billboard at BasePosition plus the interpolated CurrentPosition, so
            // both start at the origin.
            BasePosition.X = 0;
            BasePosition.Y = 0;
            BasePosition.Z = 0;

            CurrentPosition.X = 0;
            CurrentPosition.Y = 0;
            CurrentPosition.Z = 0;

            // Creates an effect subdirectory under the given path if it is absent; Path itself is
            // stored without that subdirectory.
            if (!Directory.Exists(path + "/effect"))
            {   Directory.CreateDirectory(path + "/effect");    }

            Path = path;

            // Starts with no textures and no animations, so GetNumTex and GetNumEffect both return
            // 0 until AddTexture and AddNewEffectData are called.
            EffectTex = new BillBoard[0];

            EffectData = new List<EffectFrame>();
        }
        /// <summary>
        /// 指定したディレクトリの中身を読み込む
        /// エフェクトデータを読み込む
        /// </summary>
        public EffectBillboard(string path)
        {
            //自身の位置
            BasePosition.X = 0;
            BasePosition.Y = 0;
            BasePosition.Z = 0;

            //使用しているエフェクトの位置
            CurrentPosition.X = 0;
            CurrentPosition.Y = 0;
            CurrentPosition.Z = 0;

            Path = path;
            // Reads as Shift_JIS, the same encoding SaveData writes with, so animation names
            // round-trip unchanged.
            SR = new StreamReader(Path + @"/main.dat", Encoding.GetEncoding("shift_jis"));
            // The finally block closes SR even when a Parse throws, so a malformed file leaves no
            // open reader while the exception still reaches the caller.
            try
            {
                //先ずはビルボードテクスチャの数を読み込む
                int TexSuu = int.Parse(SR.ReadLine());
                EffectTex = new BillBoard[TexSuu];
                for (int i = 0; i < TexSuu; i++)
                {
                    // Texture i is loaded from i.png, the same name AddTexture copies new textures
                    // to.
                    EffectTex[i] = new BillBoard(Path + "/" + i.ToString() + ".png", 256, 16, 0, 2, 0, 2, 2, false, true);
                    // Splits each texture into a 4x4 grid of 64-pixel cells numbered row by row:
                    // cell k + 4j starts at (64k, 64j), so cell 6 is at (128, 64). UseVertNum
                    // picks one of these cells in Draw.
                    for (int j = 0; j < 4; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            EffectTex[i].SetTexUV(k + (j * 4), 64 * k, 64 * j, 64, 64);
                        }
                    }
                }
                //エフェクトアニメーションの数を読み込む
                int EffectSuu = int.Parse(SR.ReadLine());
                //ビルボードテクスチャは自身にBIILBOARDシステムを実装しているのだ
                //嬉しいだろ！
                if (SR.ReadLine() == "dest") { SetIsDest(true); }

                // The third line, read just above, is the dest flag. Anything other than exactly
                // "dest" leaves IsDest false. The flag is applied after the textures exist so that
                // SetIsDest can pass it on to each of them.
                EffectData = new List<EffectFrame>();
                // Each placeholder is added first because SetEffectData(i) assigns EffectData[i]
                // by index, which would throw on a list shorter than i + 1. That call then reads
                // the animation's lines from SR in the order SaveData wrote them.
                for (int i = 0; i < EffectSuu; i++)
                {
                    EffectFrame NewEffectFrame = new EffectFrame();
                    EffectData.Add(NewEffectFrame);
                    //データ記述例 #14-0.dat、#14-1.dat
                    SetEffectData(i);
                }
            }
            finally
            {
                // Runs whether or not parsing succeeded; SR is unusable afterwards, so
                // SetEffectData(int) cannot read again once this returns.
                SR.Close();
                SR.Dispose();
            }

        }
        /// <summary>
        /// エフェクトステートをセットしやがれ
        /// -１は使用不可
        /// 　０は描画停止って感じ
        ///１は使用可能ね
        /// </summary>
        public void SetEffectState(int state)
        {
            // Draw only tests for 0; any other value, including -1, lets playback continue.
            EffectState = state;
        }
        /// <summary>
        /// テクスチャ追加 大きさは－＞Ｘ：０．５～２
        /// Ｘ：－１～１　Ｙ：０～２　Ｚ：０
        /// </summary>
        /// <param name="path">パスだよん</param>
        public void AddTexture(string path)
        {
            // The new texture takes the next free index. Its file is copied into Path under that
            // index name, overwriting any file already there, so a later load finds it as ntx.png.
            int ntx = GetNumTex();
            File.Copy(path, Path + "/" + ntx.ToString() + ".png", true);
            // Grows the array by one and keeps the old references in place, so texture numbers
            // already stored in UseTexNum still point at the same billboards.
            BillBoard[] bk = EffectTex;
            EffectTex = new BillBoard[bk.Length + 1];
            for (int i = 0; i < bk.Length; i++)
            {
                EffectTex[i] = bk[i];
            }
            // This instance loads from the source path, while later loads read the copy in Path;
            // it gets the same 4x4 grid of 64-pixel cells as in the constructor.
            EffectTex[bk.Length] = new BillBoard(path, 256, 16, 0, 2, 0, 2, 2, false, true);
            for (int j = 0; j < 4; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    EffectTex[bk.Length].SetTexUV(k + (j * 4), 64 * k, 64 * j, 64, 64);
                }
            }
        }

        #region GET現在の情報

        /// <summary>
        /// 指定番号のエフェクトアニメーションのアルファ値を返すよ
        /// </summary>
        public int GetCurrentAlpha(int effectnum, int framenum, float time, bool isroop)
        {
            int alpha = 0;
            int atmp = 0;
            float ftime = 0;
            float itmptime = 0;

            // Interpolates linearly from this frame's alpha towards the next one over
            // UseFrameTime[framenum] seconds. With alphas 255 then 55, a 0.5 s frame and time
            // 0.25, the result is 255 + (-200 × 0.5) = 155, truncated to int. On the last frame
            // the target is frame 0 when isroop is true; otherwise the last alpha is held.
            if (framenum == EffectData[effectnum].NumFrame - 1)
            {
                if (!isroop)
                {
                    alpha = EffectData[effectnum].UseAlpha[framenum];
                }
                else
                {
                    atmp = EffectData[effectnum].UseAlpha[0] - EffectData[effectnum].UseAlpha[framenum];
                    ftime = EffectData[effectnum].UseFrameTime[framenum];
                    itmptime = time / ftime;
                    alpha = (int)(EffectData[effectnum].UseAlpha[framenum] + (atmp * itmptime));
                }

            }
            else
            {

                atmp = EffectData[effectnum].UseAlpha[framenum + 1] - EffectData[effectnum].UseAlpha[framenum];
                ftime = EffectData[effectnum].UseFrameTime[framenum];
                itmptime = time / ftime;
                alpha = (int)(EffectData[effectnum].UseAlpha[framenum] + (atmp * itmptime));

            }
            return alpha;
        }
        /// <summary>
        /// 指定したエフェクト番号＋その中のフレーム番号＋経過時間
        /// なんのこったよ？
        /// フレーム値にしたがって現在の拡大値を返す
        /// </summary>
        public float GetCurretScale(int effectnum, int framenum, float time, bool isroop)
        {
            float scale = 1f;
            float atmp = 0;
            float ftime = 0;
            float itmptime = 0;

            // Same interpolation as GetCurrentAlpha but kept as float: scales 1 then 2 over a 0.4
            // s frame at time 0.1 give 1 + 1 × 0.25 = 1.25.
            if (framenum == EffectData[effectnum].NumFrame - 1)
            {
                if (!isroop)
                {
                    scale = EffectData[effectnum].UseScale[framenum];
                }
                else
                {
                    atmp = EffectData[effectnum].UseScale[0] - EffectData[effectnum].UseScale[framenum];
                    ftime = EffectData[effectnum].UseFrameTime[framenum];
                    itmptime = time / ftime;
                    scale = EffectData[effectnum].UseScale[framenum] + (atmp * itmptime);
                }

            }
            else
            {

                atmp = EffectData[effectnum].UseScale[framenum + 1] - EffectData[effectnum].UseScale[framenum];
                ftime = EffectData[effectnum].UseFrameTime[framenum];
                itmptime = time / ftime;
                scale = EffectData[effectnum].UseScale[framenum] + (atmp * itmptime);

            }
            return scale;
        }
        /// <summary>
        /// get☆ちわ！　☆ちわ！
        /// </summary>
        public Vector3 GetCurrentPosition(int effectnum, int framenum, float time, bool isroop)
        {
            Vector3 p = new Vector3();
            // Per-axis version of the same interpolation; the result is an offset that Draw adds
            // to BasePosition. Offsets (0,0,0) then (2,0,0) over 1 s at time 0.5 give (1,0,0).
            if (framenum == EffectData[effectnum].NumFrame - 1)   //後数フレームで終わり！
            {
                if (!isroop)//リピートしない！
                {
                    p = EffectData[effectnum].UsePosition[framenum];
                }
                else//リピートするよ！
                {
                    // When looping, the last frame heads towards frame 0's offset, so the motion
                    // closes up when Draw wraps the frame index back to 0.
                    Vector3 v = EffectData[effectnum].UsePosition[0] - EffectData[effectnum].UsePosition[framenum];
                    float f = EffectData[effectnum].UseFrameTime[framenum];
                    v.X *= (time / f);
                    v.Y *= (time / f);
                    v.Z *= (time / f);

                    p = EffectData[effectnum].UsePosition[framenum] + v;
                }
            }
            else
            {
                Vector3 v = EffectData[effectnum].UsePosition[framenum + 1] - EffectData[effectnum].UsePosition[framenum];
                float f = EffectData[effectnum].UseFrameTime[framenum];
                v.X *= (time / f);
                v.Y *= (time / f);
                v.Z *= (time / f);
                p = EffectData[effectnum].UsePosition[framenum] + v;

            }

            return p;
        }
        #endregion
        /// <summary>
        /// 指定した方向に（通常も指定になります。）一定の速度で攻撃するよ
        /// 計測速度は３０秒です
        /// これをするくらいならAttackWeaponを使用しやがれコノヤロー
        /// </summary>
        /// <param name="target">ターゲット座標を代入</param>
        public void SetAttackTarget(Vector3 target)
        {
            // The direction is taken from BasePosition as it is at this call and normalised to
            // unit length, so the speed in Draw does not depend on how far away the target is.
            IsAttack = true;
            AttackVecPosition = target - BasePosition;
            AttackVecPosition.Normalize();
        }
        /// <summary>
        /// 指定したフレームでの次の行動番号を返す
        /// </summary>
        public int GetNextEffectNum(int effectnum,int framenum)    
        {  
            // This is the chaining code that Draw reads: -2 stops playback, -1 keeps the current
            // animation, and any other value is the animation to jump to.
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }
        #region アニメーション情報変更
        /// <summary>
        /// 新たにフレームを作成する
        /// フレーム作成後にエフェクトを使用しないと何かが崩れる気がする
        /// ※スクリプトレベルのエラーが続出しそう
        /// </summary>
        /// <returns></returns>
        public void AddNewEffectData()
        {
            // The new animation has zero frames, so Draw returns -1 while it is current, until
            // SetEffectData fills its arrays.
            EffectFrame tmp = new EffectFrame();
            tmp.MakeEmptyFrameData();
            EffectData.Add(tmp);
        }
        /// <summary>
        /// エフェクトのアニメーションフレームを変更する
        /// </summary>
        public void ChangeAnimNum(int animnum)
        {
            // Restarts at frame 0 with a zeroed clock. Draw calls this for chaining, so animnum
            // must name an existing entry of EffectData.
            CurrentEffectNum = animnum;
            CurrentEffectFrameNum = 0;
            CurrentEffectTime = 0;
        }
        /// <summary>
        /// 指定したエフェクトのデータを入力値から割り当てやがれファック
        /// 値同士は配列数ごとに指定する
        /// 配列数がぶり（違う）とエラーが発生したんだよん
        /// ※スクリプトレベルのエラーが回避されるので必ず配列数は一致させてねん
        /// </summary>
        public void SetEffectData(int effectnum,int type,int[] texnum,int[] vertnum,float[] frametime,int[] alpha,float[] scale,int[] next, Vector3[] position)
        {
          	// NumFrame comes from texnum alone, while Draw and SaveData index every other array up
          	// to NumFrame, so all seven arrays need texnum's length. The arrays are stored by
          	// reference, not copied, so later changes made by the caller show through.
          	EffectData[effectnum].NumFrame = texnum.Length;

          	EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)type;
	        EffectData[effectnum].UseTexNum.Initialize();
	        EffectData[effectnum].UseVertNum.Initialize();
	        EffectData[effectnum].UseFrameTime.Initialize();
	        EffectData[effectnum].UseTexNum = texnum;
	        EffectData[effectnum].UseVertNum = vertnum;
	        EffectData[effectnum].UseFrameTime = frametime;
	        EffectData[effectnum].UseAlpha = alpha;
	        EffectData[effectnum].UseScale = scale;
	        EffectData[effectnum].UseNextEffectNum = next;
	        EffectData[effectnum].UsePosition = position;
        }
        /// <summary>
        /// 指定したエフェクトを破棄すっぞ
        /// 呼んだりすると色々奇妙な動きをすっぞ
        /// わはは
        /// </summary>
        public void SetIsDest(bool isdest)
        {
            // The flag is also pushed to every texture currently in EffectTex; textures added
            // later through AddTexture do not receive it.
            IsDest = isdest;

            for (int i = 0; i < EffectTex.Length; i++)
            {
                EffectTex[i].SetIsDest(isdest);
            }
        }
        /// <summary>
        /// 破棄チェック
        /// </summary>
        public bool GetIsDest()
        {
            return IsDest;
        }
        #endregion

        /// <summary>
        /// NEW! データをセーブすることができるようになったよ
        /// 中身はビルボードのフレームデータ＋エフェクトフレーム群
        /// エフェクトフレーム郡はアニメーションフレーム（エフェクトフレーム）
        /// で構成されています
        /// Pathで指定したディレクトリにファイルが入ります
        /// </summary>
        public void SaveData()
        {
            // Overwrites main.dat rather than appending, in Shift_JIS, in exactly the order that
            // the loading constructor and SetEffectData(int) read it back. Texture images are not
            // written here; their .png files were already copied into Path by AddTexture.
            StreamWriter sw = new StreamWriter(Path + "/main.dat", false, Encoding.GetEncoding("shift_jis"));
            try
            {
                sw.WriteLine(EffectTex.Length);//どっちもまとめて記述します！
                sw.WriteLine(EffectData.Count);//テクスチャ　の数　ひっつ　エフェクトアニメーション　の数　へー

                // Written as a whole line; the loader compares that line with "dest", so "not
                // dest" reads back as false.
                if (IsDest) { sw.WriteLine("dest"); }
                else { sw.WriteLine("not dest"); }

                for (int i = 0; i < EffectData.Count; i++)
                {
                    sw.WriteLine(EffectData[i].EffectName);
                    sw.WriteLine((int)EffectData[i].EffectType);

                    sw.WriteLine(EffectData[i].NumFrame);
                    // Writes seven lines per frame: texture, grid cell, time, alpha, scale, next
                    // code, and the position as "x y z" with single spaces, which
                    // SetEffectData(int) splits on ' '. Numbers use the current culture's
                    // ToString, matching the culture-dependent Parse calls on load.
                    for (int j = 0; j < EffectData[i].NumFrame; j++)
                    {
                        sw.WriteLine(EffectData[i].UseTexNum[j].ToString());
                        sw.WriteLine(EffectData[i].UseVertNum[j].ToString());
                        sw.WriteLine(EffectData[i].UseFrameTime[j].ToString());
                        sw.WriteLine(EffectData[i].UseAlpha[j].ToString());
                        sw.WriteLine(EffectData[i].UseScale[j].ToString());
                        sw.WriteLine(EffectData[i].UseNextEffectNum[j].ToString());
                        sw.WriteLine(EffectData[i].UsePosition[j].X.ToString() + " " + EffectData[i].UsePosition[j].Y.ToString() + " " + EffectData[i].UsePosition[j].Z.ToString());
                    }
                }
            }
            finally
            {
                sw.Close();
                sw.Dispose();
            }
        }

        //次のエフェクトが画面外かどうかを調べる

        public bool GetIsEffectOutOfWindow()
        {
            return true;
        }

        /// <summary>
        /// エフェクトの描画、再生を行うよん
        /// 次のエフェクトフレームのナンバーを返すよん
        /// </summary>
        public int Draw()
        {
            // Returns -1 and draws nothing when the current animation has no frames or the state
            // is 0.
            if (EffectData[CurrentEffectNum].NumFrame == 0)
            { return -1; }

            if (EffectState == 0)
            { return -1; }
            //次のエフェクトフレームへ移動確認
            CurrentEffectTime = CurrentEffectTime + (float)GV.P_System.GetDeltaTime(true);
            // The clock adds the frame delta on each call. Once the clock reaches this frame's
            // duration, it resets to 0 rather than carrying the overshoot, and the index moves on,
            // wrapping to 0 after the last frame.
            if (EffectData[CurrentEffectNum].UseFrameTime[CurrentEffectFrameNum] <= CurrentEffectTime)
            {
                CurrentEffectTime = 0;
                CurrentEffectFrameNum = CurrentEffectFrameNum + 1;
                if (CurrentEffectFrameNum >= (EffectData[CurrentEffectNum].NumFrame))
                {   CurrentEffectFrameNum = 0; }
                // The next code is read from the frame just entered. -2 sets state 0, which still
                // lets this call draw but makes later calls return -1. -1 keeps going. Any other
                // value restarts that animation at frame 0.
                if (EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum] == -2) { SetEffectState(0); }
                else if (EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum] != -1) { ChangeAnimNum(EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum]); }
            }
            // Checked again because a chain jump may have landed on an animation with no frames.
            if (EffectData[CurrentEffectNum].NumFrame == 0)
            { return -1; }
            int tx = EffectData[CurrentEffectNum].UseTexNum[CurrentEffectFrameNum];
            int ve = EffectData[CurrentEffectNum].UseVertNum[CurrentEffectFrameNum];

            // Alpha and scale are always interpolated with looping on, so the last frame blends
            // back towards frame 0.
            CurrentAlpha = GetCurrentAlpha(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[tx].SetAlpha((int)CurrentAlpha);

            CurrentScale = GetCurretScale(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[tx].SetScale(CurrentScale);
            //ポジションこんうぃにょん

            if (EffectData[CurrentEffectNum].EffectType == EffectFrame.EFFECT_TYPE.ATTACK_WEAPON)
            { if (IsAttack) { PlusPosition(AttackVecPosition.X / 60, AttackVecPosition.Y / 60, AttackVecPosition.Z / 60); } }

            // For ATTACK_WEAPON animations with a target set, the lines above move BasePosition by
            // 1/60 of the unit direction on each call, not scaled by delta time, so one unit of
            // distance takes 60 calls. The frame's interpolated offset is then added on top.
            CurrentPosition = GetCurrentPosition(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);

            EffectTex[tx].ChangePosition(BasePosition.X + CurrentPosition.X, BasePosition.Y + CurrentPosition.Y, BasePosition.Z + CurrentPosition.Z);
            // Selects the grid cell for this frame; only texture tx is drawn on this call.
            EffectTex[tx].ChangeUseVertexNum(ve);

            EffectTex[tx].Draw(true);

            // The returned index may be 0 of a different animation after a chain jump.
            return CurrentEffectFrameNum;
        }
        /// <summary>
        /// 位置はよみなんだよね
        /// </summary>
        /// <param name="x">xなんだよね</param>
        /// <param name="y">y</param>
        /// <param name="z">ぜっとねん</param>
        public void SetPosition(float x, float y, float z)
        {
            BasePosition.X = x;
            BasePosition.Y = y;
            BasePosition.Z = z;
        }
        /// <summary>
        /// 移動
        /// </summary>
        /// <param name="dx">x</param>
        /// <param name="dy">y</param>
        /// <param name="dz">z</param>
        public void PlusPosition(float dx, float dy, float dz)
        {
            // Draw uses this to move weapon effects; the offsets accumulate and are not reset by
            // ChangeAnimNum.
            BasePosition.X += dx;
            BasePosition.Y += dy;
            BasePosition.Z += dz;
        }

        /// <summary>
        /// パスを指定し、各エフェクトのデータを読み込む
        /// 一行プラス終端文字x２行文分を読み込む
        /// </summary>
        public void SetEffectData(int effectnum)
        {
	        // Replaces the placeholder with a fresh frame and reads from SR, so this overload only
	        // works while the loading constructor has SR open. Each animation is laid out as its
	        // name, its type as an int and its frame count, followed by seven lines per frame.
	        EffectData[effectnum] = new EffectFrame();
            EffectData[effectnum].EffectName = SR.ReadLine();

            EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)int.Parse(SR.ReadLine());

            EffectData[effectnum].NumFrame = int.Parse(SR.ReadLine());
            // All seven arrays are sized to NumFrame, keeping the parallel-array rule that Draw
            // and SaveData rely on.
            EffectData[effectnum].UseTexNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseVertNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseFrameTime = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseAlpha = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseScale = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseNextEffectNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UsePosition = new Vector3[EffectData[effectnum].NumFrame];

            string[] ary;
            for (int i = 0; i < EffectData[effectnum].NumFrame; i++)
            {
                EffectData[effectnum].UseTexNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseVertNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseFrameTime[i] = float.Parse(SR.ReadLine());

                EffectData[effectnum].UseAlpha[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseScale[i] = float.Parse(SR.ReadLine());

                EffectData[effectnum].UseNextEffectNum[i] = int.Parse(SR.ReadLine());


                // The position line must be "x y z" with single spaces; fewer than three parts, or
                // an empty part from doubled spaces, makes this throw, and the constructor's
                // finally closes SR before the exception leaves.
                ary = SR.ReadLine().Split(' ');
                EffectData[effectnum].UsePosition[i].X = float.Parse(ary[0]);
                EffectData[effectnum].UsePosition[i].Y = float.Parse(ary[1]);
                EffectData[effectnum].UsePosition[i].Z = float.Parse(ary[2]);
            }
        }

        #region エフェクトのデフォルト情報取得

        /// <summary>
        ///　使用テクスチャ　の　数　を帰しやがれファック
        /// </summary>
        public int GetNumTex()
        {
            return EffectTex.Length;
        }
        /// <summary>
        /// 0k
        /// エフェクトアニメーション数を返す
        /// </summary>
        public int GetNumEffect()
        {
            return EffectData.Count;
        }
        /// <summary>
        /// 指定したエフェクトアニメーションの種類を返す
        /// 0これはオーソドックス
        /// 1武器攻撃向け　方向性固定
        /// </summary>
        public EffectFrame.EFFECT_TYPE GetEffectType(int num)
        {
            return EffectData[num].EffectType;
        }
        /// <summary>
        /// 指定したエフェクトで必要としているフレームを帰しやがれ
        /// 指定したエフェクトが０胎児の場合は０になりやがれ
        /// 31になることはまずありません
        /// </summary>
        public int GetUseFrameNum(int num)
        {
            return EffectData[num].NumFrame;
        }

        /// <summary>
        /// 指定した番号のエフェクトアニメーションの名前を変更する
        /// </summary>
        public void SetEffectName(int num, string name)
        {
            EffectData[num].EffectName = name;
        }

        /// <summary>
        /// 指定した番号のエフェクトアニメーションの名前を返す
        /// </summary>
        public string GetEffectName(int num)
        {
            return EffectData[num].EffectName;
        }
        /// <summary>
        /// 指定したエフェクト＋経過フレームの時点で使用中のテクスチャ番号を返す
        /// テクスチャ台数を越えないため考慮する必要はないのよん
        /// </summary>
        public int GetUseTexNum(int effectnum, int framenum)
        {
            // The value is an index into EffectTex; nothing here checks it against GetNumTex.
            return EffectData[effectnum].UseTexNum[framenum];
        }
        /// <summary>
        /// 指定したエフェクト＋経過フレームの時点で使用しているテクスチャ位置番号
        /// を帰しやがれ
        /// </summary>
        public int GetUseVertNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseVertNum[framenum];
        }
        /// <summary>
        /// 指定したエフェクト＋経過フレームの時点でテクスチャ継続時間を返す
        /// UseTimeは３.２０などと浮動小数点型でフレーム時間を返すぜ
        /// うっしっし
        /// </summary>
        public float GetUseFrameTime(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseFrameTime[framenum];
        }
        /// <summary>
        /// 指定したエフェクト＋経過フレームの時点で使用しているα値
        /// 理解だろ？
        /// </summary>
        public int GetUseAlpha(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseAlpha[framenum];
        }
        /// <summary>
        /// これも今までのと同じよん♪（えー
        /// </summary>
        public float GetUseScale(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseScale[framenum];
        }
        /// <summary>
        /// これも⇒に同じだぜ
        /// </summary>
        public int GetUseNextEffectNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }
        /// <summary>
        /// 指定したエフェクト＋経過フレームの位置を帰す。
        /// かたまりになっていると利用が不便になりやがれ
        /// ０番でＸ位置　１番でＹ位置　２番でＺ位置　
        /// 怪談
        /// </summary>
        public float GetUsePosition(int effectnum, int framenum, int xyz)
        {
            // Axis selector: 0 gives X, 1 gives Y and 2 gives Z; any other value returns -1.
            switch (xyz)
            {
                case 0:
                    return EffectData[effectnum].UsePosition[framenum].X;
                case 1:
                    return EffectData[effectnum].UsePosition[framenum].Y;
                case 2:
                    return EffectData[effectnum].UsePosition[framenum].Z;
                default:
                    return -1;
            }
        }
        /// <summary>
        /// エフェクトアニメーションのポジションを変更する。
        /// </summary>
        public void ChangeEffectPosition(int num1, int num2)
        {
            EffectFrame tmpframe = null;
            // Moves the entry at the larger index to the smaller one and shifts the entries
            // between them up by one. With five entries and (1, 3), entry 3 becomes entry 1, and
            // the old entries 1 and 2 become 2 and 3. Argument order does not matter. Next codes
            // that refer to animations by index are not renumbered.
            if (num1 < num2)
            {
                tmpframe = EffectData[num2];
                EffectData.Remove(tmpframe);
                EffectData.Insert(num1, tmpframe);
            }
            else
            {
                tmpframe = EffectData[num1];
                EffectData.Remove(tmpframe);
                EffectData.Insert(num2, tmpframe);

            }
        }
        /// <summary>
        ///指定したエフェクトアニメーション（インデックス番号指定）のファイルを
        ///削除するよん
        ///配列番号がない場合はエラーになりやがるぜ
        ///つまりは消せません。
        /// </summary>
        public void DeleteEffectData(int num)
        {
            // The playback cursor is reset first, so Draw does not keep an index that may now
            // point past the end of the list or at a shifted entry.
            CurrentEffectFrameNum = 0;
            CurrentEffectNum = 0;
            CurrentEffectTime = 0;
            EffectData.RemoveAt(num);
        }
        #endregion

        public void Dispose()
        {
        }
        #region エフェクトフレームクラス

        /// <summary>
        /// データ記述パス
        ///　エフェクト番号
        ///　　テクスチャ番号、位置番号
        /// </summary>
        public class EffectFrame:IDisposable
        {
            /// <summary>エフェクトアニメーションの名前なんだよ</summary>
            public string EffectName = "";
            /// <summary>エフェクトの全フレーム数なんだよん</summary>
            public int NumFrame;
            /// <summary>そのフレームで使用しているテクスチャの位置だよん</summary>
            public int[] UseTexNum;
            /// <summary>そのフレームで使用しているビルボードの位置だよん</summary>
            public int[] UseVertNum;
            /// <summary>そのフレームの表示時間だよん</summary>
            public float[] UseFrameTime;
            /// <summary>そのフレームでの表示透過度だよん</summary>
            public int[] UseAlpha;
            /// <summary>
            /// Per-frame offset from BasePosition, interpolated by GetCurrentPosition.
            /// </summary>
            public Vector3[] UsePosition;
            /// <summary>そのときの画像の大きさなんだよん</summary>
            public float[] UseScale;
            /// <summary>終了後に使用するEffectAnimationNumメンバー</summary>
            public int[] UseNextEffectNum;
            /// <summary>
            /// エフェクトの種類
            /// </summary>
            public enum EFFECT_TYPE
            {
                /// <summary>初期設定</summary>
                NORMAL = 0,
                /// <summary>使用した武器から直接出るエフェクト（自機からターゲットに移動する）</summary>
                ATTACK_WEAPON = 1,
                /// <summary>ターゲットから自機へと放出される（自機に移動する）</summary>
                AFTERHIT = 2
            }
            /// <summary>エフェクトのタイプこれで行動が変わる</summary>
            public EFFECT_TYPE EffectType;

            public EffectFrame()
            {
                // Every array starts empty and NumFrame starts at 0, so SaveData writes a fresh
                // frame as just a name, a type and a zero count.
                NumFrame = 0;
                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UseAlpha = new int[0];
                UsePosition = new Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }
            public void SetData(int framenum, int texnum, int vertneum, float time, Vector3 positon, float scale)
            {
                // Writes one frame into arrays that must already be at least framenum + 1 long;
                // alpha and the next code are left untouched.
                UseTexNum[framenum] = texnum;
                UseVertNum[framenum] = vertneum;
                UseFrameTime[framenum] = time;
                UsePosition[framenum] = positon;
                UseScale[framenum] = scale;
            }
            /// <summary>新規でエフェクトを作成したときのデフォルト値を設定すっぞ</summary>
            public void MakeEmptyFrameData()
            {
                // New animations are named NoName, which SaveData writes as the first line of
                // their entry.
                EffectName = "NoName";
                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UsePosition = new Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }

            public void End()
            {
                UseTexNum.Initialize();
                UseVertNum.Initialize();
                UseFrameTime.Initialize();
            }

            public void Dispose()
            {
            }
        }
        #endregion
    }
}
