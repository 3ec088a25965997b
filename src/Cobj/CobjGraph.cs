/*
 * Draws 2D sprites, text, buttons, gauges, digit strings and depth-projected sprites into one
 * shared 1024x768 bitmap. Every drawing class ends in either GDevice.G or GDevice.DrawImage.
 * DrawImage cuts the requested rectangle out of a texture once, caches that cut, and then draws it
 * with optional transparency through a color matrix. Textures come from TexManager, which loads
 * each named PNG once and hands the same Bitmap to every sprite that uses that name. Objects keep
 * their position, chosen slot and alpha in fields, so callers set these and then call Draw each
 * frame. CobjButton also reads mouse state from GV.P_Input while it draws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Cobj.Graph;
using Cobj.Graphic;
using Cobj.Sound;

namespace Cobj.Graphic
{
    /// <summary>
    /// 描画デバイス　1024x768のバックバッファに描き、ウィンドウが毎フレーム表示する
    /// </summary>
    public static class GDevice
    {
        /// <summary>
        /// BillBoard centres its projection on WIDTH/2 and HEIGHT/2, so changing these sizes also
        /// moves the projected origin.
        /// </summary>
        public const int WIDTH = 1024;
        public const int HEIGHT = 768;
        /// <summary>
        /// G draws into BackBuffer. Both are created once, when the class is first used, and every
        /// drawing class in this file shares them.
        /// </summary>
        public static Bitmap BackBuffer = new Bitmap(WIDTH, HEIGHT);
        public static Graphics G = Graphics.FromImage(BackBuffer);

        public static void Clear()
        {
            // Fills the whole back buffer with one fixed colour, erasing everything drawn before
            // it.
            G.Clear(Color.FromArgb(24, 40, 32));
        }

        //切り出した画像　アトラス全体にアルファをかけると重いため
        private static Dictionary<Bitmap, Dictionary<Rectangle, Bitmap>> PartList = new Dictionary<Bitmap, Dictionary<Rectangle, Bitmap>>();

        /// <summary>
        /// 画像の一部をアルファ付きで描く
        /// </summary>
        public static void DrawImage(Bitmap tex, Rectangle src, RectangleF dest, int alpha)
        {
            // An alpha of 0 or below draws nothing and also skips creating a cached cut.
            if (alpha <= 0) { return; }
            Dictionary<Rectangle, Bitmap> parts;
            // Cuts are cached first by texture and then by source rectangle, so each distinct
            // texture and rectangle pair is cloned only once. The Bitmap key compares by reference
            // and the Rectangle key compares by value.
            if (!PartList.TryGetValue(tex, out parts))
            {
                parts = new Dictionary<Rectangle, Bitmap>();
                PartList.Add(tex, parts);
            }
            Bitmap part;
            if (!parts.TryGetValue(src, out part))
            {
                // The source rectangle is clipped to the texture bounds before cloning, so a
                // rectangle that hangs past the edge yields a smaller cut. The cache key is still
                // the unclipped rectangle. The cut is converted to 32bpp ARGB so the alpha matrix
                // below has an alpha channel to scale.
                part = tex.Clone(Rectangle.Intersect(src, new Rectangle(0, 0, tex.Width, tex.Height)), PixelFormat.Format32bppArgb);
                parts.Add(src, part);
            }
            // An alpha of 255 or above draws the cut directly without a color matrix, so values
            // above 255 behave as fully opaque.
            if (alpha >= 255)
            {
                G.DrawImage(part, dest);
                return;
            }
            ColorMatrix cm = new ColorMatrix();
            // Matrix33 scales the alpha channel. For alpha 128 it is 128/255 ≈ 0.502, so each
            // pixel keeps about half of its opacity.
            cm.Matrix33 = alpha / 255f;
            using (ImageAttributes ia = new ImageAttributes())
            {
                ia.SetColorMatrix(cm);
                // This overload takes an integer Rectangle, so dest is rounded: a RectangleF at
                // (10.4, 20.6, 32, 32) draws at (10, 21, 32, 32). The opaque path above keeps the
                // fractional position instead.
                G.DrawImage(part, Rectangle.Round(dest), 0, 0, part.Width, part.Height, GraphicsUnit.Pixel, ia);
            }
        }
    }
}

namespace Cobj.Graph
{
    /// <summary>
    /// テクスチャアトラス data/tex/番号.png（1024x1024）を一度だけ読み、共有する
    /// </summary>
    public static class TexManager
    {
        /// <summary>
        /// Keyed by the name string, so the same name always returns the same Bitmap instance. That
        /// instance is shared by every caller and is never removed.
        /// </summary>
        private static Dictionary<string, Bitmap> TexList = new Dictionary<string, Bitmap>();

        public static Bitmap GetTex(string name)
        {
            Bitmap tex;
            if (!TexList.TryGetValue(name, out tex))
            {
                // The path is relative to the process's current directory. If the file is missing,
                // the Bitmap constructor throws and nothing is added to the cache.
                tex = new Bitmap("data/tex/" + name + ".png");
                TexList.Add(name, tex);
            }
            return tex;
        }
    }
}

namespace Cobj
{
    /// <summary>
    /// アトラスから切り出す2Dスプライト
    /// </summary>
    public class Tex2D
    {
        private Bitmap Tex;
        /// <summary>
        /// Holds one source rectangle per slot. Draw uses only the slot selected by UseVertexNum,
        /// which starts at 0.
        /// </summary>
        private Rectangle[] UV;
        private int UseVertexNum;
        public float X;
        public float Y;
        public int W;
        public int H;
        /// <summary>
        /// Starts fully opaque. ChangeAlpha stores any value, and GDevice.DrawImage treats values
        /// at or below 0 as invisible and values at or above 255 as opaque.
        /// </summary>
        private int Alpha = 255;

        /// <summary>
        /// A numeric texture number maps to the texture name with the same digits, so 2 loads
        /// data/tex/2.png.
        /// </summary>
        public Tex2D(int texnum, int numvertex, float x, float y, int w, int h)
            : this(texnum.ToString(), numvertex, x, y, w, h)
        {
        }

        /// <summary>
        /// true selects the texture named system, and false selects the texture named 0.
        /// </summary>
        public Tex2D(bool issystem, int numvertex, int x, int y, int w, int h)
            : this(issystem ? "system" : "0", numvertex, x, y, w, h)
        {
        }

        private Tex2D(string texname, int numvertex, float x, float y, int w, int h)
        {
            Tex = TexManager.GetTex(texname);
            // All slots start as empty rectangles, which Draw skips until SetTexUV fills them.
            UV = new Rectangle[numvertex];
            X = x;
            Y = y;
            W = w;
            H = h;
        }

        public void SetTexUV(int num, int u, int v, int w, int h)
        {
            // num must lie in 0..numvertex-1 as given to the constructor, otherwise the array
            // index throws.
            UV[num] = new Rectangle(u, v, w, h);
        }

        public void ChangeUseVertexNum(int num)
        {
            UseVertexNum = num;
        }

        public void ChangePosition(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void ChangeAlpha(int alpha)
        {
            Alpha = alpha;
        }

        public void Draw()
        {
            // Draws nothing when the chosen slot is out of range or still holds an empty
            // Rectangle, meaning X, Y, Width and Height are all zero. After End the array has
            // length 0, so every later call returns here.
            if (UseVertexNum < 0 || UseVertexNum >= UV.Length || UV[UseVertexNum].IsEmpty) { return; }
            // The whole source cut is stretched to W x H at (X, Y). W is public, so CobjGage
            // narrows the drawn width by squeezing the full cut rather than cropping it.
            GDevice.DrawImage(Tex, UV[UseVertexNum], new RectangleF(X, Y, W, H), Alpha);
        }

        public void End()
        {
            // Emptying the slots makes later Draw calls return immediately. The texture itself
            // stays in place because TexManager owns it and other sprites may share it.
            UV = new Rectangle[0];
        }
    }

    /// <summary>
    /// 文字列の描画
    /// </summary>
    public class TextDraw
    {
        private Font TextFont;
        private Brush TextBrush;
        private float X;
        private float Y;
        private int MaxLength;
        private string Message = "";

        public TextDraw(bool isbold, int size, Color color, float x, float y, int maxlength, bool isshadow)
        {
            // GraphicsUnit.Pixel makes size a height in pixels rather than in points.
            TextFont = new Font(FontFamily.GenericSansSerif, size, isbold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);
            TextBrush = new SolidBrush(color);
            X = x;
            Y = y;
            MaxLength = maxlength;
        }

        public void SetMessage(string message, bool isadd)
        {
            // With isadd the text is appended, otherwise it replaces the old text. Either way the
            // result is then cut to MaxLength characters: with MaxLength 5, "abc" plus "defg"
            // gives "abcde".
            Message = isadd ? Message + message : message;
            if (Message.Length > MaxLength) { Message = Message.Substring(0, MaxLength); }
        }

        public void ChangePosition(float x, float y)
        {
            X = x;
            Y = y;
        }

        public void Draw()
        {
            // The string's top-left corner is placed at (X, Y) on the shared back buffer.
            GDevice.G.DrawString(Message, TextFont, TextBrush, X, Y);
        }

        public void End()
        {
            // The font and brush are disposed here, so Draw must not be called afterwards.
            TextFont.Dispose();
            TextBrush.Dispose();
        }
    }

    /// <summary>
    /// マウスで押せるボタン
    /// </summary>
    public class CobjButton
    {
        /// <summary>
        /// Each value doubles as a slot number in ButtonTex; for example, SetTexUV(ON, …) fills
        /// slot 2. The constructor creates six slots, one per value. NOUSE_0 freezes the status in
        /// GetButtonStatusAndDraw.
        /// </summary>
        public enum ButtonStatus
        {
            NORMAL,
            NORMAL2,
            ON,
            DOWN,
            CLICK,
            NOUSE_0
        }

        private Tex2D ButtonTex;
        private Tex2D InterfaceTex;
        /// <summary>
        /// Records which states have been given a rectangle. A state without one falls back to the
        /// NORMAL slot when drawn.
        /// </summary>
        private bool[] IsUVSet = new bool[6];
        private int HitX;
        private int HitY;
        private int HitW;
        private int HitH;
        private ButtonStatus Status = ButtonStatus.NORMAL;
        private int NormalModeNum;
        private CobjSound ClickSound;

        /// <summary>
        /// The hit rectangle shares the sprite's top-left corner but uses hitw and hith, so the
        /// clickable area can be larger or smaller than the w x h image.
        /// </summary>
        public CobjButton(int texnum, int x, int y, int w, int h, int hitw, int hith, CobjSound sound)
        {
            ButtonTex = new Tex2D(texnum, 6, x, y, w, h);
            HitX = x;
            HitY = y;
            HitW = hitw;
            HitH = hith;
            ClickSound = sound;
        }

        public void SetTexUV(ButtonStatus status, int u, int v)
        {
            // Every state uses the button's own width and height, so only the top-left corner in
            // the atlas needs to be given.
            ButtonTex.SetTexUV((int)status, u, v, ButtonTex.W, ButtonTex.H);
            IsUVSet[(int)status] = true;
        }

        public void ChangeAlpha(int alpha)
        {
            ButtonTex.ChangeAlpha(alpha);
        }

        public void SetInterfaceTex(Tex2D tex)
        {
            InterfaceTex = tex;
        }

        /// <summary>
        /// 通常時の見た目　0：NORMAL 1：NORMAL2
        /// </summary>
        public void SetNormalModeNum(int num)
        {
            NormalModeNum = num;
        }

        public void SetButtonStatus(ButtonStatus status)
        {
            Status = status;
        }

        public ButtonStatus GetButtonStatus()
        {
            return Status;
        }

        /// <summary>
        /// マウスから状態を決め、その見た目を描いて返す
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw()
        {
            // Once SetButtonStatus sets NOUSE_0, the status is frozen and only drawn. Otherwise it
            // is recomputed from the mouse on every call.
            if (Status != ButtonStatus.NOUSE_0)
            {
                Point p = GV.P_Input.GetCurPoint();
                BUTTONSTATUS left = GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT);
                // The test includes the left and top edges and excludes the right and bottom
                // edges: HitX 100 with HitW 50 accepts x from 100 to 149.
                if (p.X >= HitX && p.X < HitX + HitW && p.Y >= HitY && p.Y < HitY + HitH)
                {
                    // LEFT is the single frame in which the button was released, so a click fires
                    // on release inside the area and the sound plays once for that frame.
                    if (left == BUTTONSTATUS.LEFT)
                    {
                        Status = ButtonStatus.CLICK;
                        ClickSound.Play();
                    }
                    else if (left == BUTTONSTATUS.PUSH || left == BUTTONSTATUS.ON)
                    {
                        // The button shows DOWN while the mouse is pressed or held inside the
                        // area.
                        Status = ButtonStatus.DOWN;
                    }
                    else
                    {
                        Status = ButtonStatus.ON;
                    }
                }
                else
                {
                    // Outside the area, NormalModeNum 1 picks NORMAL2, and any other value picks
                    // NORMAL.
                    Status = NormalModeNum == 1 ? ButtonStatus.NORMAL2 : ButtonStatus.NORMAL;
                }
            }
            // If the current state has no rectangle, slot NORMAL (0) is drawn instead. If NORMAL
            // was never set either, Tex2D.Draw finds an empty slot and draws nothing.
            ButtonTex.ChangeUseVertexNum(IsUVSet[(int)Status] ? (int)Status : (int)ButtonStatus.NORMAL);
            ButtonTex.Draw();
            // The interface sprite is drawn after the button, so it appears on top at its own
            // position.
            if (InterfaceTex != null) { InterfaceTex.Draw(); }
            // Returning the status lets the caller react to CLICK in the same frame it was
            // detected.
            return Status;
        }

        public void End()
        {
            ButtonTex.End();
            if (InterfaceTex != null) { InterfaceTex.End(); }
        }
    }

    /// <summary>
    /// 値に応じて幅の変わるゲージ
    /// </summary>
    public class CobjGage
    {
        private Tex2D GageTex;
        private int Width;
        /// <summary>
        /// A float, so the division in Draw is done in floating point.
        /// </summary>
        private float MaxValue;
        private int Value;

        public CobjGage(int texnum, int numvertex, float x, float y, int w, int h, float max)
        {
            GageTex = new Tex2D(texnum, numvertex, x, y, w, h);
            Width = w;
            MaxValue = max;
        }

        public void SetTexUV(int num, int u, int v, int w, int h)
        {
            GageTex.SetTexUV(num, u, v, w, h);
        }

        public void SetMaxValue(float max)
        {
            MaxValue = max;
        }

        public void SetValue(int value)
        {
            Value = value;
        }

        public void ChangeUseVertexNum(int num)
        {
            GageTex.ChangeUseVertexNum(num);
        }

        public void SetPosition(float x, float y)
        {
            GageTex.ChangePosition(x, y);
        }

        public void Draw()
        {
            // Value is clamped to 0..MaxValue, scaled to the full width and then truncated: Width
            // 200, MaxValue 300, Value 100 gives 200 × 100 / 300 = 66.67, which becomes 66. A
            // negative value gives 0, and a value above the maximum gives the full width.
            GageTex.W = (int)(Width * Math.Max(0, Math.Min(Value, MaxValue)) / MaxValue);
            // A computed width of 0 skips drawing entirely.
            if (GageTex.W > 0) { GageTex.Draw(); }
        }

        public void End()
        {
            GageTex.End();
        }
    }

    /// <summary>
    /// 数字の描画　0～9のスロットを持つTex2Dを使う
    /// </summary>
    public class CobjSuuji
    {
        private Tex2D SuujiTex;
        private int W;
        private int Keta;

        public CobjSuuji(Tex2D tex, int w, int h, int keta)
        {
            SuujiTex = tex;
            W = w;
            Keta = keta;
        }

        /// <summary>
        /// iszero：桁数まで0で埋める
        /// </summary>
        public void Draw(int value, int x, int y, bool iszero)
        {
            // The sign is dropped, so -42 draws as 42.
            string s = Math.Abs(value).ToString();
            // PadLeft only adds zeros and never truncates. With Keta 3, the value 7 draws as 007
            // and 12345 draws in full.
            if (iszero) { s = s.PadLeft(Keta, '0'); }
            for (int i = 0; i < s.Length; i++)
            {
                // Each character minus '0' gives a slot from 0 to 9, so the Tex2D must hold the
                // digit images in slots 0 to 9 in that order.
                SuujiTex.ChangeUseVertexNum(s[i] - '0');
                // Digits step right by W pixels from x. The sprite is left at the last digit's
                // position afterwards.
                SuujiTex.ChangePosition(x + W * i, y);
                SuujiTex.Draw();
            }
        }

        public void End()
        {
            // This ends the Tex2D that was passed in, so that sprite must not still be in use by
            // another drawer.
            SuujiTex.End();
        }
    }

    /// <summary>
    /// 常にカメラに正面を向くスプライト　固定カメラで3D位置を画面に写す
    /// 画面の中心が(0,1,0)、カメラはZ=-CAMERA_Zから見る
    /// </summary>
    public class BillBoard
    {
        /// <summary>
        /// The camera sits CAMERA_Z units in front of z = 0, so a point at z = 0 has depth 4.
        /// </summary>
        private const float CAMERA_Z = 4f;
        /// <summary>
        /// Converts world units to pixels at depth 1. At depth 4 a point moves 1536 / 4 = 384
        /// pixels per world unit.
        /// </summary>
        private const float FOCUS = 1536f;
        private Bitmap Tex;
        private Rectangle[] UV;
        private int UseVertexNum;
        private Microsoft.DirectX.Vector3 Position;
        private int Alpha = 255;
        private float Scale = 1f;
        private bool IsDest;

        public BillBoard(string path, int texsize, int numvertex, float minx, float maxx, float miny, float maxy, float maxscale, bool islight, bool isalpha)
        {
            // The loaded image is copied into a new Bitmap and the original is disposed, so the
            // file is not kept open by this object.
            using (Bitmap bmp = new Bitmap(path))
            {
                Tex = new Bitmap(bmp);
            }
            UV = new Rectangle[numvertex];
        }

        public void SetTexUV(int num, int u, int v, int w, int h)
        {
            UV[num] = new Rectangle(u, v, w, h);
        }

        public void SetIsDest(bool isdest)
        {
            IsDest = isdest;
        }

        public void SetAlpha(int alpha)
        {
            // The stored alpha is clamped to the range 0..255.
            Alpha = Math.Max(0, Math.Min(255, alpha));
        }

        public void SetScale(float scale)
        {
            Scale = scale;
        }

        public void ChangePosition(float x, float y, float z)
        {
            Position = new Microsoft.DirectX.Vector3(x, y, z);
        }

        public void ChangeUseVertexNum(int num)
        {
            UseVertexNum = num;
        }

        public void Draw(bool isbillboard)
        {
            // depth is the distance in front of the camera. Points at or behind the camera plane
            // are not drawn.
            float depth = Position.Z + CAMERA_Z;
            if (depth <= 0f) { return; }
            float rate = FOCUS / depth;
            // Size shrinks with distance relative to z = 0. A 64-pixel-wide slot at Scale 1 draws
            // 64 pixels at z = 0 (depth 4) and 32 pixels at z = 4 (depth 8). The slot's width is
            // used for both sides, so the output is always square.
            float size = UV[UseVertexNum].Width * Scale * CAMERA_Z / depth;
            // Screen x grows with world X, and screen y inverts world Y around Y = 1. Both
            // subtract size/2 so the sprite is centred on the projected point. Example: Position
            // (1, 2, 0) gives rate 384, x = 512 + 384 − size/2 and y = 384 − 384 − size/2.
            float x = GDevice.WIDTH / 2 + Position.X * rate - size / 2;
            float y = GDevice.HEIGHT / 2 - (Position.Y - 1f) * rate - size / 2;
            GDevice.DrawImage(Tex, UV[UseVertexNum], new RectangleF(x, y, size, size), Alpha);
        }
    }
}
