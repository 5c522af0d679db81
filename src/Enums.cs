// Small enums and markers shared by several screens and characters.

/// <summary> Scene names: callers load a scene by the value's ToString(). </summary>
public enum eTELROZOLevelNames
{
    _0_MenuScene,
    _1_WorldMap,
    _2_LoadScene,
    _2_RustyBlade,
    _3_GameScene,
    _4_Tavern,
    _6_PostLast,
    Config_0_WeaponEquip,
    Config_1_MagicSelect,
    PopupLevelStart,
    LanguageSelect
}

/// <summary> The channel a TELROZOAudio source plays on. </summary>
public enum eTELROZOAudioChannels
{
    Ambient,
    GeneralEffects,
    SecondaryEffects,
    Hits,
    Explosions,
    LouderExplosions,
    LoopingFX,
    PlayerVoice,
    EnemyVoice,
    PowerupSounds
}

/// <summary>
/// Character animation states; a name is also the animation clip played. Init..Max is registered
/// as one range, so Init stays first and Max last.
/// </summary>
public enum eAnimationState
{
    Init,
    Idle,
    Walk,
    Run,
    Attack,
    Special,
    SpecialAlt,
    Hit,
    Die,
    DieAlt,
    Shield,
    Beam,
    Summon,
    Strike,
    JumpStrike,
    ThreeStrike,
    Hammerfist,
    Punch,
    Overhead,
    Underhand,
    Max
}

/// <summary> Who speaks; values 0..3 index DTranslation's bubble widths (same order as its dialogType). </summary>
public enum eCharacter
{
    Hero,
    Enemy,
    Barkeep,
    Shamus
}

public enum eDialogueBubbleState
{
    Null,
    Hidden,
    OpeningUp,
    OpeningDown,
    ShowText,
    Done,
    ClosingDown
}

public enum eEquipmentMode
{
    Equip,
    Upgrade
}

public enum eGameOverScreen
{
    Revive
}

public enum eMysterygifts
{
    Random,
    Coins,
    PositiveStat,
    Spell,
    Weapon
}

public enum ePooledCharacters
{
    Knight,
    Shamus
}

public enum eScoringMethod
{
    EnemyKilled,
    Collectable
}

public enum eTileActiveState
{
    Active,
    Inactive,
    OverrideInactive
}

/// <summary> Idle is 0: callers test UDEA.State == 0. </summary>
public enum eUDEAState
{
    Idle,
    Active
}

/// <summary> Parsed by name from the level data's objectives; the first four in the order of GoalPreview.goal_labels. </summary>
public enum LevelObjectiveTypes
{
    MINKILLS,
    CLEAR,
    MINTILES,
    MAXKILLS,
    COLLECT,
    MINMOVES
}

/// <summary> Dialogue events passed to Speak(int) in place of a line id; -1 ends the conversation. </summary>
public static class SNIPE_EVENTS
{
    public const int REMOVE_EQ_POWERUPS_TUTORIAL = -1;
}

/// <summary> Marks a screen that shows a rewarded video ad. </summary>
public interface ISuperSonicAdHander
{
}
