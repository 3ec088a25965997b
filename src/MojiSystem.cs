using System;
using System.Collections.Generic;
using Cobj;

namespace Codex_Priledex
{
	// Token: 0x020002CA RID: 714
	public class MojiSystem
	{
		// Token: 0x060012E7 RID: 4839 RVA: 0x0024B644 File Offset: 0x00249844
		public MojiSystem()
		{
			this.MojiList = new System.Collections.Generic.List<MojiSystem.Moji>();
			this.MojiTex = new Tex2D(2, 7, 0f, 0f, 32, 16);
			for (int i = 0; i < 5; i++)
			{
				this.MojiTex.SetTexUV((short)i, 540, 16 * i, 32, 16);
			}
			this.MojiTex.SetTexUV(5, 0, 64, 32, 16);
			this.MojiTex.SetTexUV(6, 0, 80, 32, 16);
		}
        // Token: 0x060012E8 RID: 4840 RVA: 0x0024B6D8 File Offset: 0x002498D8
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
		// Token: 0x060012E9 RID: 4841 RVA: 0x0024B75C File Offset: 0x0024995C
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
					int x = this.MojiList[i].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + 10;
					int y = this.MojiList[i].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y + 1;
					this.MojiTex.ChangePosition(x, y);
					this.MojiTex.ChangeUseVertexNum(this.MojiList[i].Type);
					this.MojiTex.Draw();
				}
			}
		}
		// Token: 0x060012EA RID: 4842 RVA: 0x0024B899 File Offset: 0x00249A99
		public void SetMoji(int type, int po_num, int sub_num)
		{
			this.MojiList.Add(new MojiSystem.Moji(type, po_num, sub_num));
		}
		// Token: 0x060012EB RID: 4843 RVA: 0x0024B8B0 File Offset: 0x00249AB0
		public void DeleteMoji(int po_num, int sub_po)
		{
			int status = (int)GAMEDATA.P_Data[po_num].Card[sub_po].Status;
			for (int i = 0; i < this.MojiList.Count; i++)
			{
				if (this.MojiList[i].PointNum == po_num && this.MojiList[i].PointSubNum == sub_po)
				{
					int type = this.MojiList[i].Type;
					this.MojiList[i].End();
					this.MojiList.RemoveAt(i);
					i--;
				}
			}
		}

		// Token: 0x04001625 RID: 5669
		public Tex2D MojiTex;

		// Token: 0x04001626 RID: 5670
		private System.Collections.Generic.List<MojiSystem.Moji> MojiList;

		// Token: 0x02000487 RID: 1159
		public class Moji : IDisposable
		{
			// Token: 0x06002346 RID: 9030 RVA: 0x00396408 File Offset: 0x00394608
			public Moji(int type, int po_num, int sub_num)
			{
				this.PointNum = po_num;
				this.PointSubNum = sub_num;
				this.X = MD.GetInt(DDT.POINT, po_num, 0) + sub_num * 30;
				this.Y = MD.GetInt(DDT.POINT, po_num, 1);
				this.Type = type;
				if (type == 0)
				{
					this.Timer = 0.5f;
				}
			}
			// Token: 0x06002347 RID: 9031 RVA: 0x003964A3 File Offset: 0x003946A3
			public void End()
			{
				this.Dispose();
			}

			// Token: 0x06002348 RID: 9032 RVA: 0x000033DB File Offset: 0x000015DB
			public void Dispose()
			{
			}

			// Token: 0x04001AAF RID: 6831
			public int X;

			// Token: 0x04001AB0 RID: 6832
			public int Y;

			// Token: 0x04001AB1 RID: 6833
			public int Type;

			// Token: 0x04001AB2 RID: 6834
			public float Timer;

			// Token: 0x04001AB3 RID: 6835
			public int PointNum = -1;

			// Token: 0x04001AB4 RID: 6836
			public int PointSubNum = -1;
		}
	}
}
