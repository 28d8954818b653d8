/// <summary>
/// Shop items with a level-scaled detail text, by their base type id (item_id % 10000 + 10000).
/// </summary>
public enum EShopItemID
{
    SI_FFZ_EDGE = 10007,
    SI_BFZ_IVT_VALVE = 10011,
    SI_BFZ_MORTAR = 10014,
    SI_FFZ_TELEPORTING = 10017,
    SI_BFZ_CHEMICALORE = 10019,
    SI_BFZ_KERORA = 10020,
    SI_BFZ_ARMORED_SQUAD = 10025,
    SI_LZM_THORNS = 10006,
}
