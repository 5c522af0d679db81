/*
 * Holds a fixed, in-memory table of 47 enemy and character rows. Each row is an ENEMIES object
 * built from 22 positional values, whose types and names are listed in labels. Callers read the
 * same private array in three ways: by position through the int indexer, by ID through a linear
 * scan in the string indexer, or through one named property per row that returns a hard-coded
 * index. Enumeration uses a nested enumerator that walks that array from index 0 upward. Nothing
 * in this class writes to the array after field initialization, so row order is the shared
 * contract between the array and every named property.
 */
namespace DBTypes
{
    /// <summary>
    /// Implements only the non-generic IEnumerable, so a foreach over a sheet yields object and
    /// each item must be cast to ENEMIES. Every instance builds its own copy of all 47 rows,
    /// because _rows is an instance field with an initializer rather than a static one.
    /// </summary>
    public class SheetENEMIES : System.Collections.IEnumerable
    {
        /// <summary>
        /// A fixed timestamp built from constant arguments. It is not the current time and does not
        /// change when rows are read; nothing in this class reads it.
        /// </summary>
        public System.DateTime updated = new System.DateTime(2016, 6, 1, 8, 44, 19);
        /// <summary>
        /// Lists one "type Name" entry per constructor argument of the rows below, 22 in all, in
        /// the same order. For example, the fourth entry "enum Element" lines up with the fourth
        /// argument ENEMIES.eElement, and the last entry "string Description" lines up with the
        /// final verbatim string. Inserting, removing or reordering a row argument leaves this list
        /// out of step unless it is edited in the same position.
        /// </summary>
        public string[] labels = new string[] {"string ID", "string Name", "string Prefab", "enum Element", "float[] Range", "float[] attackFrames", "enum DeathChunks", "enum SpecialAttacks", "bool HasAltAttack", "bool UseAltSpawnPoint", "bool DontFlip", "float[] ProjectileOffset", "float ActivePowerupsOffset", "float CharacterScale", "float EncyclopediaScale", "float EncyclopediaYOffset", "float AudioPitch", "string[] DieSounds", "string[] TakeDamageSounds", "string[] AttackAudio", "string SpecialAttackAudio", "string Description"};
        /// <summary>
        /// The backing table. Each row's position is fixed by the named properties further down,
        /// which index it with literal numbers. Inserting or removing a row shifts every later
        /// index, and a property such as FIREIMP (index 11) would then return a different enemy.
        /// Rows 0 and 1 (NONE and RANDOM) carry empty arrays, empty strings and 0f for every float,
        /// so they have no prefab and no sounds. The three chest rows pass new float[3] for Range,
        /// which the language fills with 0f, giving {0,0,0}; NONE and RANDOM instead pass a
        /// zero-length array. Most other rows use a three-value Range with only the first value
        /// nonzero, such as {-460,0,0}; ANGRYBIRD {-120,-120,0} is the one exception.
        /// </summary>
        private ENEMIES[] _rows = new ENEMIES[] {
		      new ENEMIES("NONE","none",string.Empty,ENEMIES.eElement.NONE,new float[]{},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},0f,0f,0f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"none"),
		      new ENEMIES("RANDOM","none",string.Empty,ENEMIES.eElement.NONE,new float[]{},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},0f,0f,0f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"none"),
		      new ENEMIES("ALIENQUEEN","Alien Queen","enemy_alienqueen/enemy_alienqueen",ENEMIES.eElement.POISON,new float[]{-460f,0f,0f},new float[]{333f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,0.9f,1f,0f,0f,new string[]{"alien-queen/death-1"},new string[]{"alien-queen/hit-1","alien-queen/hit-2"},new string[]{"alien-queen/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ANGRYBIRD","Angry Bird","enemy-angry-bird/enemy-angry-bird",ENEMIES.eElement.FIRE,new float[]{-120f,-120f,0f},new float[]{175f},ENEMIES.eDeathChunks.Bird,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"angry-bird/death-1"},new string[]{"angry-bird/hit-1","angry-bird/hit-2","angry-bird/hit-3"},new string[]{"angry-bird/attack-1"},"",@"Catapulted to success by the vanguards of onscreen tedium, these babies fly like projectile vomit from a baby's mouth and peck with a view to perforate. Unstoppable unless their target is YOU."),
		      new ENEMIES("BLOB","Blob","enemy-blob/enemy-blob",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{110f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1.2f,1f,0f,0f,new string[]{"blob/death-1","blob/death-2"},new string[]{"blob/hit-1","blob/hit-2","blob/hit-3","blob/hit-4"},new string[]{"blob/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("CRYSTALGOLEM","Crystal Golem","enemy-golem-crystal/enemy-golem-crystal",ENEMIES.eElement.LIGHTNING,new float[]{-200f,0f,0f},new float[]{126f,324f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"crystal_golem/death-1","crystal_golem/death-2"},new string[]{"crystal_golem/hit-1","crystal_golem/hit-2","crystal_golem/hit-3"},new string[]{"crystal_golem/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("DRAGON","Dragon","enemy-dragon/enemy-dragon",ENEMIES.eElement.FIRE,new float[]{-380f,0f,0f},new float[]{475f,505f,535f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1f,1f,0f,0f,new string[]{"dragon/death"},new string[]{"dragon/hit-1","dragon/hit-2","dragon/hit-3","dragon/hit-4"},new string[]{"dragon/attack-1","dragon/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("DWARF","Ice Dwarf","enemy-dwarf/enemy_dwarf",ENEMIES.eElement.ICE,new float[]{-200f,0f,0f},new float[]{103f},ENEMIES.eDeathChunks.MeatAndBone,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"dwarf/death-1"},new string[]{"dwarf/hit-1","dwarf/hit-2","dwarf/hit-3","dwarf/hit-4"},new string[]{"dwarf/attack-1","dwarf/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("FIREBEHOLDER","Fire Beholder","enemy-beholder-red/enemy-beholder-red",ENEMIES.eElement.FIRE,new float[]{-280f,0f,0f},new float[]{187f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1f,1f,0f,0f,new string[]{"fire-beholder/death-1"},new string[]{"fire-beholder/hit-1","fire-beholder/hit-2","poison-beholder/hit-2","poison-beholder/hit-3"},new string[]{"fire-beholder/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("TENTACLEBEHOLDER","Tentacle Beholder","enemy-beholder-lightning/enemy-beholder-lightning",ENEMIES.eElement.LIGHTNING,new float[]{-300f,0f,0f},new float[]{229f,279f,319f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1.3f,1f,0f,0f,new string[]{"blob/death-1","blob/death-2"},new string[]{"blob/hit-1","blob/hit-2","blob/hit-3","blob/hit-4"},new string[]{"lightning-beholder/slaps"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("BALROG","Balrog","enemy-balrog/enemy_balrog",ENEMIES.eElement.FIRE,new float[]{-350f,0f,0f},new float[]{211f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,0.8f,0f,0f,new string[]{"balrog/death"},new string[]{"balrog/hit-1","balrog/hit-2","balrog/hit-3"},new string[]{"balrog/attack-1"},"",@"When unresolved social anxiety meets a flaming cat o' nine tails, the result is never good. Throw in a dislike for cheery hobbits and an urge to destroy the world and nothing improves AT ALL. "),
		      new ENEMIES("FIREIMP","Fire Imp","enemy-imp/enemy-imp",ENEMIES.eElement.FIRE,new float[]{-140f,0f,0f},new float[]{175f,417f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.FIRE,false,false,true,new float[]{-65f,180f},120f,1f,1f,-15f,0f,new string[]{"fire-imp/death-1"},new string[]{"fire-imp/hit-1","fire-imp/hit-2","fire-imp/hit-3","fire-imp/hit-4"},new string[]{"fire-imp/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("FLYINGBOAR","Flying Boar","enemy-flying-boar/enemy-flying-boar",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{141f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1f,1f,0f,0f,new string[]{"flying-boar/death-1"},new string[]{"flying-boar/hit-1","flying-boar/hit-2"},new string[]{"flying-boar/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("GREENBEHOLDER","Green Beholder","enemy-beholder-poison/enemy-beholder-poison",ENEMIES.eElement.POISON,new float[]{-360f,0f,0f},new float[]{223f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1.1f,1f,0f,0f,new string[]{"poison-beholder/death"},new string[]{"poison-beholder/hit-1","poison-beholder/hit-2","poison-beholder/hit-3"},new string[]{"poison-beholder/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ICEBEHOLDER","Ice Beholder","enemy-beholder-ice/enemy-beholder-ice",ENEMIES.eElement.ICE,new float[]{-350f,0f,0f},new float[]{168f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,0.9f,1f,0f,0f,new string[]{"lizard/death-1"},new string[]{"lizard/hit-1","lizard/hit-2","lizard/hit-3","lizard/hit-4"},new string[]{"rock-golem/attack-1","rock-golem/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ICEGOLEM","Ice Golem","enemy-golem-ice/enemy-golem-ice",ENEMIES.eElement.ICE,new float[]{-280f,0f,0f},new float[]{126f,343f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,true,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"minotaur/die"},new string[]{"minotaur/hit-1","minotaur/hit-2","minotaur/hit-3"},new string[]{"minotaur/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("BADKNIGHT","Knights","enemy-knights/enemy_knights_flat",ENEMIES.eElement.NONE,new float[]{-170f,0f,0f},new float[]{154f},ENEMIES.eDeathChunks.MeatAndBone,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"knight/Human_Male_DeathShort_01","knight/Human_Male_DeathShort_02"},new string[]{"knight/Human_Male_Hurt_02","knight/Human_Male_Hurt_03","knight/Human_Male_HurtLong_02"},new string[]{"knight/Human_Male_AttackShort_01","knight/Human_Male_AttackShort_02"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("KNIGHTBOSS","Knight Boss","enemy-boss-knight/enemy-boss-knight",ENEMIES.eElement.LIGHTNING,new float[]{-320f,0f,0f},new float[]{154f},ENEMIES.eDeathChunks.MeatAndBone,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"knight-boss/death"},new string[]{"knight/Human_Male_Hurt_02","knight/Human_Male_Hurt_03","knight/Human_Male_HurtLong_02"},new string[]{"knight/Human_Male_AttackShort_01","knight/Human_Male_AttackShort_02"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("MECHABOSS","Mecha boss","enemy-boss-mecha/enemy-boss-mecha",ENEMIES.eElement.ICE,new float[]{-300f,0f,0f},new float[]{190f,239f},ENEMIES.eDeathChunks.Boss,ENEMIES.eSpecialAttacks.NONE,false,true,true,new float[]{},120f,1f,1f,0f,0f,new string[]{"chest/death-1","chest/death-2"},new string[]{"chest/hit-1","chest/hit-2","chest/hit-3","chest/hit-4"},new string[]{"mecha/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("LAVAGOLEM","Lava Golem","enemy-golem-lava/enemy-golem-lava",ENEMIES.eElement.FIRE,new float[]{-250f,0f,0f},new float[]{126f,343f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"lava_golem/death"},new string[]{"lava_golem/hit-1","lava_golem/hit-2","lava_golem/hit-3"},new string[]{"lava_golem/attack-1","lava_golem/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("LICH","Lich","enemy-lich/enemy-lich",ENEMIES.eElement.LIGHTNING,new float[]{-300f,0f,0f},new float[]{184f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,true,new float[]{},120f,1f,1f,0f,0f,new string[]{"lich_king/death-1"},new string[]{"lich_king/hit-1","lich_king/hit-2","lich_king/hit-3"},new string[]{"lich_king/attack-1","lich_king/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("MUMMY","Mummy","enemy-mummy/enemy_mummy",ENEMIES.eElement.LIGHTNING,new float[]{-170f,0f,0f},new float[]{326f,362f,396f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{-65f,180f},120f,1f,1f,0f,0f,new string[]{"zombie/death-2","zombie/death-3"},new string[]{"zombie/hit-1","zombie/hit-2","zombie/hit-3","zombie/hit-4","zombie/hit-5","zombie/hit-6","zombie/hit-7","zombie/hit-8","zombie/hit-9"},new string[]{"zombie/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("NECROMANCER","Necromancer","enemy-necromancer/enemy-necromancer",ENEMIES.eElement.LIGHTNING,new float[]{-200f,0f,0f},new float[]{167f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"reaper/death"},new string[]{"reaper/hit-1","reaper/hit-2"},new string[]{"reaper/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("MINOTAUR","Minotaur","enemy_minotaur/enemy_minotaur",ENEMIES.eElement.FIRE,new float[]{-360f,0f,0f},new float[]{309f},ENEMIES.eDeathChunks.MeatAndBone,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,0.9f,0.9f,0f,0f,new string[]{"minotaur/die"},new string[]{"minotaur/hit-1","minotaur/hit-2","minotaur/hit-3"},new string[]{"minotaur/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("OGRE","Ogre","enemy-ogre/enemy-ogre",ENEMIES.eElement.NONE,new float[]{-280f,0f,0f},new float[]{156f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,true,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"ogre/death"},new string[]{"ogre/hit-1","ogre/hit-2","ogre/hit-3"},new string[]{"ogre/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ROCKGOLEM","Rock Golem","enemy-golem-rock/enemy-golem-rock",ENEMIES.eElement.NONE,new float[]{-240f,0f,0f},new float[]{124f,327f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.STONE,true,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"rock-golem/death-1","rock-golem/death-2"},new string[]{"rock-golem/hit-1","rock-golem/hit-2"},new string[]{"rock-golem/attack-1","rock-golem/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("SCORPION","Scorpion","enemy-scorpion/enemy_scorpion",ENEMIES.eElement.POISON,new float[]{-150f,0f,0f},new float[]{85f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"scorpion/death"},new string[]{"scorpion/hit-1","scorpion/hit-2"},new string[]{"scorpion/attack-1","scorpion/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("SKELETON","Skeleton","enemy-skeleton/enemy_skeleton",ENEMIES.eElement.LIGHTNING,new float[]{-200f,0f,0f},new float[]{118f},ENEMIES.eDeathChunks.Bones,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"skeleton/Skeleton_Death_BoneShatter1","skeleton/Skeleton_Hit_Shatter2"},new string[]{"skeleton/Skeleton_Death_BoneHit1","skeleton/Skeleton_Death_BoneShatter2"},new string[]{"skeleton/Skeleton-attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("SLIMER","Slime Monster","enemy-slimemonster/enemy-slimemonster",ENEMIES.eElement.POISON,new float[]{-220f,0f,0f},new float[]{178f,357f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.SLIME,false,false,false,new float[]{-65f,180f},120f,1.3f,1.3f,0f,0f,new string[]{"slime-monster/death-1"},new string[]{"slime-monster/hit-1","slime-monster/hit-2","slime-monster/hit-3","slime-monster/hit-4","slime-monster/hit-5"},new string[]{"slime-monster/attack-1"},@"slime-monster/special-1",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("SPIDER","Spider","enemy-spider/enemy-spider",ENEMIES.eElement.NONE,new float[]{-120f,0f,0f},new float[]{128f},ENEMIES.eDeathChunks.MeatWithPurple,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1.2f,1f,0f,0f,new string[]{"_spider/death-1"},new string[]{"_spider/hit-1","_spider/hit-2","_spider/hit-3","_spider/hit-4"},new string[]{"_spider/attack-1","_spider/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("SPIDERBOSS","Spider Boss","enemy-boss-spider/enemy-boss-spider",ENEMIES.eElement.POISON,new float[]{-180f,0f,0f},new float[]{112f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,true,false,new float[]{},120f,1f,0.4f,0f,0f,new string[]{"boss_spider/death-1"},new string[]{"boss_spider/hit-1","boss_spider/hit-2"},new string[]{"boss_spider/attack-1","boss_spider/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("TICKLER","Green Lizard","enemy-dino/enemy-dino",ENEMIES.eElement.POISON,new float[]{-180f,0f,0f},new float[]{120f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"lizard/death-1"},new string[]{"lizard/hit-1","lizard/hit-2","lizard/hit-3","lizard/hit-4"},new string[]{"lizard/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("TOXICGOLUM","Toxic Golum","enemy-golem-poison/enemy-golem-poison",ENEMIES.eElement.POISON,new float[]{-300f,0f,0f},new float[]{126f,343f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"slime-golem/death-1"},new string[]{"slime-golem/hit-1","slime-golem/hit-2","slime-golem/hit-3","slime-golem/hit-4"},new string[]{"slime-golem/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("TROLL","Troll","enemy-troll/enemy-troll",ENEMIES.eElement.NONE,new float[]{-200f,0f,0f},new float[]{120f},ENEMIES.eDeathChunks.Meat,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"troll/death"},new string[]{"troll/hit-1","troll/hit-2"},new string[]{"troll/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("XENOMORPH","Xenomorph","enem-xeno/enem-xeno",ENEMIES.eElement.POISON,new float[]{-180f,0f,0f},new float[]{270f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1.2f,1f,0f,0f,new string[]{"alien/death-1"},new string[]{"alien/hit-1","alien/hit-3","alien/hit-3"},new string[]{"alien/attack-1","alien/attack-2"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("YETI","Yeti","enemy-yeti/enemy-yeti",ENEMIES.eElement.ICE,new float[]{-200f,0f,0f},new float[]{140f},ENEMIES.eDeathChunks.MeatAndBone,ENEMIES.eSpecialAttacks.ICE,false,false,false,new float[]{-65f,180f},120f,0.9f,0.9f,0f,0f,new string[]{"yeti/death"},new string[]{"yeti/hit-1","yeti/hit-2"},new string[]{"yeti/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ZOMBIE","Zombie","enemy-zombie0/enemy-zombie0",ENEMIES.eElement.POISON,new float[]{-150f,0f,0f},new float[]{258f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"zombie/death-2","zombie/death-3"},new string[]{"zombie/hit-1","zombie/hit-2","zombie/hit-3","zombie/hit-4","zombie/hit-5","zombie/hit-6","zombie/hit-7"},new string[]{"zombie/attack-1"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("ZOMBIEBIG","ZombieBig","enemy-zombie1/enemy-zombie1",ENEMIES.eElement.POISON,new float[]{-300f,0f,0f},new float[]{265f},ENEMIES.eDeathChunks.MeatWithGreen,ENEMIES.eSpecialAttacks.NONE,false,true,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"zombie/death-2","zombie/death-3"},new string[]{"zombie/hit-1","zombie/hit-2","zombie/hit-3","zombie/hit-4","zombie/hit-5","zombie/hit-6","zombie/hit-7"},new string[]{"minotaur/attack"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("CHESTSMALL","Chest Small","enemy-chest/enemy-chest",ENEMIES.eElement.NONE,new float[3],new float[]{87f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"chest/death-1","chest/death-2"},new string[]{"chest/hit-1","chest/hit-2","chest/hit-3","chest/hit-4"},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("CHESTMID","Chest Mid","enemy-chest-mid/enemy-chest-mid",ENEMIES.eElement.NONE,new float[3],new float[]{87f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"chest/death-1","chest/death-2"},new string[]{"chest/hit-1","chest/hit-2","chest/hit-3","chest/hit-4"},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("CHESTLARGE","Chest Large","enemy-chest-large/enemy-chest-large",ENEMIES.eElement.NONE,new float[3],new float[]{87f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"chest/death-1","chest/death-2"},new string[]{"chest/hit-1","chest/hit-2","chest/hit-3","chest/hit-4"},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("TROOPER","Future Trooper","enemy-trooper/enemy-trooper",ENEMIES.eElement.LIGHTNING,new float[]{-380f,0f,0f},new float[]{254f},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"trooper/death"},new string[]{"trooper/hit-1","trooper/hit-2","trooper/hit-3"},new string[]{"trooper/laser"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("FADER","Daft Fader","enemy-dearth/enemy-dearth",ENEMIES.eElement.LIGHTNING,new float[]{-220f,0f,0f},new float[]{385f,567f},ENEMIES.eDeathChunks.Boss,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{"fader/death"},new string[]{"fader/hit-1","fader/hit-2","fader/hit-3","fader/hit-4"},new string[]{"fader/attack-1","fader/attack-2","fader/attack-3"},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("WIZARD","Wizard","npc-wizard/npc-wizard",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("BARKEEP","Barkeep","npc_barkeep/npc_barkeep",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("KING","The King","enemy_king/enemy_king",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		      new ENEMIES("PRINCESS","Princess Buttercup","enemy_princess/enemy_princess",ENEMIES.eElement.NONE,new float[]{-110f,0f,0f},new float[]{},ENEMIES.eDeathChunks.NONE,ENEMIES.eSpecialAttacks.NONE,false,false,false,new float[]{},120f,1f,1f,0f,0f,new string[]{},new string[]{},new string[]{},"",@"Lorem ipsum dolor sit amet, consectetur adipiscing elit, sed do eiusmod tempor incididunt ut labore et dolore magna aliqua. Ut enim ad minim veniam, quis nostrud"),
		};
        /// <summary>
        /// Returns a fresh enumerator on each call, so two foreach loops over the same sheet,
        /// nested or concurrent, keep separate positions. The enumerator holds the sheet itself,
        /// not a snapshot of the rows.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() { return new SheetEnumerator(this); }
        /// <summary>
        /// A nested private class, which is why it can read the private _rows field of the sheet it
        /// wraps. Callers see it only through the IEnumerator interface.
        /// </summary>
        private class SheetEnumerator : System.Collections.IEnumerator
        {
            /// <summary>
            /// The sheet being walked. _rows is read through it on every MoveNext and Current, so
            /// each step uses whatever array the field holds at that moment.
            /// </summary>
            private SheetENEMIES t;
            /// <summary>
            /// Starts at -1, one before the first row, as IEnumerator requires. Reading Current
            /// before the first MoveNext would index _rows[-1] and throw IndexOutOfRangeException.
            /// </summary>
            private int idx = -1;
            /// <summary>
            /// Stores only the reference. No rows are touched until MoveNext is first called.
            /// </summary>
            public SheetEnumerator(SheetENEMIES t) { this.t = t; }
            /// <summary>
            /// Advances only while a next row exists. With 47 rows, successive calls move idx
            /// through 0..46 and return true 47 times. The 48th call finds 46 &lt; 46 false,
            /// returns false and leaves idx at 46. For a zero-length array the test is -1 &lt; -1,
            /// so the first call returns false and idx stays -1.
            /// </summary>
            public bool MoveNext() { if (idx < t._rows.Length - 1) { ++idx; return true; } return false; }
            /// <summary>
            /// Puts the position back before the first row, so the next MoveNext returns row 0
            /// again.
            /// </summary>
            public void Reset() { idx = -1; }
            /// <summary>
            /// Returns the row at the current position with no check of its own. After MoveNext has
            /// returned false, idx still holds the last valid index, so Current keeps returning the
            /// final row (PRINCESS for this table) rather than throwing.
            /// </summary>
            public object Current { get { return t._rows[idx]; } }
        }
        /// <summary>
        /// Row count, 47 for this table, including the NONE and RANDOM rows at 0 and 1. Valid
        /// positions for the int indexer are 0 to Length - 1.
        /// </summary>
        public int Length { get { return _rows.Length; } }
        /// <summary>
        /// Direct positional access with no range check beyond the array's own. An index below 0 or
        /// at or above 47 throws IndexOutOfRangeException rather than returning null, which differs
        /// from the string indexer.
        /// </summary>
        public ENEMIES this[int idx] { get { return _rows[idx]; } }
        /// <summary>
        /// Looks a row up by its ID. It scans from index 0 and returns the first row whose ID
        /// equals id. It returns null when nothing matches, so callers must check the result before
        /// using it.
        /// </summary>
        public ENEMIES this[string id]
        {
            // Recomputed on every access. Nothing is cached, so repeated lookups each repeat the
            // scan.
            get
            {
                // Linear search. Cost grows with the row's position: "BLOB" is found at i = 4
                // after five comparisons, while "PRINCESS" needs all 47. Because it returns on the
                // first hit, a duplicated ID would always resolve to its earlier row. No IDs
                // repeat in the table as written.
                for (int i = 0; i < _rows.Length; ++i)
                    if (_rows[i].ID == id) return _rows[i];
                // Reached when no ID matched, including when id is null or not in the table. This
                // indexer reports a miss as null, where the int indexer throws.
                return null;
            }
        }
        /// <summary>
        /// Returns the backing array itself, not a copy, because the field reference is returned as
        /// is. Any element a caller assigns through it replaces that row for every indexer, the
        /// enumerator and the named properties that use that position.
        /// </summary>
        public ENEMIES[] ToArray() { return _rows; }
        /// <summary>
        /// Each named property below returns a fixed array position matching its row in the
        /// initializer. NONE is row 0, whose fields are all empty or zero.
        /// </summary>
        public ENEMIES NONE { get { return _rows[0]; } }
        /// <summary>
        /// Row 1, whose values are identical to NONE apart from its ID. Nothing in this class picks
        /// a row at random; the property returns this fixed row like every other.
        /// </summary>
        public ENEMIES RANDOM { get { return _rows[1]; } }
        /// <summary>
        /// Index 2 is the first row with a prefab path, sounds and attack frames; rows 0 and 1 have
        /// none.
        /// </summary>
        public ENEMIES ALIENQUEEN { get { return _rows[2]; } }
        public ENEMIES ANGRYBIRD { get { return _rows[3]; } }
        public ENEMIES BLOB { get { return _rows[4]; } }
        public ENEMIES CRYSTALGOLEM { get { return _rows[5]; } }
        public ENEMIES DRAGON { get { return _rows[6]; } }
        public ENEMIES DWARF { get { return _rows[7]; } }
        /// <summary>
        /// FIREBEHOLDER's hit-sound list mixes its own entries with two entries from the
        /// poison-beholder set, so the two rows share sound names.
        /// </summary>
        public ENEMIES FIREBEHOLDER { get { return _rows[8]; } }
        /// <summary>
        /// TENTACLEBEHOLDER reuses the BLOB row's death and hit sound names and has three
        /// attackFrames values: 229, 279, 319.
        /// </summary>
        public ENEMIES TENTACLEBEHOLDER { get { return _rows[9]; } }
        public ENEMIES BALROG { get { return _rows[10]; } }
        /// <summary>
        /// FIREIMP is the only row with a nonzero EncyclopediaYOffset (-15), and it is one of four
        /// rows with a two-value ProjectileOffset {-65,180}. The others are MUMMY, SLIMER and YETI;
        /// every other row passes an empty array.
        /// </summary>
        public ENEMIES FIREIMP { get { return _rows[11]; } }
        public ENEMIES FLYINGBOAR { get { return _rows[12]; } }
        public ENEMIES GREENBEHOLDER { get { return _rows[13]; } }
        public ENEMIES ICEBEHOLDER { get { return _rows[14]; } }
        /// <summary>
        /// ICEGOLEM and ROCKGOLEM (index 25) are the two rows whose HasAltAttack argument is true.
        /// </summary>
        public ENEMIES ICEGOLEM { get { return _rows[15]; } }
        public ENEMIES BADKNIGHT { get { return _rows[16]; } }
        public ENEMIES KNIGHTBOSS { get { return _rows[17]; } }
        /// <summary>
        /// MECHABOSS is one of four rows with UseAltSpawnPoint set; the others are OGRE, SPIDERBOSS
        /// and ZOMBIEBIG.
        /// </summary>
        public ENEMIES MECHABOSS { get { return _rows[18]; } }
        public ENEMIES LAVAGOLEM { get { return _rows[19]; } }
        public ENEMIES LICH { get { return _rows[20]; } }
        public ENEMIES MUMMY { get { return _rows[21]; } }
        public ENEMIES NECROMANCER { get { return _rows[22]; } }
        public ENEMIES MINOTAUR { get { return _rows[23]; } }
        public ENEMIES OGRE { get { return _rows[24]; } }
        /// <summary>
        /// ROCKGOLEM is one of four rows with a SpecialAttacks value other than NONE: STONE here,
        /// FIRE for FIREIMP, SLIME for SLIMER and ICE for YETI.
        /// </summary>
        public ENEMIES ROCKGOLEM { get { return _rows[25]; } }
        public ENEMIES SCORPION { get { return _rows[26]; } }
        public ENEMIES SKELETON { get { return _rows[27]; } }
        /// <summary>
        /// SLIMER is the only row with a non-empty SpecialAttackAudio string; every other row
        /// passes an empty string in that position.
        /// </summary>
        public ENEMIES SLIMER { get { return _rows[28]; } }
        public ENEMIES SPIDER { get { return _rows[29]; } }
        /// <summary>
        /// SPIDERBOSS sets EncyclopediaScale to 0.4, the smallest of any row. Most rows use 1.
        /// </summary>
        public ENEMIES SPIDERBOSS { get { return _rows[30]; } }
        public ENEMIES TICKLER { get { return _rows[31]; } }
        public ENEMIES TOXICGOLUM { get { return _rows[32]; } }
        public ENEMIES TROLL { get { return _rows[33]; } }
        /// <summary>
        /// XENOMORPH's hit-sound list names the same entry twice, so a pick by position from those
        /// three entries can return it two ways.
        /// </summary>
        public ENEMIES XENOMORPH { get { return _rows[34]; } }
        public ENEMIES YETI { get { return _rows[35]; } }
        public ENEMIES ZOMBIE { get { return _rows[36]; } }
        /// <summary>
        /// ZOMBIEBIG uses the same death and hit sound names as ZOMBIE but the minotaur attack
        /// sound, and it also sets UseAltSpawnPoint.
        /// </summary>
        public ENEMIES ZOMBIEBIG { get { return _rows[37]; } }
        /// <summary>
        /// The three chest rows (indices 38 to 40) share the zero-filled Range, a single
        /// attackFrames value of 87 and an empty AttackAudio list.
        /// </summary>
        public ENEMIES CHESTSMALL { get { return _rows[38]; } }
        public ENEMIES CHESTMID { get { return _rows[39]; } }
        public ENEMIES CHESTLARGE { get { return _rows[40]; } }
        public ENEMIES TROOPER { get { return _rows[41]; } }
        public ENEMIES FADER { get { return _rows[42]; } }
        /// <summary>
        /// From index 43 on, WIZARD, BARKEEP, KING and PRINCESS have empty attackFrames and empty
        /// sound lists. Any code that picks an element from those arrays must handle length 0 for
        /// these rows.
        /// </summary>
        public ENEMIES WIZARD { get { return _rows[43]; } }
        public ENEMIES BARKEEP { get { return _rows[44]; } }
        public ENEMIES KING { get { return _rows[45]; } }
        /// <summary>
        /// Index 46 is the last row, equal to Length - 1. Adding a row after it needs a new
        /// property returning index 47 to be reachable by name; the int and string indexers reach
        /// it without changes.
        /// </summary>
        public ENEMIES PRINCESS { get { return _rows[46]; } }
    }
}
