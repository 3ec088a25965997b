// Managed DirectX (Microsoft.DirectX) の代役です。Managed DirectX は Windows 専用のため、
// このゲームのファイルが呼ぶ名前だけをここに置きます。描画と入力は System.Drawing と WinForms で行います。
using System;

namespace Microsoft.DirectX
{
    /// <summary>
    /// Managed DirectX の Vector3 の代役（実際のベクトル計算をします）
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public static readonly Vector3 Empty = new Vector3(0, 0, 0);

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>
        /// 長さを1にします（長さ0のときはそのまま）
        /// </summary>
        public void Normalize()
        {
            float len = (float)Math.Sqrt(X * X + Y * Y + Z * Z);
            if (len == 0f) { return; }
            X /= len;
            Y /= len;
            Z /= len;
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Managed DirectX の TextureLoader の代役（別名 D3DX で名前だけ使われます）
    /// </summary>
    public class TextureLoader
    {
    }
}

namespace Microsoft.DirectX.DirectInput
{
    /// <summary>
    /// Managed DirectX の DirectInput の代役（using 行で名前だけ使われます）
    /// </summary>
    public class Device
    {
    }
}

namespace Microsoft.DirectX.DirectSound
{
    /// <summary>
    /// Managed DirectX の DirectSound の代役：音を鳴らさないサウンドデバイスです。
    /// 読み込むサウンドファイルは存在しなければなりません。
    /// </summary>
    public class SecondaryBuffer
    {
        public SecondaryBuffer(string path)
        {
            if (!System.IO.File.Exists(path))
            {
                throw new System.IO.FileNotFoundException("sound file not found", path);
            }
        }

        public void Play()
        {
        }
    }
}
