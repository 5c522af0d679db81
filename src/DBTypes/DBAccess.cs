/*
 * Exposes one shared instance of every data sheet as a static readonly field, so game code reads
 * rows as DB.X without building sheets itself. The type initializer creates all of them, in
 * declaration order, before any field is first read.
 */
using DBTypes;

/// <summary>
/// The game's data tables, one shared instance of each sheet, reached from everywhere as DB.X.
/// </summary>
public static class DB
{
    /// <summary>
    /// readonly fixes which sheet each field holds, not what the sheet contains. Sheets such as
    /// SheetHEROES return their backing array from ToArray, so a change made through one reader is
    /// seen by every other.
    /// </summary>
    public static readonly SheetTILES TILES = new SheetTILES();
    public static readonly SheetCOPY COPY = new SheetCOPY();
    public static readonly SheetPOWERUPS POWERUPS = new SheetPOWERUPS();
    public static readonly SheetWEAPONS WEAPONS = new SheetWEAPONS();
    public static readonly SheetHERO_LEVELS HERO_LEVELS = new SheetHERO_LEVELS();
    public static readonly SheetENEMIES ENEMIES = new SheetENEMIES();
    public static readonly SheetGIFTAWARDS GIFTAWARDS = new SheetGIFTAWARDS();
    public static readonly SheetDIALOGUE DIALOGUE = new SheetDIALOGUE();
    public static readonly SheetTILESETS TILESETS = new SheetTILESETS();
    public static readonly SheetPOWERTILES POWERTILES = new SheetPOWERTILES();
    public static readonly SheetACTORS ACTORS = new SheetACTORS();
    public static readonly SheetAUDIO AUDIO = new SheetAUDIO();
    public static readonly SheetGAMEDATA GAMEDATA = new SheetGAMEDATA();
    public static readonly SheetSHAMUSDATA SHAMUSDATA = new SheetSHAMUSDATA();
    public static readonly SheetIAP IAP = new SheetIAP();
    public static readonly SheetLEVEL_DATA LEVEL_DATA = new SheetLEVEL_DATA();
    public static readonly SheetACHIEVEMENTS ACHIEVEMENTS = new SheetACHIEVEMENTS();
    public static readonly SheetHEROES HEROES = new SheetHEROES();
}
