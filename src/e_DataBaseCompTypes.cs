/// <summary>
/// Gives fixed integer codes to component kinds; each value is set by hand and not by position, so
/// reordering members changes nothing, and 6, 9, 10 and 17 are unused.
/// </summary>
public enum e_DataBaseCompTypes
{
    e_DBPipe = 1,
    e_DBElbow = 7,
    e_DBTube = 25,
    e_DBRibbonCable = 24,
    e_DBConduit = 26,
    e_DBGasket = 22,
    DBTee = 5,
    e_DBReducer = 8,
    e_DBFlange = 3,
    e_DBCross = 12,
    e_DBReducingCross = 13,
    e_DBSupport = 15,
    e_DBOlet = 4,
    e_DBValves = 23,
    e_DBOtherFittings = 19,
    e_DBAdapter = 11,
    e_DBConnectors = 2,
    e_DBClips = 14,
    e_DBConduitAdapter = 21,
    e_DBHanger = 20,
    e_DBEquipment = 16,
    e_DBSplice = 27,
    e_DBHybridComponents = 18
};
