/*
 * Holds a fixed table of power-up rows plus a plain enemy row type, all built from literals with
 * no loading at run time. SheetPOWERUPS builds its eleven POWERUPS rows once per instance in a
 * field initializer. Callers reach a row in one of four ways: by position through the int indexer,
 * by ID through the string indexer, through a named property, or by walking the sheet with
 * foreach. ENEMIES only carries values: one constructor copies arguments into public fields, and
 * nothing in this file creates an instance of it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace DBTypes
{
    /// <summary>
    /// Non-generic IEnumerable, so foreach yields object and callers must cast each item to
    /// POWERUPS.
    /// </summary>
    public class SheetPOWERUPS : IEnumerable
    {
        /// <summary>
        /// Row order matters: the named properties below read fixed positions 0 to 10, so inserting
        /// or reordering a row silently changes what they return. Array lengths differ between
        /// rows; for example, AttackDamage has five entries for most rows but one (a single zero)
        /// for FREEZE and BERSERKER, and Duration has one entry for the storm spells but five for
        /// the others. Code that indexes these arrays must check their length.
        /// </summary>
        private POWERUPS[] _rows = new POWERUPS[]{new POWERUPS("FIREBALLSTORM", "Fireball", string.Empty, 2000, 1000745, 1000030, POWERUPS.eElement.FIRE, 1, new float[]{((float)(28)), ((float)(26)), ((float)(24)), ((float)(22)), ((float)(20))}, new int[]{1}, new string[]{"fx_fireball_2"}, new string[]{"Audio/Spells/fireball"}, 3, true, false, "10,14|10,14,17|10,14,17,20", new float[4], 0, false, "Bola de fuego", "火球", "ファイアーボール", "파이어볼", "Fireball", "Feuerball", "Bolide", "Bola de Fogo", "Шаровая молния", "火球"), new POWERUPS("LIGHTSHIELD", "Shield", string.Empty, 2000, 1000770, 1000031, POWERUPS.eElement.LIGHTNING, 1, new float[]{((float)(1)), ((float)(1)), ((float)(1)), ((float)(1)), ((float)(1))}, new int[]{3, 3, 3, 3, 3}, new string[]{"fx_lightningshield"}, new string[]{"Audio/Spells/Spell - Shield 1"}, 0, false, true, string.Empty, new float[4], 0, false, "Escudo", "护盾", "シールド", "방패", "Bouclier", "Schild", "Scudo", "Escudo", "Щит", "護盾"), new POWERUPS("ICEDAMMULTIPLY", "Ice Boost", string.Empty, 2000, 1000700, 1000032, POWERUPS.eElement.ICE, 1, new float[]{((float)(4)), ((float)(4)), ((float)(4)), ((float)(4)), ((float)(4))}, new int[]{4, 4, 4, 4, 4}, new string[]{}, new string[]{"Audio/Spells/Spell_Ice_Crack__INTE1062"}, 0, false, false, string.Empty, new float[]{0.235f, 0.76f, 1.0f, 0.0f}, 0, false, "Impulso de hielo", "冰加速", "アイスブースト", "아이스부스트", "Boost Ice", "Ice-Boost", "Boost Ice", "Aumento de Gelo", "Ледяной обстрел", "冰加速"), new POWERUPS("POISONMULTIPLY", "Poison Boost", string.Empty, 2000, 1000720, 1000033, POWERUPS.eElement.POISON, 1, new float[]{((float)(4)), ((float)(4)), ((float)(4)), ((float)(4)), ((float)(4))}, new int[]{4, 4, 4, 4, 4}, new string[]{}, new string[]{"Audio/FX/cardSlide2"}, 0, false, true, string.Empty, new float[]{0.0f, 1.0f, 0.0f, 0.0f}, 0, false, "Impulso de veneno", "中毒升压", "ポイズンブースト", "포이즌부스트", "Poison Boost", "Gift-Boost", "veleno Boost", "Aumento de Veneno", "Обстрел ядом", "中毒升壓"), new POWERUPS("BLIZZARD", "Blizzard", string.Empty, 2000, 1000705, 1000034, POWERUPS.eElement.ICE, 1, new float[]{((float)(28)), ((float)(26)), ((float)(24)), ((float)(22)), ((float)(20))}, new int[]{1}, new string[]{"fx_blizzard_2"}, new string[]{"Audio/Spells/Cold_Spell_Synth_INTE0766"}, 5, true, false, "8,16|4,12,21|4,8,12,16,20", new float[4], 0, false, "Tormenta de hielo", "暴风雪", "ブリザード", "블리자드", "Blizzard", "Schneesturm", "bufera di neve", "Tempestade", "Буря", "暴風雪"), new POWERUPS("LIGHTDAMMULTIPLY", "Lightning Boost", string.Empty, 2000, 1000760, 1000035, POWERUPS.eElement.LIGHTNING, 1, new float[]{((float)(4)), ((float)(4)), ((float)(4)), ((float)(4)), ((float)(4))}, new int[]{4, 4, 4, 4, 4}, new string[]{}, new string[]{"Audio/FX/cardSlide2"}, 0, false, true, string.Empty, new float[]{0.9f, 0.39f, 1.0f, 0.0f}, 0, false, "Tormenta eléctrica", "闪电加速", "ライトニングブースト", "라이트닝부스트", "Foudre Boost", "Blitz-Boost", "Fulmine Boost", "Aumento de Raios", "Обстрел молниями", "閃電加速"), new POWERUPS("FREEZE", "Freeze", string.Empty, 2000, 1000710, 1000036, POWERUPS.eElement.ICE, 1, new float[1], new int[]{4, 4, 4, 4, 4}, new string[]{"fx_freeze"}, new string[]{"Audio/Spells/Spell_Ice_Crack__INTE1061"}, 0, false, true, string.Empty, new float[]{0.235f, 0.76f, 1.0f, 0.0f}, 0, true, "Congelación", "冻结", "フリーズ", "프리즈", "Gel", "Einfrieren", "Congelare", "Congelar", "Холод", "凍結"), new POWERUPS("FIREDAMMULTIPLY", "Fire Boost", string.Empty, 2000, 1000740, 1000037, POWERUPS.eElement.FIRE, 1, new float[]{((float)(4)), ((float)(4)), ((float)(4)), ((float)(4)), ((float)(4))}, new int[]{4, 4, 4, 4, 4}, new string[]{}, new string[]{"Audio/Spells/firemultiply"}, 0, false, true, string.Empty, new float[]{1.0f, 0.55f, 0.05f, 0.0f}, 0, false, "Impulso de fuego", "火加力", "ファイアーブースト", "파이어부스트", "Fire Boost", "Feuer-Boost", "Fuoco Boost", "Aumento de Fogo", "Огненый обстрел", "火加力"), new POWERUPS("LIGHTSTORM", "Lightning Strike", string.Empty, 2000, 1000765, 1000038, POWERUPS.eElement.LIGHTNING, 1, new float[]{((float)(28)), ((float)(26)), ((float)(24)), ((float)(22)), ((float)(20))}, new int[]{1}, new string[]{"fx_lightning_storm_2"}, new string[]{"Audio/Spells/LightningStrick_L1_001"}, 5, true, false, "1,3,5|1,4,7|1,3,5,7,9", new float[4], 0, false, "Relámpago", "雷击", "ライトニングストライク", "라이트닝스트라이크", "Coup de foudre", "Blitzschlag", "Fulmine", "Ataque Relâmpago", "Удар молнии", "雷擊"), new POWERUPS("ACIDRAIN", "Acid Rain", string.Empty, 2000, 1000730, 1000039, POWERUPS.eElement.POISON, 1, new float[]{((float)(28)), ((float)(26)), ((float)(24)), ((float)(22)), ((float)(20))}, new int[]{1}, new string[]{"fx_poisonrain_2"}, new string[]{"Audio/Spells/Spell - Venom 2"}, 5, true, false, "3,9,15,21|3,12,21", new float[4], 0, false, "Lluvia ácida", "酸雨", "アシッドレイン", "산성비", "Pluie acide", "Saurer Regen", "Pioggia acida", "Chuva Ácida", "Кислотный дождь", "酸雨"), new POWERUPS("BERSERKER", "Beserker", string.Empty, 2000, 1000735, 1000040, POWERUPS.eElement.POISON, 1, new float[1], new int[]{2, 2, 2, 2, 2}, new string[]{"fx_beserker"}, new string[]{"Audio/FX/008699062-animal-tiger"}, 0, false, true, string.Empty, new float[]{0.0f, 1.0f, 0.0f, 0.0f}, 0, false, "Beserker", "狂战士", "バーサーカー", "버서커", "Beserker", "Beserker", "beserker", "Beserker", "Берсеркер", "狂戰士")};
        public SheetPOWERUPS()
        {
        }
        /// <summary>
        /// Each call makes a fresh enumerator with its own cursor, so nested or repeated loops over
        /// the same sheet do not interfere.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return new SheetEnumerator(this);
        }
        private class SheetEnumerator : System.Collections.IEnumerator
        {
            private SheetPOWERUPS t;
            /// <summary>
            /// Starts before the first row, so Current is only valid after the first MoveNext
            /// returns true.
            /// </summary>
            private int idx = -1;
            public SheetEnumerator(SheetPOWERUPS t)
            {
                this.t = t;
            }
            /// <summary>
            /// With 11 rows the cursor moves 0, 1, …, 10. At idx 10 the test 10 &lt; 10 fails and
            /// it returns false without advancing, so the cursor stays on the last row.
            /// </summary>
            public bool MoveNext()
            {
                if (idx < t._rows.Length - 1) {
                    idx++;
                    return true;
                }
                return false;
            }
            public void Reset()
            {
                idx = -1;
            }
            /// <summary>
            /// Reading this before the first MoveNext uses index -1 and throws
            /// IndexOutOfRangeException. After enumeration ends it keeps returning the last row
            /// rather than failing.
            /// </summary>
            public object Current
            {
                get
                {
                    return t._rows[idx];
                }
            }
        }
        public int Length
        {
            get
            {
                return _rows.Length;
            }
        }
        /// <summary>
        /// Direct array access: an index outside 0 to Length-1 throws IndexOutOfRangeException.
        /// </summary>
        public POWERUPS this[int idx]
        {
            get
            {
                return _rows[idx];
            }
        }
        /// <summary>
        /// Linear scan comparing IDs with ordinal, case-sensitive string equality. It returns the
        /// first match and null when nothing matches, so "fireballstorm" yields null and callers
        /// must null-check.
        /// </summary>
        public POWERUPS this[string id]
        {
            get
            {
                for (int i = 0; i < _rows.Length; i++) {
                    if (_rows[i].ID == id) {
                        return _rows[i];
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Returns the backing array itself, not a copy; writing to an element replaces that row
        /// for every user of this sheet, including the named properties and indexers.
        /// </summary>
        public POWERUPS[] ToArray()
        {
            return _rows;
        }
        /// <summary>
        /// The named properties map fixed array slots to IDs; each must stay in step with the row
        /// order in _rows, for example FIREBALLSTORM is slot 0 and BERSERKER is slot 10.
        /// </summary>
        public POWERUPS FIREBALLSTORM
        {
            get
            {
                return _rows[0];
            }
        }
        public POWERUPS LIGHTSHIELD
        {
            get
            {
                return _rows[1];
            }
        }
        public POWERUPS ICEDAMMULTIPLY
        {
            get
            {
                return _rows[2];
            }
        }
        public POWERUPS POISONMULTIPLY
        {
            get
            {
                return _rows[3];
            }
        }
        public POWERUPS BLIZZARD
        {
            get
            {
                return _rows[4];
            }
        }
        public POWERUPS LIGHTDAMMULTIPLY
        {
            get
            {
                return _rows[5];
            }
        }
        public POWERUPS FREEZE
        {
            get
            {
                return _rows[6];
            }
        }
        public POWERUPS FIREDAMMULTIPLY
        {
            get
            {
                return _rows[7];
            }
        }
        public POWERUPS LIGHTSTORM
        {
            get
            {
                return _rows[8];
            }
        }
        public POWERUPS ACIDRAIN
        {
            get
            {
                return _rows[9];
            }
        }
        public POWERUPS BERSERKER
        {
            get
            {
                return _rows[10];
            }
        }
        /// <summary>
        /// A fixed timestamp carried with the sheet; nothing in this class reads it.
        /// </summary>
        public DateTime updated = new DateTime(2016, 6, 1, 8, 44, 19);
        /// <summary>
        /// Each entry pairs a type with a column name, in the same order as the 29 values in every
        /// row literal above. The first 19 entries cover game data and the last ten hold the
        /// localized names.
        /// </summary>
        public string[] labels = new string[]{"string ID", "string en", "string Description", "int cost", "int DialogueText", "int TutorialText", "enum Element", "int LevelRequired", "float[] AttackDamage", "int[] Duration", "string[] EffectName", "string[] EffectSound", "int LoopBeforeDestroy", "bool AttackAll", "bool BecomeChild", "string AttackFrames", "float[] TintColor", "int TintFrame", "bool PauseIdle", "string es", "string zh_CN", "string ja", "string ko", "string fr", "string de", "string it", "string pt_PT", "string ru", "string zh_TW"};
    }
}

namespace DBTypes
{
    /// <summary>
    /// A mutable record of one enemy's settings; every field is public and none is checked or
    /// normalized.
    /// </summary>
    public class ENEMIES
    {
        /// <summary>
        /// Leaves every field at its default: null strings and arrays, zero floats, false flags,
        /// and NONE for each enum, since NONE is value 0.
        /// </summary>
        public ENEMIES()
        {
        }
        /// <summary>
        /// Copies each argument into the field of the same name. Arrays are stored by reference, so
        /// later changes to a passed-in array show through this instance.
        /// </summary>
        public ENEMIES(string ID, string Name, string Prefab, eElement Element, float[] Range, float[] attackFrames, eDeathChunks DeathChunks, eSpecialAttacks SpecialAttacks, bool HasAltAttack, bool UseAltSpawnPoint, bool DontFlip, float[] ProjectileOffset, float ActivePowerupsOffset, float CharacterScale, float EncyclopediaScale, float EncyclopediaYOffset, float AudioPitch, string[] DieSounds, string[] TakeDamageSounds, string[] AttackAudio, string SpecialAttackAudio, string Description)
        {
            this.ID = ID;
            this.Name = Name;
            this.Prefab = Prefab;
            this.Element = Element;
            this.Range = Range;
            this.attackFrames = attackFrames;
            this.DeathChunks = DeathChunks;
            this.SpecialAttacks = SpecialAttacks;
            this.HasAltAttack = HasAltAttack;
            this.UseAltSpawnPoint = UseAltSpawnPoint;
            this.DontFlip = DontFlip;
            this.ProjectileOffset = ProjectileOffset;
            this.ActivePowerupsOffset = ActivePowerupsOffset;
            this.CharacterScale = CharacterScale;
            this.EncyclopediaScale = EncyclopediaScale;
            this.EncyclopediaYOffset = EncyclopediaYOffset;
            this.AudioPitch = AudioPitch;
            this.DieSounds = DieSounds;
            this.TakeDamageSounds = TakeDamageSounds;
            this.AttackAudio = AttackAudio;
            this.SpecialAttackAudio = SpecialAttackAudio;
            this.Description = Description;
        }
        public string ID;
        public string Name;
        public string Prefab;
        public eElement Element;
        /// <summary>
        /// A separate nested type from POWERUPS.eElement, so values of the two cannot be assigned
        /// to each other without a cast even though the names match.
        /// </summary>
        public enum eElement
        {
            NONE,
            POISON,
            FIRE,
            LIGHTNING,
            ICE,
        }
        public float[] Range;
        public float[] attackFrames;
        public eDeathChunks DeathChunks;
        /// <summary>
        /// Values are implicitly numbered from 0 in declaration order, so inserting a member shifts
        /// the numbers of those after it and breaks any stored integer form.
        /// </summary>
        public enum eDeathChunks
        {
            NONE,
            Meat,
            Bird,
            MeatAndBone,
            MeatWithGreen,
            Boss,
            Bones,
            MeatWithPurple,
        }
        public eSpecialAttacks SpecialAttacks;
        /// <summary>
        /// NONE is first and therefore the default for an ENEMIES built with the parameterless
        /// constructor.
        /// </summary>
        public enum eSpecialAttacks
        {
            NONE,
            FIRE,
            STONE,
            SLIME,
            ICE,
        }
        public bool HasAltAttack;
        public bool UseAltSpawnPoint;
        public bool DontFlip;
        public float[] ProjectileOffset;
        public float ActivePowerupsOffset;
        public float CharacterScale;
        public float EncyclopediaScale;
        public float EncyclopediaYOffset;
        public float AudioPitch;
        public string[] DieSounds;
        public string[] TakeDamageSounds;
        public string[] AttackAudio;
        public string SpecialAttackAudio;
        public string Description;
    }
}
