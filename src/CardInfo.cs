/*
 * Holds one unit card, either as an entry in a card list (C_Data) or as a unit placed in a point
 * slot (P_Data[].Card), and derives its stats from the unit table through MD.GetInt(DDT.UNIT,
 * Type, column). Three SetData overloads fill a card from raw values, from another card, or
 * straight from the table, and each ends by deriving Gijyutu. LevelSet and LevelUpForCardList keep
 * two stat sets that share UnitLevel_tempKyouka as the stored level step: the current HP_Max,
 * Attack and Deffence from UnitLevel_Setted, and the *_Next set from UnitLevel_CardList.
 * StatusCalc rolls the card's skill against the partner slot of its point. ToNoUnit turns the card
 * back into an empty slot.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using Microsoft.DirectX.DirectSound;
using D3DX = Microsoft.DirectX.Direct3D.TextureLoader;

namespace Codex_Priledex
{
    /// <summary>
    /// カードの情報を保存しておく構造体です。
    /// </summary>
    public class CardInfo
    {
        private int _HP;
        // 体力です
        public int HP
        {
            get { return _HP; }
            set
            {
                // A negative result stores 0, so HP -= 5 at HP 3 leaves 0 rather than -2. There is
                // no upper bound, so callers that add HP (skill 6 in StatusCalc) clamp to HP_Max
                // themselves.
                if (value < 0)
                {
                    _HP = 0;
                }
                else
                {
                    _HP = value;
                }
            }
        }

        /// <summary>
        /// Attack and Deffence hold the current values. The *_Next fields are computed by LevelSet
        /// and LevelUpForCardList for the card-list level, and SetData(CardInfo, true, …) copies
        /// them into a newly placed unit.
        /// </summary>
        public int Attack = 3;
        public int Attack_Next = 3;
        //レベルアップ可能時のintです
        public int Deffence = 3;
        public int Deffence_Next = 3;

        /// <summary>
        /// Row index for every MD.GetInt(DDT.UNIT, Type, …) lookup. ConstParam.UNIT_NO marks an
        /// empty slot.
        /// </summary>
        public int Type;
        // ユニット/アイテムの種類です
        public int HP_Max;
        //体力のMAXです
        public int HP_Max_Next;
        // レベルアップした際の体力のMAXです
        private int _Seni;
        //戦意の値です
        public int Seni
        {
            get { return _Seni; }
            set { _Seni = value; }
        }
        //戦意のMAXです
        public int Seni_Max;
        /// <summary>
        /// The constructor sets this to -1. The SetData overloads that take seiryoku fill it from
        /// GAMEDATA.S_Data[seiryoku].InitUnitLevel for this Type, or copy it from another card.
        /// </summary>
        public int Init_Level
        {
            get;
            set;
        }
        public int Life;
        public int Aggressive;
        // ユニットの攻撃性です
        public int Cost;
        // このカードを出す時の累積輝力値です
        public int Heal;
        // 定期回復量です
        public int Kaitaku;
        //開拓度を操作します
        public int Shot;
        // 攻撃タイプです
        public int Skill_Type;
        // スキルのタイプです
        public int Skill_Rate;
        // スキルの発動率です
        public int Break;
        public int Support;
        //サポートした場合にはいるカウントです
        public int Kyouka;
        // 強化値を記録しとくintです

        private bool _IsTurnEnd;
        //使用済み判定
        public bool IsTurnEnd
        {
            get { return _IsTurnEnd; }
            set { _IsTurnEnd = value; }
        }

        public int Exp;
        //レベル＆経験値
        public int Gijyutu;
        // 判定に使用する技術値
        public int Time;
        public UnitStatus _Status;
        public UnitStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// StatusCalc sets KYOUKOU, ISSEN, TEPPEKI and SOGEKI through skills 1 to 4. KONRAN can
        /// make it skip its update. KISSYUU zeroes Seni on the next StatusCalc, and TEPPEKI
        /// survives that call unless allreset is true.
        /// </summary>
        public enum UnitStatus
        {
            NORMAL = 0,
            KONRAN = 1,
            KYOUKOU = 2,
            SYUNSOKU = 3,
            ISSEN = 4,
            TEPPEKI = 5,
            SOGEKI = 6,
            KISSYUU = 7
        }

        /// <summary>
        /// On a card-list entry this counts units placed from it; ToNoUnit on such a placed unit
        /// decrements it through BaseCardListNum.
        /// </summary>
        public int CurNumUnitSetted
        {
            get { return _CurNumUnitSetted; }
            set { _CurNumUnitSetted = value; }
        }
        private int _CurNumUnitSetted;
        // 現在戦場に出ているこのカードの数です。
        public int UnitLevel_Setted
        {
            get { return _UnitLevel_Setted; }
            set { _UnitLevel_Setted = value; }
        }
        private int _UnitLevel_Setted;
        // ユニットの実力（レベルアップ分が反映されたもの）
        public int BaseCardListNum
        {
            get { return _BaseCardListNum; }
            set
            {
                _BaseCardListNum = value;
            }
        }
        /// <summary>
        /// Index of the card-list entry this unit came from. Negative values mean none, so ToNoUnit
        /// only touches C_Data when the value is 0 or more; the default is -3 and ToNoUnit sets -4.
        /// </summary>
        private int _BaseCardListNum = -3;
        // ベースになっているカードリストの番号です    
        public int UnitLevel_CardList;// ユニットレベル
        /// <summary>
        /// Stored level step shared by both LevelSet paths and LevelUpForCardList; passing level -1
        /// to LevelSet reuses it instead of overwriting it.
        /// </summary>
        public int UnitLevel_tempKyouka;
        public int Hosei;

        //コンストラクタが作られた時に、受け渡される情報を変数に格納します。
        public CardInfo(int type, int num_unitset,int time,int hosei)
        {
            Type = type;
            Time = time;
            CurNumUnitSetted = num_unitset;
            Hosei = hosei;
            // Init_Level stays -1 until a SetData overload loads it. Other stats keep their field
            // defaults, such as Attack and Deffence 3 and HP 0.
            Init_Level = -1;
        }



        /// <summary>
        /// The passed maxhp, attack and deffence survive only where LevelSet leaves them alone.
        /// LevelSet recomputes HP_Max, Attack and Deffence for level_setted (only HP_Max when that
        /// is 0), and the *_Next stats for level_list.
        /// </summary>
        public void SetData(int type, int maxhp, int hp, int attack, int deffence, int seni_max, int seni, int heal,int kaitaku,int hakai, int skill, int skill_rate,int aggressive,
            int cost,int level_list , int level_setted,int exp , int time ,int settedunitnum , int cardlistnum,int kyouka_hosei,int seiryoku)
        {

            Type = type;
            HP = maxhp;
            HP_Max = maxhp;
            HP =hp;
            Attack = attack;
            Deffence = deffence;
            Seni_Max = seni_max;
            Seni = seni;
            Heal = heal;
            Kaitaku = kaitaku;
            Skill_Type = skill;
            Skill_Rate = skill_rate;
            Break = hakai;
            Aggressive = aggressive;
            Cost = cost;
            Init_Level = GAMEDATA.S_Data[seiryoku].InitUnitLevel[type];
            UnitLevel_CardList= level_list;
            UnitLevel_Setted = level_setted;
            Exp = exp;
            Status = UnitStatus.NORMAL;
            Time = time;
            CurNumUnitSetted =settedunitnum ;
            BaseCardListNum = cardlistnum;
            UnitLevel_Setted =    level_setted;
            UnitLevel_CardList = level_list;
            // Current stats first, then next stats. Both calls pass hp_max true and may overwrite
            // HP, which is why HP is set from hp again right after.
            LevelSet(level_setted, false, true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);
            LevelSet(level_list,true, true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);
            HP = hp;
            Kyouka = kyouka_hosei;
            // Column 2 is scaled by 1 plus half the card-list level and capped at 99. A column 2
            // of 40 gives 80 at level 2; at level 4 it gives 120, which is capped to 99.
            Gijyutu = (int)(MD.GetInt(DDT.UNIT, Type, 2) * (1+UnitLevel_CardList*0.5f));
            if (Gijyutu >= 100)
            {
                Gijyutu = 99;
            }
        }

        /// <summary>
        /// With isunitset false the current stats of ci are copied as they are. With isunitset true
        /// this card becomes a placed unit built from ci's next-level stats, and ci itself is then
        /// recomputed at card-list step 1.
        /// </summary>
        public void SetData(CardInfo ci, bool isunitset,int seiryoku)
        {
            Type = ci.Type;
            if (isunitset == false)
            {
                HP = ci.HP;
                HP_Max = ci.HP_Max;
                Attack = ci.Attack;
                Deffence = ci.Deffence;
                UnitLevel_Setted = ci.UnitLevel_Setted;
            }
            else
            {
                // Next stats become current stats, and HP starts full at HP_Max_Next.
                HP =( ci.HP_Max_Next);
                HP_Max = (ci.HP_Max_Next);
                Attack =( ci.Attack_Next);
                Deffence =( ci.Deffence_Next);
                UnitLevel_Setted = ci.UnitLevel_CardList;
                // This call changes the source card: it sets ci's stored step to 1 and recomputes
                // ci's *_Next stats and HP. UnitLevel_CardList is copied below, after this call,
                // so this card takes ci's recomputed card-list level rather than the earlier one.
                ci.LevelSet(1,true,true, CL8Func.IsPlayer(seiryoku), -1, seiryoku);
            }
            Seni = ci.Seni;
            Seni_Max = ci.Seni_Max;
            Init_Level = ci.Init_Level;
            Aggressive = ci.Aggressive;
            Heal = ci.Heal;
            Kaitaku = ci.Kaitaku;
            Skill_Type = ci.Skill_Type;
            Skill_Rate = ci.Skill_Rate;
            Break = ci.Break;
            Cost = ci.Cost;
            UnitLevel_CardList = ci.UnitLevel_CardList ;
            Exp = ci.Exp;
            Status = ci.Status;
            // The support count always restarts at 0 for the copy.
            Support = 0;
            Time = ci.Time;
            CurNumUnitSetted = ci.CurNumUnitSetted ;
            BaseCardListNum = ci.BaseCardListNum;
            UnitLevel_CardList = ci.UnitLevel_CardList ;
            Kyouka = ci.Kyouka;
            IsTurnEnd = ci.IsTurnEnd;
            // Same formula as the raw-value overload, using the card-list level copied above.
            Gijyutu = (int)(MD.GetInt(DDT.UNIT, Type, 2)*(1+UnitLevel_CardList*0.5f)) ;
            
            if (Gijyutu >= 100)
            {
                Gijyutu = 99;
            }
        }

        /// <summary>
        /// ユニットの情報からカードのデータを設定します
        /// </summary>
        public void SetData(int type,int seiryoku)
        {
            // Builds a fresh unit from the table with full HP and full Seni. Levels, Exp, Time and
            // BaseCardListNum keep whatever this instance held.
            Type = type;
            HP = (MD.GetInt(DDT.UNIT, type, 3));
            HP_Max = (MD.GetInt(DDT.UNIT, type, 3));
            Attack =( MD.GetInt(DDT.UNIT, type,4));
            Deffence = (MD.GetInt(DDT.UNIT, type, 5));
            Seni =(MD.GetInt(DDT.UNIT, type, 6));
            Seni_Max = (MD.GetInt(DDT.UNIT, type, 6));
            // Column 9 is used as a percentage of HP_Max in integer math; a column 9 of 10 with
            // HP_Max 250 gives 2500 / 100 = 25.
            Heal = MD.GetInt(DDT.UNIT,Type  ,9) *HP_Max/100;
            Kaitaku =( MD.GetInt(DDT.UNIT, type, 10));
            Init_Level = GAMEDATA.S_Data[seiryoku].InitUnitLevel[type];
            Skill_Type = (MD.GetInt(DDT.UNIT, type, 11));
            Skill_Rate = (MD.GetInt(DDT.UNIT, type, 12));
            Break = MD.GetInt(DDT.UNIT, type, 14);
            Cost = (MD.GetInt(DDT.UNIT, type, 0));
            Status = UnitStatus.NORMAL;
            Support = 0;
            // Here Gijyutu is column 2 times (1 + UnitLevel_CardList). A column 2 of 30 at level 1
            // gives 60; results of 100 or more are capped to 99.
            Gijyutu = MD.GetInt(DDT.UNIT, Type, 2) * (1 + UnitLevel_CardList);
            if (Gijyutu >= 100)
            {
                Gijyutu = 99;
            }
        }
        
        /// <summary>
        /// ユニットのレベルからステータスを再計算します
        /// </summary>
        /// <param name="level"></param>
        /// <param name="isnext"></param>
        public void LevelSet(int level, bool isnext,bool hp_max,bool isplayersyozoku , int init_level,int seiryoku)
        {
            // Bonus is the Skill_UnitLvUp value for this Type plus one, or 0 when the card is not
            // the player's or that value is -1. It is added to the level only in the formula
            // branches.
            int Bonus = 0;

            if (isplayersyozoku == true)
            {
                if
                    (GAMEDATA.Skill_UnitLvUp[Type] != -1)
                {
                    Bonus = GAMEDATA.Skill_UnitLvUp[Type] + 1;
                }
            }

        // isnext false recomputes the current stats: UnitLevel_Setted, HP_Max, Attack and
        // Deffence. isnext true recomputes UnitLevel_CardList and the *_Next stats.
        if (isnext == false)
        {
            // Level -1 keeps the step already stored in UnitLevel_tempKyouka, so callers can
            // recompute without changing the level.
            if (level != -1)
            {
                UnitLevel_tempKyouka = level;
            }
            UnitLevel_Setted = UnitLevel_tempKyouka + GAMEDATA.S_Data[seiryoku].InitUnitLevel[Type];


            // Level 0 resets HP_Max to the table's base HP and refills HP regardless of hp_max.
            // Attack and Deffence are left unchanged.
            if (level == 0)
                {
                    UnitLevel_tempKyouka = 0;
                    UnitLevel_Setted = 0;
                    HP_Max = (MD.GetInt(DDT.UNIT, Type, 3));
                    HP = HP_Max;
            }
            else
                {

                    // For a player unit whose Skill_HojyoSkill is 0 or more, the level formula is
                    // skipped. The level is fixed at 1, and stats are the table base plus a
                    // per-Type increment times the skill value plus one.
                    if (isplayersyozoku == true
                        && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
                    {
                        UnitLevel_tempKyouka = 0;
                        UnitLevel_Setted = 1;
                        int  localsyunsoku = 1;
                        if (isplayersyozoku == true)
                        {
                            localsyunsoku = GAMEDATA.Skill_HojyoSkill[Type] + 1;
                        }

                        // For example, Type 16 with skill value 0 gives localsyunsoku 1, so HP_Max
                        // is base + 45 and Attack and Deffence are base + 15; skill value 2
                        // triples those increments. Other Types only show a message box and keep
                        // their previous stats.
                        switch (Type)
                        {
                            case 16:
                                HP_Max = MD.GetInt(DDT.UNIT, Type, 3) + (45 * localsyunsoku);
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + (15 * localsyunsoku);
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + (15 * localsyunsoku);
                                break;
                            case 19:
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + (45 * localsyunsoku);
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + (45 * localsyunsoku);
                                break;
                            case 22:
                                HP_Max = MD.GetInt(DDT.UNIT, Type, 3) + (25 * localsyunsoku);
                                Attack = MD.GetInt(DDT.UNIT, Type, 4) + (10 * localsyunsoku);
                                Deffence = MD.GetInt(DDT.UNIT, Type, 5) + (10 * localsyunsoku);
                                break;
                            default:
                                MessageBox.Show("実装されていないユニットです：LevelSet()");
                                break;
                        }
                    }
                    else
                    {//レベル補正　スキルによるレベルアップもここで積算される
                        // Here the level is the stored step plus Bonus plus the initial level of
                        // seiryoku.
                        UnitLevel_Setted = UnitLevel_tempKyouka + Bonus + GAMEDATA.S_Data[seiryoku].InitUnitLevel[Type];
               
                        // Each stat is base × 0.5 × (level + 1), truncated. With base HP 100,
                        // stored step 1, Bonus 1 and initial level 0, the level is 2 and HP_Max is
                        // 150; level 1 would give exactly the base, 100.
                        HP_Max = (int)(((MD.GetInt(DDT.UNIT, Type, 3))) * 0.50f * (UnitLevel_Setted + 1f));
                        Attack = (int)(((MD.GetInt(DDT.UNIT, Type, 4))) * 0.50f * (UnitLevel_Setted + 1f));
                        Deffence = (int)(((MD.GetInt(DDT.UNIT, Type, 5))) * 0.50f * (UnitLevel_Setted + 1f));
                        if (hp_max == true)
                        {
                            HP = (HP_Max);
                        }

                    }
                }

        }
        else
        {
                // Level 0 sets the card-list level to 0 and writes HP from the base HP directly,
                // not only HP_Max_Next.
                if (level == 0)
                {

                    UnitLevel_CardList = 0;
                    HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3);
                    HP = HP_Max_Next;
            }
            else
                {
                    // The same Skill_HojyoSkill branch as the current-stat path, but applied to
                    // the *_Next stats, with the card-list level fixed at 1. HP is refilled only
                    // when hp_max is true.
                    if (isplayersyozoku == true
                        && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
                    {
                        if (level != -1)
                        {
                            UnitLevel_tempKyouka = level;
                        }
                        UnitLevel_CardList = 1;
                        int localsyunsoku = GAMEDATA.Skill_HojyoSkill[Type] + 1;
                        switch (Type)
                        {
                            case 16:
                                HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + (45 * localsyunsoku);
                                Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (15 * localsyunsoku);
                                Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (15 * localsyunsoku);
                                break;
                            case 19:
                               
                                // For Type 19 the next HP stays at the table base; only Attack and
                                // Deffence gain 45 per skill step.
                                HP_Max_Next = (MD.GetInt(DDT.UNIT, Type, 3)) ;
                                Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (45 * localsyunsoku);
                                Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (45 * localsyunsoku);
                                break;
                            case 22:
                                HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + (25 * localsyunsoku);
                                Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (10 * localsyunsoku);
                                Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (10 * localsyunsoku);
                                break;

                            default:
                                MessageBox.Show("実装されていないユニットです：LevelSet()");
                                break;
                        }
                        if (hp_max == true)
                        {
                            HP = HP_Max_Next;
                        }
                    }
                    else
                    {
                        if (level != -1)
                        {
                            UnitLevel_tempKyouka = level;
                        }
                        // Without a positive stored step, the card-list level is 0 and neither
                        // Bonus nor the initial level is added. The next stats are then half the
                        // base, so a base Attack of 20 gives an Attack_Next of 10.
                        if (UnitLevel_tempKyouka > 0)
                        {
                            UnitLevel_CardList = UnitLevel_tempKyouka + Bonus + GAMEDATA.S_Data[seiryoku].InitUnitLevel[Type];
                        }
                        else
                        {
                            UnitLevel_CardList = 0;
                        }

                        HP_Max_Next = (int)(MD.GetInt(DDT.UNIT, Type, 3) * 0.50f * (UnitLevel_CardList + 1f));
                        Attack_Next = (int)((MD.GetInt(DDT.UNIT, Type, 4)) * 0.50f * (UnitLevel_CardList + 1f));
                        Deffence_Next = (int)((MD.GetInt(DDT.UNIT, Type, 5)) * 0.50f * (UnitLevel_CardList + 1f));
                        if (hp_max == true)
                        {
                            HP = (HP_Max_Next);
                        }
                    }
                }
        }

        }

        /// <summary>
        /// Uses the same rules as LevelSet's next-stat path. The formula branch raises the stored
        /// step by one; the Skill_HojyoSkill branch instead resets the step to 0 and fixes the
        /// card-list level at 1.
        /// </summary>
        public void LevelUpForCardList(bool isnext, bool hp_max, bool isplayersyozoku, int init_level,int seiryoku)
        {
            int Bonus = 0;

            if (isplayersyozoku == true)
            {
                if
                    (GAMEDATA.Skill_UnitLvUp[Type] != -1)
                {
                    Bonus = GAMEDATA.Skill_UnitLvUp[Type] + 1;
                }
            }

            if (isplayersyozoku == true
                && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
            {
                UnitLevel_tempKyouka = 0;
                UnitLevel_CardList = 1;
                int skillLevel = GAMEDATA.Skill_HojyoSkill[Type] + 1;
                switch (Type)
                {
                    case 16:
                        HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + (45 * skillLevel);
                        Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (15 * skillLevel);
                        Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (15 * skillLevel);
                        break;
                    case 19:
                        HP_Max_Next = (MD.GetInt(DDT.UNIT, Type, 3));
                        Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (45 * skillLevel);
                        Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (45 * skillLevel);
                        break;
                    case 22:
                        HP_Max_Next = MD.GetInt(DDT.UNIT, Type, 3) + (25 * skillLevel);
                        Attack_Next = (MD.GetInt(DDT.UNIT, Type, 4)) + (10 * skillLevel);
                        Deffence_Next = (MD.GetInt(DDT.UNIT, Type, 5)) + (10 * skillLevel);
                        break;

                    default:
                        MessageBox.Show("実装されていないユニットです：LevelSet()");
                        break;
                }
                if (hp_max == true)
                {
                    HP = HP_Max_Next;
                }
            }
            else
            {
                // For example, a stored step of 0 with Bonus 0 and initial level 1 becomes step 1
                // and card-list level 2. A base HP of 80 then gives HP_Max_Next = 80 × 0.5 × 3 =
                // 120.
                UnitLevel_tempKyouka++;
                if (UnitLevel_tempKyouka > 0)
                {
                    UnitLevel_CardList = UnitLevel_tempKyouka + Bonus + GAMEDATA.S_Data[seiryoku].InitUnitLevel[Type];
                }
                else
                {
                    UnitLevel_CardList = 0;
                }

                HP_Max_Next = (int)(MD.GetInt(DDT.UNIT, Type, 3) * 0.50f * (UnitLevel_CardList + 1f));
                Attack_Next = (int)((MD.GetInt(DDT.UNIT, Type, 4)) * 0.50f * (UnitLevel_CardList + 1f));
                Deffence_Next = (int)((MD.GetInt(DDT.UNIT, Type, 5)) * 0.50f * (UnitLevel_CardList + 1f));
                if (hp_max == true)
                {
                    HP = HP_Max_Next;
                }
            }
        }

        public bool IsAbleAttack(int seiryoku)
        {
            // Column 15 values 0 to 2 can always attack. Any other value can attack only when this
            // Type's Skill_HojyoSkill is 0 or more and either column 15 is 3 or seiryoku is
            // CL8G.PlayerSyozoku.
            int a=MD.GetInt(DDT.UNIT, Type, 15);
            if (a== 0|| a== 1
                || a== 2)
            {
                return true;
            }
            else if ((a==3
                || seiryoku == CL8G.PlayerSyozoku)
                && GAMEDATA.Skill_HojyoSkill[Type] >= 0)
            {
                return true;
            }

            return false;
        }

        // レベルのチェックとリセットを行います
        public void LevelCheckAndReset(int seiryoku)
        {
            if (HP > 0)
            {
                if (HP == HP_Max)
                {
                    return;
                }

                MD.GetInt(DDT.UNIT, Type, 15);

            }
        }

        /// <summary>
        /// 攻撃力もしくは防御力増減値をもとめる
        /// </summary>
        /// <returns></returns>
        public int AddAttack(bool isattack)
        {
            int count = 0;
            // flag is how far the current HP exceeds the table's base HP, as a fraction of that
            // base. The result is half the chosen stat times flag, floored at 0. Base HP 100, HP
            // 150 and Attack 40 give 0.5, then 20, then 10; HP at or below base gives 0.
            float flag = ((float)HP - MD.GetInt(DDT.UNIT, Type, 3)) / MD.GetInt(DDT.UNIT, Type, 3);
            if (isattack == true)
            {
                count = (int)(Attack * flag) / 2;
            }
            else
            {
                count = (int)(Deffence * flag) / 2;
            }
            if (count < 0)
            {
                count = 0;
            }
            return count;
        }

        /// <summary>
        /// Clears the previous status, rolls the skill read from the unit table, applies skill
        /// effects to the partner slot of point po_num, and drains HP for units whose column 15 is
        /// 4. The KONRAN check reads the status of GAMEDATA.P_Data[po_num].Card[sub_num], not of
        /// this instance.
        /// </summary>
        public void StatusCalc(bool allreset, int s_num, int po_num, int sub_num)
        {
            // When that slot is KONRAN and the draw is 5 or more, the whole update is skipped and
            // every status is kept.
            if (GAMEDATA.P_Data[po_num].Card[sub_num].Status == CardInfo.UnitStatus.KONRAN &&
                Cobj.CobjFunc.GetRandomNum(0, 10) >= 5)
            {
                return;
            }
            if (Status == UnitStatus.KISSYUU)
            {
                Seni = 0;
            }
            // TEPPEKI persists across calls unless allreset is true; any other status is cleared
            // together with its on-screen text.
            if (Status != UnitStatus.TEPPEKI)
            {
                Status = UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(po_num, sub_num);
            }
            if (allreset == true)
            {
                Status = UnitStatus.NORMAL;
                CL7G.MojiController.DeleteMoji(po_num, sub_num);
            }
            int skill = MD.GetInt(DDT.UNIT, Type, 11);
            int skill_rate = MD.GetInt(DDT.UNIT, Type, 12);
            bool isinzyo = false;
            int num = 0;

            // num is the partner slot: 1 when this card sits in slot 0, otherwise 0.
            if (sub_num == 0)
            {
                num = 1;
            }
            // A partner whose column 19 is 1 sets isinzyo, which the skills below use.
            if (MD.GetInt(DDT.UNIT, GAMEDATA.P_Data[po_num].Card[num].Type, 19) == 1)
            {
                isinzyo = true;
            }
            bool isskill = true;
            switch (skill)
            {
                // Skills 1 to 4 follow one pattern. A draw of skill_rate or more grants the status
                // and shows its text. When the draw misses but isinzyo is set, the status is
                // granted anyway, and for the player's point the effects of both slots are updated
                // as well.
                case 1:
                    if (Cobj.CobjFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji(1, po_num, sub_num);
                        isskill = false;
                    }//教皇効果
                    if (isinzyo == true &&
                        isskill == true)//隠者補助効果
                    {
                        Status = UnitStatus.KYOUKOU;
                        CL7G.MojiController.SetMoji(1, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData( 3 );
                            GAMEDATA.P_Data[po_num].Effect[num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                case 2:
                    if (Cobj.CobjFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.ISSEN;
                        CL7G.MojiController.SetMoji(3, po_num, sub_num);
                        isskill = false;
                    }//戦車効果
                    if (isinzyo == true &&
                        isskill == true)//隠者補助効果
                    {
                        Status = UnitStatus.ISSEN;
                        CL7G.MojiController.SetMoji(3, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData( 3 );
                            GAMEDATA.P_Data[po_num].Effect[num].IsNaiseiKoukaBase = true;
                        }

                    }
                    break;
                case 3:
                    if (Cobj.CobjFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.TEPPEKI;
                        CL7G.MojiController.SetMoji(4, po_num, sub_num);
                        isskill = false;
                    }//力士効果
                    if (isinzyo == true &&
                        isskill == true)//隠者補助効果
                    {
                        Status = UnitStatus.TEPPEKI;
                        CL7G.MojiController.SetMoji(4, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                case 4:
                    if (Cobj.CobjFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        Status = UnitStatus.SOGEKI;
                        CL7G.MojiController.SetMoji(5, po_num, sub_num);
                        isskill = false;
                    }//狩人効果
                    if (isinzyo == true &&
                        isskill == true)//隠者補助効果
                    {
                        Status = UnitStatus.SOGEKI;
                        CL7G.MojiController.SetMoji(5, po_num, sub_num);
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[sub_num].SetNaiseiKoukaData(3);
                            GAMEDATA.P_Data[po_num].Effect[num].IsNaiseiKoukaBase = true;
                        }
                    }
                    break;
                // Heals the partner by 15 HP, capped at its HP_Max, when the partner slot is
                // occupied and the draw reaches skill_rate.
                case 6:
                    if (GAMEDATA.P_Data[po_num].Card[num].Type != ConstParam.UNIT_NO
                        && Cobj.CobjFunc.GetRandomNum(0, 10) >= skill_rate)
                    {
                        GAMEDATA.P_Data[po_num].Card[num].HP += (15);
                        if (GAMEDATA.P_Data[po_num].Card[num].HP > GAMEDATA.P_Data[po_num].Card[num].HP_Max)
                        {
                            GAMEDATA.P_Data[po_num].Card[num].HP = GAMEDATA.P_Data[po_num].Card[num].HP_Max;
                        }
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[num].SetNaiseiKoukaData( 2 );
                            GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                        }
                    }

                    break;
                case 7:
                    //for文の追加数を調べる
                    int card_info = 0;
                    int chu_num = 0;
                    // Counts フェルナンド cards and Type 27 cards over every slot of every point listed
                    // in GAMEDATA.S_Data[s_num].PointNum.
                    for(int k = 0; k < GAMEDATA.S_Data[s_num].PointNum.Count; k++)
                    { 
                        for (int l = 0; l < ConstParam.POINT_PONUM; l++)
                        {
                            int u = GAMEDATA.S_Data[s_num].PointNum[k];
                            if (GAMEDATA.P_Data[u].Card[l].Type == (int)EUnit.フェルナンド)
                            {
                                card_info++;
                            }
                            else if (GAMEDATA.P_Data[u].Card[l].Type == 27)
                            {
                                chu_num++;
                            }

                        }
                    }
                    // A Type 27 unit is added only while the partner slot is empty and there are
                    // at most three Type 27 units per フェルナンド. With 2 フェルナンド and 6 Type 27 units
                    // one more is added; with 7, none is.
                    if (chu_num <= card_info * 3 && 
                        GAMEDATA.P_Data[po_num].Card[num].Type == ConstParam.UNIT_NO)
                    {
                        // SetData(27, s_num) loads the new unit from the table, then its Seni
                        // starts at 0 and its IsTurnEnd is cleared.
                        GAMEDATA.P_Data[po_num].Card[num].SetData(27, s_num);
                        GAMEDATA.P_Data[po_num].Card[num].Seni = (0);
                        GAMEDATA.P_Data[po_num].Card[num].IsTurnEnd = false;
                        if (GAMEDATA.P_Data[po_num].Syozoku == CL8G.PlayerSyozoku)
                        {
                            GAMEDATA.P_Data[po_num].Effect[num].SetNaiseiKoukaData( 4 );
                            GAMEDATA.P_Data[po_num].Effect[sub_num].IsNaiseiKoukaBase = true;
                        }

                    }
                    break;
                case 0://効果なし
                    break;
                case 5://防御特化
                    break;
                // A skill value outside 0 to 7 only shows a message box.
                default:
                    System.Windows.Forms.MessageBox.Show("セットされていないスキルです");
                    break;
            }
            // A unit whose column 15 is 4 loses 1 HP on each call and is removed through ToNoUnit
            // once its HP reaches 0.
            switch (MD.GetInt(DDT.UNIT, Type, 15))
            {
                case 4:
                        HP -= 1;
                        if (HP <= 0)
                        {
                            ToNoUnit(s_num,true);

                    }
                    break;
            }
        }

        /// <summary>
        /// When isunit_hp0 is true and the unit has a card-list origin, that entry's placed-unit
        /// count in GAMEDATA.S_Data[s_num] drops by one before BaseCardListNum is overwritten.
        /// Seni, Seni_Max, Exp, Init_Level, Gijyutu and IsTurnEnd keep their values.
        /// </summary>
        public void ToNoUnit(int s_num,bool isunit_hp0)
        {
            if(isunit_hp0==true && BaseCardListNum>=0)
                {
                GAMEDATA.S_Data[s_num].C_Data[BaseCardListNum].CurNumUnitSetted -= 1;
            }
            Type = ConstParam.UNIT_NO;
            HP = 0;
            HP_Max = 0;
            Attack = 0;
            Deffence = 0;

            Aggressive = 0;
            Heal = 0;
            Kaitaku = 0;
            Skill_Type = 0;
            Skill_Rate = 0;
            Break = 0;
            Cost = 0;
            Status = UnitStatus.NORMAL;
            Support = 0;
            // These are the empty-slot values. A BaseCardListNum of -4 also keeps a second
            // ToNoUnit call from decrementing a card-list count again.
            Time = -100;
            CurNumUnitSetted = -1;
            BaseCardListNum = -4;
            UnitLevel_CardList= -1;
            UnitLevel_Setted = -1;
            Kyouka = 0;
        }

    }
}
