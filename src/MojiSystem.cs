/*
 * Keeps a list of small map markers tied to a map point and sub-slot and draws them each frame in
 * MAIN_MY or MAIN_ENEMY. A type 0 marker waits 0.5 seconds while hidden, plays a sound when the
 * wait ends if the sub mode is nonzero, and is then drawn offset by the map scroll. Other types
 * are drawn at once. SetMoji adds markers and DeleteMoji removes them.
 */
using System;
using System.Collections.Generic;
using Cobj;

namespace Codex_Priledex
{
	public class MojiSystem
	{
		public MojiSystem()
		{
			this.MojiList = new System.Collections.Generic.List<MojiSystem.Moji>();
			// Seven vertices. Vertices 0 to 4 come from one atlas column, 16 px apart, and
			// vertices 5 and 6 come from a second column.
			this.MojiTex = new Tex2D(2, 7, 0f, 0f, 32, 16);
			for (int i = 0; i < 5; i++)
			{
				this.MojiTex.SetTexUV((short)i, 540, 16 * i, 32, 16);
			}
			this.MojiTex.SetTexUV(5, 0, 64, 32, 16);
			this.MojiTex.SetTexUV(6, 0, 80, 32, 16);
		}
        public void End()
		{
			if (this.MojiTex != null)
			{
				this.MojiTex.End();
			}
			if (this.MojiList != null)
			{
				for (int i = 0; i < this.MojiList.Count; i++)
				{
					if (this.MojiList[i] != null)
					{
						this.MojiList[i].End();
					}
				}
			}
		}
		public void Draw()
		{
			MAINMODE mainmode = CL8MC.GetCurMMode();
			int num = CL8MC.GetCurSMode();
			if (mainmode != MAINMODE.MAIN_MY && mainmode != MAINMODE.MAIN_ENEMY)
			{
				return;
			}
			for (int i = 0; i < this.MojiList.Count; i++)
			{
				// A nonzero timer means the marker is still waiting and is not drawn. Clamping the
				// timer to exactly 0 makes the next frame take the drawing branch.
				if (this.MojiList[i].Timer != 0f)
				{
					this.MojiList[i].Timer -= (float)GV.P_System.GetDeltaTime(true);
					if (this.MojiList[i].Timer <= 0f)
					{
						this.MojiList[i].Timer = 0f;
						if (num != 0)
						{
							CL7M.ConfuseSound.Play();
						}
					}
				}
				else
				{
					// The point position is turned into screen space by subtracting POINT_HOSEI
					// and adding the current map scroll in MoveData.
					int x = this.MojiList[i].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + 10;
					int y = this.MojiList[i].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y + 1;
					this.MojiTex.ChangePosition(x, y);
					this.MojiTex.ChangeUseVertexNum(this.MojiList[i].Type);
					this.MojiTex.Draw();
				}
			}
		}
		public void SetMoji(int type, int po_num, int sub_num)
		{
			this.MojiList.Add(new MojiSystem.Moji(type, po_num, sub_num));
		}
		/// <summary>
		/// Removes every marker matching both the point and the sub-slot. The i-- stops the element
		/// that moves into slot i from being skipped.
		/// </summary>
		public void DeleteMoji(int po_num, int sub_po)
		{
			for (int i = 0; i < this.MojiList.Count; i++)
			{
				if (this.MojiList[i].PointNum == po_num && this.MojiList[i].PointSubNum == sub_po)
				{
					this.MojiList[i].End();
					this.MojiList.RemoveAt(i);
					i--;
				}
			}
		}

		public Tex2D MojiTex;

		private System.Collections.Generic.List<MojiSystem.Moji> MojiList;

		public class Moji : IDisposable
		{
			public Moji(int type, int po_num, int sub_num)
			{
				this.PointNum = po_num;
				this.PointSubNum = sub_num;
				// Markers on the same point sit side by side, 30 px apart per sub_num.
				this.X = MD.GetInt(DDT.POINT, po_num, 0) + sub_num * 30;
				this.Y = MD.GetInt(DDT.POINT, po_num, 1);
				this.Type = type;
				if (type == 0)
				{
					this.Timer = 0.5f;
				}
			}
			public void End()
			{
				this.Dispose();
			}

			public void Dispose()
			{
			}

			public int X;

			public int Y;

			public int Type;

			public float Timer;

			public int PointNum = -1;

			public int PointSubNum = -1;
		}
	}
}
