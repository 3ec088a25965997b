/*
 * Holds six 10-glyph digit fonts and uses them in two ways. OnlyDraw writes a number of up to
 * three digits with a chosen font and alpha. DrawMapSuuji animates queued two-digit map numbers
 * that rise while fading in, hold, and rise while fading out, and removes each one after 2.5
 * seconds. SetSuuji queues numbers, and DeleteTargetSuuji drops those tied to a map point.
 */
using System;
using System.Collections.Generic;
using Cobj;

namespace Codex_Priledex
{
	public class SuujiSystem
	{
		public SuujiSystem()
		{
			// For every set, the vertex index equals the digit it shows, and glyphs sit 8 px apart
			// in the atlas. Sets 0 and 3 are 8 px tall, and the others are 16 px tall.
			this.SuujiTex = new Tex2D[6];
			this.SuujiList = new System.Collections.Generic.List<SuujiSystem.Suuji>();
			for (int i = 0; i < 6; i++)
			{
				if (i == 0)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 8);
					for (int j = 0; j < 10; j++)
					{
						this.SuujiTex[i].SetTexUV((short)j, 450 + 8 * j, 8 * i, 8, 8);
					}
				}
				else if (i == 1)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);
					for (int k = 0; k < 10; k++)
					{
						this.SuujiTex[i].SetTexUV((short)k, 450 + 8 * k, 24, 8, 16);
					}
				}
				else if (i == 2)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);
					for (int l = 0; l < 10; l++)
					{
						this.SuujiTex[i].SetTexUV((short)l, 450 + 8 * l, 8, 8, 16);
					}
				}
				else if (i == 3)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 8);
					for (int m = 0; m < 10; m++)
					{
						this.SuujiTex[i].SetTexUV((short)m, 450 + 8 * m, 40, 8, 8);
					}
				}
				else if (i == 4)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);
					for (int n = 0; n < 10; n++)
					{
						this.SuujiTex[i].SetTexUV((short)n, 450 + 8 * n, 48, 8, 16);
					}
				}
				else if (i == 5)
				{
					this.SuujiTex[i] = new Tex2D(2, 10, 0f, 0f, 8, 16);
					for (int num = 0; num < 10; num++)
					{
						this.SuujiTex[i].SetTexUV((short)num, 450 + 8 * num, 149, 8, 16);
					}
				}
			}
		}
		public void End()
		{
			if (this.SuujiTex != null)
			{
				for (int i = 0; i < this.SuujiTex.Length; i++)
				{
					if (this.SuujiTex[i] != null)
					{
						this.SuujiTex[i].End();
					}
				}
			}
			if (this.SuujiList != null)
			{
				for (int j = 0; j < this.SuujiList.Count; j++)
				{
					if (this.SuujiList[j] != null)
					{
						this.SuujiList[j].End();
					}
				}
			}
		}
		/// <summary>
		/// Splits num into hundreds, tens and ones. For example, 205 gives 2, 0 and 5. With
		/// left_shift the digits start at x and step 6 px right, so 205 is drawn at x, x + 6 and x
		/// + 12, and leading zeros are skipped. Without it, the ones digit is fixed at x + 6 and
		/// higher digits go further left.
		/// </summary>
		public void OnlyDraw(int num, int x, int y, int alpha, int number_setnum, bool left_shift)
		{
			int num2 = number_setnum;
			int num3 = num / 100;
			int num4 = num % 100 / 10;
			int num5 = num % 10;
			this.SuujiTex[num2].ChangeAlpha(alpha);
			if (left_shift)
			{
				if (num3 > 0)
				{
					this.SuujiTex[num2].ChangePosition(x, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num3);
					this.SuujiTex[num2].Draw();
					this.SuujiTex[num2].ChangePosition(x + 6, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num4);
					this.SuujiTex[num2].Draw();
					this.SuujiTex[num2].ChangePosition(x + 12, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num5);
					this.SuujiTex[num2].Draw();
				}
				else if (num4 > 0)
				{
					this.SuujiTex[num2].ChangePosition(x, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num4);
					this.SuujiTex[num2].Draw();
					this.SuujiTex[num2].ChangePosition(x + 6, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num5);
					this.SuujiTex[num2].Draw();
				}
				else
				{
					// A lone 0 is nudged 1 px right. The 0 glyph looks offset from the other
					// single digits at the same x.
					if (num5 == 0)
					{
						this.SuujiTex[num2].ChangePosition(x + 1, y);
					}
					else
					{
						this.SuujiTex[num2].ChangePosition(x, y);
					}
					this.SuujiTex[num2].ChangeUseVertexNum(num5);
					this.SuujiTex[num2].Draw();
				}
			}
			else
			{
				if (num3 > 0)
				{
					this.SuujiTex[num2].ChangePosition(x - 6, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num3);
					this.SuujiTex[num2].Draw();
					this.SuujiTex[num2].ChangePosition(x, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num4);
					this.SuujiTex[num2].Draw();
				}
				if (num4 > 0)
				{
					this.SuujiTex[num2].ChangePosition(x, y);
					this.SuujiTex[num2].ChangeUseVertexNum(num4);
					this.SuujiTex[num2].Draw();
				}
				this.SuujiTex[num2].ChangePosition(x + 6, y);
				this.SuujiTex[num2].ChangeUseVertexNum(num5);
				this.SuujiTex[num2].Draw();
			}
			// The texture set is shared, so its alpha is put back to full after drawing to keep it
			// from carrying into other callers.
			this.SuujiTex[num2].ChangeAlpha(255);
		}
		/// <summary>
		/// Timer counts up by the frame delta. From 0 to 0.5 s, alpha is 500t and the offset goes
		/// from 15 px down to 0, so t = 0.25 gives alpha 125 and offset 7. From 0.5 to 1.5 s the
		/// number holds at full alpha. After 1.5 s it fades while rising, so t = 2.0 gives alpha 5
		/// and offset -15.
		/// </summary>
		public void DrawMapSuuji()
		{
			for (int i = 0; i < this.SuujiList.Count; i++)
			{
				this.SuujiList[i].Timer += (float)GV.P_System.GetDeltaTime(true);
				int num = 0;
				int x = this.SuujiList[i].X - ConstParam.POINT_HOSEI + GV.GD.MoveData.X + 8;
				int num2 = this.SuujiList[i].Y - ConstParam.POINT_HOSEI + GV.GD.MoveData.Y - 11;
				int alpha = 255;
				if (this.SuujiList[i].Timer <= 0.5f)
				{
					alpha = (int)(500f * this.SuujiList[i].Timer);
					num = (int)(15f - this.SuujiList[i].Timer * 30f);
				}
				else if (this.SuujiList[i].Timer <= 1.5f)
				{
					alpha = 255;
				}
				else
				{
					alpha = 255 - (int)(500f * (this.SuujiList[i].Timer - 1.5f));
					num = (int)(-(this.SuujiList[i].Timer - 1.5f) * 30f);
				}
				num2 += num;
				if (this.SuujiList[i].Jyuu >= 1)
				{
					// Type is shifted by one, so queued numbers use sets 1 to 5. Set 0 is only
					// reachable through OnlyDraw. The tens digit is skipped when it is 0, so 7
					// draws just one glyph at x + 6.
					this.SuujiTex[this.SuujiList[i].Type + 1].ChangeAlpha(alpha);
					this.SuujiTex[this.SuujiList[i].Type + 1].ChangeUseVertexNum(this.SuujiList[i].Jyuu);
					this.SuujiTex[this.SuujiList[i].Type + 1].ChangePosition(x, num2);
					this.SuujiTex[this.SuujiList[i].Type + 1].Draw();
				}
				this.SuujiTex[this.SuujiList[i].Type + 1].ChangeAlpha(alpha);
				this.SuujiTex[this.SuujiList[i].Type + 1].ChangePosition(x + 6, num2);
				this.SuujiTex[this.SuujiList[i].Type + 1].ChangeUseVertexNum(this.SuujiList[i].Iti);
				this.SuujiTex[this.SuujiList[i].Type + 1].Draw();
				// IsFlag is cleared after 2 s. This list never reads it otherwise, so it is only a
				// signal for code holding the entry.
				if (this.SuujiList[i].Timer > 2f && this.SuujiList[i].IsFlag)
				{
					this.SuujiList[i].IsFlag = false;
				}
				// The entry is removed once past 2.5 s. The i-- keeps the next entry from being
				// skipped in this frame.
				if (this.SuujiList[i].Timer > 2.5f)
				{
					this.SuujiList[i].End();
					this.SuujiList.RemoveAt(i);
					i--;
				}
			}
		}
		/// <summary>
		/// Removes every queued number for po_num. It stops early once the list is empty.
		/// </summary>
		public void DeleteTargetSuuji(int po_num)
		{
			for (int i = 0; i < this.SuujiList.Count; i++)
			{
				if (this.SuujiList[i].PointNum == po_num)
				{
					this.SuujiList[i].End();
					this.SuujiList.RemoveAt(i);
					i--;
					if (this.SuujiList.Count == 0)
					{
						return;
					}
				}
			}
		}
		public void SetSuuji(int po_num, int num, int x, int y, int type, bool isendflag)
		{
			this.SuujiList.Add(new SuujiSystem.Suuji(po_num, num, type, x, y, isendflag));
		}

		public Tex2D[] SuujiTex;

		private System.Collections.Generic.List<SuujiSystem.Suuji> SuujiList;

		public class Suuji : IDisposable
		{
			public Suuji(int po_num, int num, int type, int x, int y, bool isflag)
			{
				this.PointNum = po_num;
				this.X = x;
				this.Y = y;
				this.Type = type;
				// Only two digits are stored. For example, 47 gives Jyuu 4 and Iti 7.
				this.Jyuu = num / 10;
				this.Iti = num % 10;
				this.IsFlag = isflag;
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

			public int Jyuu;

			public int Iti;

			public float Timer = 0f;

			public bool IsFlag;

			public int PointNum = -1;
		}
	}
}
